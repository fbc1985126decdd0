/*
 * Shared base for the squad windows. It holds a unit scroll list, a texture manager and a getter
 * for the current march data, and shows or hides the window through an Animator. setup must run
 * first: it stores the manager and getter, then wires the list to the subclass's mode and tap
 * callbacks, then builds the list once. The subclass supplies the list mode, the tap handling and
 * the list rebuild. show and hide keep visible_ in step with the Animator's "Visible" bool.
 */
using System;
using Common;
using Pages.Frame.QuestTop.SubPages.FrontierMap.March;
using Sub.UI;
using TexClusterForImage;
using UI;
using UnityEngine;
using UnityEngine.UI;
using static Pages.Frame.QuestTop.SubPages.FrontierMap.Windows.SquadWin.UnitHolder.ScrollHolder;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap.Windows.SquadWin {
	public abstract class Base : MonoBehaviourEx {
		[SerializeField] protected Animator anim_ = null;

		[SerializeField] protected UnitHolder.ScrollHolder unitHolder_ = null;
		/// <summary>
		/// Lower bound on the number of list rows, so empty slots are padded up to this count.
		/// </summary>
		[SerializeField] protected int minUnitCount_ = 5;

		/// <summary>
		/// Animator parameter hashes shared by every window. checkANHash fills them the first time
		/// it runs.
		/// </summary>
		private static int visAnim_g = 0;
		private static int revisAnim_g = 0;

		protected TexClusterForImage.ManagerRoot texManager_;

		protected bool isInit_ = false;
		protected bool visible_ = false;

		/// <summary>
		/// Read through a getter on each use, so every refresh sees the caller's current march
		/// data.
		/// </summary>
		protected Func<FrontierMap.March.Data> MarchData { get; set; }
		protected abstract Mode UnitHolerMode { get; }
		protected abstract void onUnitTap(UnitHolder.ElemInfo info);
		protected abstract bool onUnitTapCheck(uint id);
		protected abstract void refreshUI();

		public bool Visible { get { return visible_; } }
		public bool IsPlayEffect { get; protected set; }

		/// <summary>
		/// The order matters: the list must be set up before refreshUI pushes rows into it.
		/// </summary>
		public virtual void setup(TexClusterForImage.ManagerRoot texManager, Func<FrontierMap.March.Data> getMarchData)
		{
			texManager_ = texManager;
			MarchData = getMarchData;
			unitHolder_.setup(texManager, UnitHolerMode, onUnitTap, onUnitTapCheck);
			refreshUI();
		}
		public virtual void reset()
		{
		}
		public virtual void updateParam(FrontierMap.March.Stock[] preStocks)
		{
			// Clears the one-shot effect request, so requestEffect(true) covers only the next
			// update.
			this.IsPlayEffect = false;
		}
		public void requestEffect(bool b)
		{
			this.IsPlayEffect = b;
		}
		public virtual void show()
		{
			// Calling show on an already visible window fires "ReVisible" to replay the animation.
			// visible_ can only be true after an earlier show, which has already filled the hash.
			if(this.visible_) anim_.SetTrigger(revisAnim_g);
			visible_ = true;
			checkANHash();
			anim_.SetBool(visAnim_g, visible_);
			refreshUI();
		}
		public virtual void hide()
		{
			if(!this.visible_) return;
			visible_ = false;
			checkANHash();
			anim_.SetBool(visAnim_g, visible_);
		}

		protected static void checkANHash()
		{
			// A zero hash means the lookup has not run yet, because the two hashes are set
			// together.
			if(visAnim_g != 0) return;
			visAnim_g = Animator.StringToHash("Visible");
			revisAnim_g = Animator.StringToHash("ReVisible");
		}
	}
}
