/*
 * Fills the supporter list on each setup and passes taps back as the tapped row's SupportData;
 * show and hide toggle the whole object.
 */
namespace Pages.Frame.QuestTop.SubPages.StoryBriefing.Supporter
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// 助っ人選択: lists the supporters; a tap hands the chosen one (null: none) to the page.
	/// </summary>
	[AddComponentMenu("Pages/Frame/QuestTop/SubPages/StoryBriefing/Supporter/Body")]
	public sealed class Body : MonoBehaviourEx
	{
		[SerializeField] private Supporter.Holder.ScrollHolder holder_ = null;

		public Supporter.Holder.ScrollHolder Holder { get { return holder_; } }

		public void setup(TexClusterForImage.ManagerRoot texManager, List<SupportData> supporters, Action<SupportData> onSelected)
		{
			holder_.setup(texManager, info => {
				Sound.Player.playSE("button_positive");
				onSelected(info.data);
			});
			// Clears the old rows first, so calling setup again does not duplicate entries, then
			// scrolls back to the start.
			holder_.removeAll();
			foreach (var s in supporters) holder_.pushBack(new Supporter.Holder.ElemInfo(s));
			holder_.resetViewPos(0f);
		}

		public void setTgtWeakAttr(EnemyparameterTableAccessor.WeakAttr attr)
		{
			// The holder's rows read this attribute for their advantage mark.
			holder_.tgtWeakAttr = attr;
		}

		public void show()
		{
			gameObject.SetActive(true);
		}

		public void hide()
		{
			gameObject.SetActive(false);
		}
	}
}
