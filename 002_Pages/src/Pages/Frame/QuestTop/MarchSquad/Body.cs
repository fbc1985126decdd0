/*
 * Shows the march squad as a scrolling list of stocks and lets the player pick up to three battle
 * members from it. `setup` must run first: it stores the `MarchData` delegate and the callbacks,
 * wires the buttons, and builds the list through `refreshUI`, which calls that delegate again on
 * each use. The array `battleMember_` is the shared working copy of the squad. `refreshUI(true)`
 * loads it from the data, taps change it through `changeBattleMember`, and
 * `unitHolder_.updateMember` shows it. Leaving edit mode with saving writes it back through
 * `setBattleUnits`, then fires `OnSwitchEditMode` and `OnSubmit`.
 */
namespace Pages.Frame.QuestTop.MarchSquad
{
	using UnityEngine;
	using Pages.Frame.QuestTop.MarchSquad.UnitHolder;
	using TexClusterForImage;
	using Btl;
	using System;
	using System.Linq;
	using Common;
	using UI;
	using Pages.Frame.QuestTop.SubPages.FrontierMap.March;
	
	public class Body : MonoBehaviourEx
	{
		/// <summary>
		/// The list always shows at least this many cells. With fewer stocks, the extra cells get a
		/// null stock and id 0, so they are drawn empty and cannot be tapped.
		/// </summary>
		[SerializeField] private int minUnitCount_ = 5;
	
	
		[SerializeField]
		private Animator anim_;
		
		[SerializeField]
		private ScrollHolder unitHolder_;
		
		[SerializeField]
		private UIButtonEx editStartBtn_;
		
		[SerializeField]
		private UIButtonEx editSubmitBtn_;
		
		[SerializeField]
		private GameObject descRoot_;
	
		/// <summary>
		/// Animator parameter hashes, shared by all instances. A value of 0 means they are not
		/// computed yet, and `checkANHash` fills them on first use.
		/// </summary>
		private static int visAnim_g = default;
		
		private static int revisAnim_g = default;
		
		private ManagerRoot texManager_ = null;
	
		private bool isInit_ = false;
		
		private bool visible_ = false;
		
		public bool Visible
		{
			get
			{
				return this.visible_;
			}
		}
		
		/// <summary>
		/// Working squad ids. A 0 marks an empty slot, and `changeBattleMember` packs members to
		/// the front. The length of 3 is the capacity that the over-capacity check compares
		/// against.
		/// </summary>
		private uint[] battleMember_ = new uint[3];
		
		/// <summary>
		/// Set by `requestEffect` and consumed once by the next `updateParam`.
		/// </summary>
		public bool IsPlayEffect { get; protected set; }

		public bool IsEditMode { get; private set; }
		
	
		/// <summary>
		/// Invoked on every access rather than cached, so each read sees whatever data the owner
		/// currently returns.
		/// </summary>
		private System.Func<Data> MarchData { get; set; } = default;
		
		private Action<bool> OnSwitchEditMode { get; set; } = default;
		
		private Action OnSubmit { get; set; } = default;
	
		
		#region Methods
		
		public void setup( 
			ManagerRoot texManager,
			Func<Data> getMarchData,
			Action<bool> onSwitchEditMode,
			Action onSubmit)
		{
			this.texManager_ = texManager;
			this.MarchData = getMarchData;
			this.OnSwitchEditMode = onSwitchEditMode;
			this.OnSubmit = onSubmit;
			
			this.descRoot_.SetActive(false);
			
			this.unitHolder_.setup(
				this.texManager_,
				this.onUnitTap,
				this.onUnitTapCheck);
			
			this.editStartBtn_.onClick.AddListener(() =>
				{
					this.switchEditMode(true);
				});
			
			this.editSubmitBtn_.onClick.AddListener(() =>
				{
					this.switchEditMode(false);
				});
			// Fires when the submit button is tapped while not interactable, that is, while no
			// member is chosen. A toast is shown instead of leaving edit mode.
			this.editSubmitBtn_.OnClickDisabled.AddListener(() =>
				{
					Common.Toast.Root.show(
						Common.Toast.Mode.Normal,
						Configs.getMessageStr("P_QUESTTOP_MSG_MARCH_PARTY_EDIT_REQUIRED_TOAST"));
				});
			
			this.IsEditMode = false;
			// Passes `isSave` false, so nothing is written and `OnSubmit` does not fire, but
			// `OnSwitchEditMode(false)` is still invoked once.
			this.switchEditMode(this.IsEditMode, false);
			this.refreshUI(true);
		}

		// 情報を更新する.
		public void updateParam(Stock[] preStocks)
		{
			// The heal effect plays only if one was requested since the last update, and the
			// request is cleared either way.
			this.unitHolder_.updateStocks(this.MarchData().Stocks);

			if (this.IsPlayEffect)
			{
				this.unitHolder_.playEffect();
			}
			this.IsPlayEffect = false;
		}

		// 回復のリクエストをセットする.
		public void requestEffect(bool b)
		{
			this.IsPlayEffect = b;
		}

		public virtual void show()
		{
			// Calling `show` while already visible fires the ReVisible trigger so the appear
			// animation replays.
			if (this.visible_)
			{
				this.anim_.SetTrigger(Body.revisAnim_g);
			}
	
			this.visible_ = true;
			
			Body.checkANHash();
			this.anim_.SetBool(Body.visAnim_g, this.visible_);
			this.refreshUI(true);
		}
	
		
		public virtual void hide()
		{
			if (!this.visible_) return;
	
			this.visible_ = false;
	
			Body.checkANHash();
			this.anim_.SetBool(Body.visAnim_g, this.visible_);			
		}
		
		public void editModeForceClose()
		{
			// Leaves edit mode without saving, so the edited squad is discarded and
			// `refreshUI(true)` reloads the stored one. `OnSubmit` is not called.
			if (! this.IsEditMode) return;
			
			this.switchEditMode(false, false);
		}
		
		public void setTgtWeakAttr(EnemyparameterTableAccessor.WeakAttr selWeakAttr)
		{
			this.unitHolder_.tgtWeakAttr = selWeakAttr;
		}
		
		#endregion Methods
	
		#region Private Methods
		
		private static void checkANHash()
		{
			if (Body.visAnim_g != 0) return;
			
			Body.visAnim_g = Animator.StringToHash("Visible");
			Body.revisAnim_g = Animator.StringToHash("ReVisible");
		}

		// 編集モードを切り替える.
		// isSave == true
		//   isEditMode == true → 編集モードに入るときの処理.
		//   isEditMode == false → 編集モードから抜けるときの処理.
		// isSave == false → 保存せずに切り替える.
		private void switchEditMode(bool isEditMode, bool isSave = true)
		{
			this.IsEditMode = isEditMode;

			// In edit mode the holder lets cells slide. Outside it, cells stay put.
			this.unitHolder_.setHoldingMode(this.IsEditMode
				? Sub.UI.PlaceableScrollHolder.HoldingModeType.Slide
				: Sub.UI.PlaceableScrollHolder.HoldingModeType.NoChange);

			this.editStartBtn_.gameObject.SetActive(!this.IsEditMode);
			this.editSubmitBtn_.gameObject.SetActive(this.IsEditMode);
			this.descRoot_.SetActive(this.IsEditMode);

			if (this.IsEditMode)
			{
				// Entering edit mode clears the squad, so selection starts from nothing.
				// `refreshUI(false)` then keeps that cleared cache instead of reloading it from
				// the data.
				this.resetBattleMember();
				this.refreshUI(false);

				// 編集後の保存は必ず編員が一人以上.
				this.editSubmitBtn_.interactable = false;				
			}
			else
			{
				if (isSave)
				{
					// The write must happen before `refreshUI(true)`, because that call reloads
					// `battleMember_` from the data; written first, the reload brings back the new
					// selection.
					this.MarchData().setBattleUnits(this.battleMember_);
				}
				this.refreshUI(true);
			}
			
			this.unitHolder_.setSelectableUI(this.IsEditMode);

			this.OnSwitchEditMode?.Invoke(this.IsEditMode);

			// `OnSubmit` fires only when leaving edit mode with saving, and after
			// `OnSwitchEditMode`.
			if (! this.IsEditMode)
				if (isSave)
					this.OnSubmit?.Invoke();
		}
		
		protected void onUnitTap(ElemInfo info)
		{
			string msg;
			bool enableChange  = this.enableChangeBattleMember(info.id, out msg);
			if (enableChange)
			{
				this.changeBattleMember(info.id);
				this.unitHolder_.updateMember(this.battleMember_);
			}
			else
			{
				Common.Toast.Root.show(Common.Toast.Mode.Normal, msg);
			}

			// Submit becomes available once at least one slot is nonzero, for example {7,0,0}.
			this.editSubmitBtn_.interactable = this.battleMember_.Any(a => a != 0);
		}
		
		protected bool onUnitTapCheck(uint id)
		{
			return this.enableChangeBattleMember(id);
		}
		
		// スロットの入れ換え.
		protected void refreshUI(bool updateCache)
		{
			this.unitHolder_.removeAll();
			// ユーザーのデータが存在しなかった時は何もしない
			if (this.MarchData()?.Stocks == null) return;
			
			if (updateCache)
			// 編成情報のキャッシュ
			{
				// Copies the first three stored ids into the cache.
				for (int n = 0; n < this.battleMember_.Length; n++)
				{
					this.battleMember_[n] = this.MarchData().BattleUnitIds[n];
				}
			}

			// 表示用の作成.
			for (int n = 0; n < Mathf.Max(this.minUnitCount_, this.MarchData().Stocks.Length); n++)
			{			
				// 在庫情報を探す.
				Stock stock = null;
				// Example: `minUnitCount_` 5 with 2 stocks gives cells 0 to 4, and cells 2 to 4
				// get a null stock and id 0.
				if (n < this.MarchData().Stocks.Length) stock = this.MarchData().Stocks[n];
				
				// 在庫管理の中にIDがあるか.
				uint id = stock?.chara?.Id ?? 0;
								
				// The selection number comes from the stored data's `getBattleUnitIdx`, not from
				// `battleMember_`. `enableTap` applies the same rules as a tap, so empty and dead
				// cells are untappable.
				this.unitHolder_.push(new ElemInfo(
					slot: n,
					stock: stock,
					selectIdx: this.MarchData().getBattleUnitIdx(id),
					enableTap: this.enableChangeBattleMember(id),
					mapId: this.MarchData().mapIdHash));
			}

			// 疲弊した手駒は強制で外す.
			for (int n = 0; n < this.battleMember_.Length; n++)
			{
				// An id whose stock has 0 hp is replaced with 0. An id not found among the stocks
				// is left as it is.
				uint id = this.battleMember_[n];
				var s = this.MarchData().Stocks.FirstOrDefault(
					a => a?.continuousParam.id == id);
				if (s == null) continue;
				this.battleMember_[n] =
					s.continuousParam.hp == 0 ? 0 : id;
			}

			// 見た目への反映.
			this.unitHolder_.updateMember(this.battleMember_);
		}

		private bool enableChangeBattleMember(uint id)
		{
			return this.enableChangeBattleMember(id, out _);
		}

		/// <summary>
		/// Checks run in order: an empty id gives the empty-slot message, 0 hp gives the dead
		/// message, and a full squad not containing the id gives the over-capacity message. Example
		/// with {5,8,9}: tapping 2 is refused, while tapping 8 is allowed because it removes 8.
		/// </summary>
		private bool enableChangeBattleMember(uint id, out string errorMsg)
		{
			// 空.
			if (id == 0)
			{
				errorMsg = Configs.getMessageStr("P_QUESTTOP_MSG_MARCH_PARTY_ERROR_EMPTY_SLOT");
				return false;
			}
	
			// 手駒から検索.
			var s = this.MarchData().Stocks.FirstOrDefault(
				a => id == a?.continuousParam.id);	

			// 死んだ.
			if (s.continuousParam.hp == 0)
			{
				errorMsg = Configs.getMessageStr("P_QUESTTOP_MSG_MARCH_PARTY_ERROR_DEAD_SLOT");
				return false;
			}
			
			bool contained = this.battleMember_.Contains(id);
			bool over = this.battleMember_.Length <= this.battleMember_.Count(a => 0 != a);
			if (over && !contained)
			{
				errorMsg = Configs.getMessageStr("P_QUESTTOP_MSG_MARCH_PARTY_ERROR_OVER_CAPACITY");
				return false;
			}
			
			errorMsg = null;
			return true;
		}

		// BattleMemberを順に見ていき、可変する.
		// 前から順番に空きを詰めて、存在しないIDは消し込み.
		// 入れ替えが発生した場合はtrue.
		private bool changeBattleMember(uint id)
		{
			// Walks from the front and stops at the first slot that either holds `id` (cleared) or
			// is 0 (filled with `id`). Example: {5,8,9} with a tap on 8 becomes {5,0,9}, then the
			// packing step makes it {5,9,0}. {5,0,0} with a tap on 7 becomes {5,7,0}.
			bool changed = false;
			
			for (int n = 0; n < this.battleMember_.Length; n++)
			{
				// 内包.
				if (id == this.battleMember_[n])
				{
					// 外して後続を詰める.
					this.battleMember_[n] = 0;
					Sound.Player.playSE("button_positive");
					
					changed = true;
					break;
				}
				else if (0 == this.battleMember_[n])
				{
					// 先頭の空き.
					this.battleMember_[n] = id;
					Sound.Player.playSE("button_positive");
					
					changed = true;
					break;
				}
			}

			if (changed)
			{
				// 前詰し.
				var members = this.battleMember_.Where(a => 0 != a).ToArray();
				for (int n = 0; n < this.battleMember_.Length; n++)
				{
					this.battleMember_[n] = n < members.Length ? members[n] : 0;
				}
			}

			return changed;
		}

		/// <summary>
		/// Clears every slot to 0.
		/// </summary>
		private void resetBattleMember()
		{
			for (int n = 0; n < this.battleMember_.Length; n++)
			{
				this.battleMember_[n] = 0;
			}
		}
		
		#endregion Private Methods
	}
}
