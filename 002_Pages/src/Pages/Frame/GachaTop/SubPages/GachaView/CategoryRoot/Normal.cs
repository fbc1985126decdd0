/*
 * Category view for normal gachas. show forwards footer play requests to the parent page's
 * onPlayNormal along with the warning message for the chosen cost type. update drives the base
 * view and the footer. Its idle state cycles through the current gacha's pickups on a timer. It
 * passes through the wait-model state while changeModel runs, and returns to idle from that call's
 * callback after refreshing the monitor UI.
 */
#pragma warning disable 1591

namespace Pages.Frame.GachaTop.SubPages.GachaView.CategoryRoot
{
	[UnityEngine.AddComponentMenu("Pages/Frame/GachaTop/SubPages/GachaView/CategoryRoot/Normal")]
	public sealed class Normal : Base
	{
		// ================================================================ statics

		private const float SHOW_SKILL_TLEN = 6.5f;

		/// <summary>
		/// While the idle timer is below this many seconds, the parameter panel is shown.
		/// </summary>
		private const float SHOW_PRM_TLEN = 9.5f;

		/// <summary>
		/// The idle timer resets at this many seconds and the next pickup character is shown.
		/// </summary>
		private const float SWITCH_TLEN = 11f;

		// ================================================================ props

		protected override UnityEngine.Rect StageVpRect { get { return stageVpRect_; } }

		/// <summary>
		/// entryInfo_ must hold a GachaManager.GachaInfo, otherwise the cast throws
		/// InvalidCastException.
		/// </summary>
		protected override UserData.Chara FirstChara
		{ get { return ((GachaManager.GachaInfo)entryInfo_).getCurPickup().movieChara; } }

		// ================================================================ cfgs
		// ---------------------------------------------------------------- footer

		[UnityEngine.SerializeField]
		GachaFooter footer;

		// ---------------------------------------------------------------- stageVpRect

		[UnityEngine.SerializeField]
		UnityEngine.Rect stageVpRect_ = UnityEngine.Rect.zero;

		// ================================================================ impl

		// ================================
		// setup/update
		// ================================

		public override void show(Main parent, TexClusterForImage.ManagerRoot texMngr, System.Action cb = null)
		{
			base.show(parent, texMngr, cb);

			// The footer reports the cost type and whether it is a bulk draw, and the view adds
			// the warning message before handing the request to the page.
			footer.setup(this, texMngr, (costType, isBulk) => parent.onPlayNormal(
				costType,
				isBulk,
				getGachaPlayWarnMsg(costType)));
		}

		public override void update(float dt)
		{
			base.update(dt);

			footer.update(dt);
		}

		// ================================
		// (以下、protected)
		// ================================

		protected override Base.StateMachine.StateIdle getStateIdle(Base.StateMachine.StateCheckGacha parent)
		{ return new SMStateIdle(parent); }

		protected override Base.StateMachine.StateWaitModel getStateWaitModel(Base.StateMachine.StateCheckGacha parent)
		{ return new SMStateWaitModel(parent); }

		// ================================================================ SMステート

		private class SMStateIdle : Base.StateMachine.StateIdle
		{
			// ================================
			// ctor/vars
			// ================================

			public SMStateIdle(Base.StateMachine.StateCheckGacha parent) : base(parent) { }

			/// <summary>
			/// Narrows the base target to Normal so the state can reach its monitorUI_ and
			/// GachaMngr.
			/// </summary>
			private Normal Tgt { get { return (Normal)base.Tgt; } }

			// ================================

			protected override void tick()
			{
				((MonitorUI.Normal.Root)Tgt.monitorUI_).prmPanelVis = timeCnt_ < SHOW_PRM_TLEN;
				((MonitorUI.Normal.Root)Tgt.monitorUI_).sklPanelVis = SHOW_PRM_TLEN < timeCnt_ && timeCnt_ < 16f;
				((MonitorUI.Normal.Root)Tgt.monitorUI_).sklPanelVis = false;

				// Because the timer resets at 11 seconds, the parameter panel is visible for the
				// first 9.5 seconds of each cycle; at 10 seconds it is hidden.
				if(SWITCH_TLEN <= timeCnt_)
				{
					timeCnt_ = 0f;

					var e = Tgt.GachaMngr.CurGacha;
					// With a single pickup there is nothing to rotate to, but the timer still
					// restarts the cycle.
					if(e.pickupList.Length == 1) { return; }

					// Advances the gacha's pickup index before its pickup is read, so the
					// character shown is the next one.
					e.pickupIdxMoveNext();
					changeChara(e.getCurPickup().movieChara, true);
				}

				return;
			}

			private void changeChara(UserData.Chara chara, bool waitEndAnim)
			{
				// Enters the wait-model state first, so that idle ticks stop while the model is
				// changing.
				transition(StateWaitModel);
				Tgt.changeModel(chara, waitEndAnim, () =>
				{
					// After the model change completes, the monitor is refreshed for the current
					// gacha and the state machine goes back to this idle state.
					Tgt.monitorUI_.show(Tgt.GachaMngr);
					transition(this);
				});
			}
		}

		/// <summary>
		/// Only forwards the constructor and adds no behaviour beyond the base wait-model state.
		/// </summary>
		private class SMStateWaitModel : Base.StateMachine.StateWaitModel
		{
			public SMStateWaitModel(Base.StateMachine.StateCheckGacha parent) : base(parent) { }
		}
	}
}
