/*
 * Category view for seasonal gachas. show wires the footer's play request through several gates: a
 * toast if everything is already owned, the seasonal gem shop when there is no single-draw ticket
 * and the group table enables the gem button, and marking both welcome tutorial flags as finished.
 * Only after those gates does it call the parent page's onPlayNormal. update notices when the
 * current gacha changes by reference and then refreshes the prize count label and whether the
 * footer can be used. The idle state cycles through pickups every 17.5 seconds without toggling
 * any panels.
 */
#pragma warning disable 1591

namespace Pages.Frame.GachaTop.SubPages.GachaView.CategoryRoot
{
	[UnityEngine.AddComponentMenu("Pages/Frame/GachaTop/SubPages/GachaView/CategoryRoot/Season")]
	public sealed class Season : Base
	{
		// ================================================================ statics

		private const float SWITCH_TLEN = 17.5f;

		// ================================================================ props

		protected override UnityEngine.Rect StageVpRect { get { return stageVpRect_; } }

		/// <summary>
		/// entryInfo_ must hold a GachaManager.GachaInfo for this cast to succeed.
		/// </summary>
		protected override UserData.Chara FirstChara
		{ get { return ((GachaManager.GachaInfo)entryInfo_).getCurPickup().movieChara; } }

		// ================================================================ cfgs
		// ---------------------------------------------------------------- footer

		[UnityEngine.SerializeField]
		[UnityEngine.Serialization.FormerlySerializedAs("footer")]
		GachaFooter footer_;

		// ---------------------------------------------------------------- infoView

		[UnityEngine.SerializeField]
		UI.UITextEx prizeCntLbl_;

		/// <summary>
		/// Exchange ticket name label; it is assigned in the scene but is not written in this
		/// class.
		/// </summary>
		[UnityEngine.SerializeField]
		UI.UITextEx cnvTktNameLbl_;

		/// <summary>
		/// Exchange ticket description label; it is assigned in the scene but is not written in
		/// this class.
		/// </summary>
		[UnityEngine.SerializeField]
		UI.UITextEx cnvTktDscLbl_;

		// ---------------------------------------------------------------- stageVpRect

		[UnityEngine.SerializeField]
		UnityEngine.Rect stageVpRect_ = UnityEngine.Rect.zero;

		// ================================================================ vars

		private GachaManager.GachaInfo lastGInfo_;

		// ================================================================ impl

		// ================================
		// setup/update
		// ================================

		public override void show(Main parent, TexClusterForImage.ManagerRoot texMngr, System.Action cb = null)
		{
			base.show(parent, texMngr, cb);

			// A null value differs from any current gacha, so the first update after show
			// refreshes the info view.
			lastGInfo_ = null;


			// The callback reads lastGInfo_, which is null until an update has run after show.
			footer_.setup(this, texMngr, (costType, isBulk) =>
			{
				var hasUserStt = UserStatus.Instance;

				// When everything is already owned, a toast is shown and no draw is requested.
				if(lastGInfo_.haveEverything)
				{
					Common.Toast.Root.show(Common.Toast.Mode.Normal, Configs.getMessageStr("P_GCH_MSG_TOP_CR_HAVE_EVERYTHING"), false);
					return;
				}

				// When the single-draw ticket count is zero and the group table enables the gem
				// button for this gacha, the seasonal gem shop opens instead of a draw.
				if(hasUserStt.itemList.getAmount(lastGInfo_.snglLI.tktId) == 0 &&
					Singleton<Gacha_GroupTableAccessor>.Instance.getShowGemBtn(lastGInfo_.id))
				{
					Common.GemShopWin.Body.createForSeasonal(texMngr, null, null, null);
					return;
				}

				// The first play request here marks both welcome flags finished, so both end up
				// set together.
				if(!hasUserStt.tutorialData.isFinishedFlag("gacha_ssn_welcome2"))
				{
					hasUserStt.tutorialData.finishFlag("gacha_ssn_welcome1");
					hasUserStt.tutorialData.finishFlag("gacha_ssn_welcome2");
				}

				// Reached only after every gate has passed, and it uses the same path as the
				// normal view.
				parent.onPlayNormal(
					costType,
					isBulk,
					getGachaPlayWarnMsg(costType));
			});
		}

		public override void update(float dt)
		{
			base.update(dt);
			// Compared by reference, so the refresh runs only on frames where the manager's
			// current gacha object has changed.
			if(lastGInfo_ != GachaMngr.CurGacha)
			{
				lastGInfo_ = GachaMngr.CurGacha;
				refreshInfoView();
			}

			footer_.update(dt);
		}

		// ================================
		// (以下、protected)
		// ================================

		protected override Base.StateMachine.StateIdle getStateIdle(Base.StateMachine.StateCheckGacha parent)
		{ return new SMStateIdle(parent); }

		protected override Base.StateMachine.StateWaitModel getStateWaitModel(Base.StateMachine.StateCheckGacha parent)
		{ return new SMStateWaitModel(parent); }

		// ================================
		// (以下、private)
		// ================================

		private void refreshInfoView()
		{
			// The group table gives this gacha's prize key, and a prize table accessor is built
			// from that key.
			var _tbl1 = Singleton<Gacha_GroupTableAccessor>.Instance;
			var _tbl3 = new Gacha3_PrizeTableAccessor(_tbl1.getPrize(lastGInfo_.id));

			// The number of hash keys in the prize table fills the total-prizes message.
			prizeCntLbl_.text = string.Format(
				Configs.getMessageStr("P_GCH_MSG_TOP_CR_SSN_TOTAL"),
				_tbl3.HashKeys.Length);
			// The accessor is disposed as soon as its count has been read.
			_tbl3.Dispose();

			// The footer is disabled when everything is owned, which matches the toast check in
			// the play callback.
			footer_.setIsIntaractable(!lastGInfo_.haveEverything);
		}

		// ================================================================ SMステート

		private class SMStateIdle : Base.StateMachine.StateIdle
		{
			// ================================
			// ctor/vars
			// ================================

			public SMStateIdle(Base.StateMachine.StateCheckGacha parent) : base(parent) { }

			private Season Tgt { get { return (Season)base.Tgt; } }

			// ================================

			protected override void tick()
			{
				// Unlike the normal view, this state only rotates characters; it does not toggle
				// any panels.
				if(SWITCH_TLEN <= timeCnt_)
				{
					timeCnt_ = 0f;

					var e = Tgt.GachaMngr.CurGacha;
					// With one pickup, the timer resets and the same character stays on screen.
					if(e.pickupList.Length == 1) { return; }

					e.pickupIdxMoveNext();
					changeChara(e.getCurPickup().movieChara, true);
				}

				return;
			}

			private void changeChara(UserData.Chara chara, bool waitEndAnim)
			{
				// Idle ticks stop until changeModel calls back, and then the monitor is refreshed
				// and idle resumes.
				transition(StateWaitModel);
				Tgt.changeModel(chara, waitEndAnim, () =>
				{
					Tgt.monitorUI_.show(Tgt.GachaMngr);
					transition(this);
				});
			}
		}

		/// <summary>
		/// Adds no behaviour beyond the base wait-model state.
		/// </summary>
		private class SMStateWaitModel : Base.StateMachine.StateWaitModel
		{
			public SMStateWaitModel(Base.StateMachine.StateCheckGacha parent) : base(parent) { }
		}
	}
}
