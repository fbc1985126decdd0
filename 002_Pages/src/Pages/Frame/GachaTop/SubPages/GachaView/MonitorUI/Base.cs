/*
 * Base for the monitor panels. show refreshes the time sale display once each time the manager's
 * current gacha changes by reference, and returns whether it did so. update turns short taps on
 * the background graphic into calls to onTappedBg, hashes the animator parameter names once,
 * drives the door animator from doorIsOpen, and fires the open shot trigger when doorIsOpen goes
 * from false to true. Subclasses supply the tap behaviour and may extend show and update.
 */
#pragma warning disable 1591

namespace Pages.Frame.GachaTop.SubPages.GachaView.MonitorUI
{
	public abstract class Base : MonoBehaviourEx
	{
		// ================================
		// statics
		// ================================

		private static int animNameHashIsOpen_g    = -1;
		/// <summary>
		/// Filled in together with the IsOpen hash.
		/// </summary>
		private static int animNameHashOpenShot_g  = -1;

		// ================================
		// cfgs
		// ================================

		// ---------------------------------------------------------------- time sale

		[UnityEngine.SerializeField]
		UnityEngine.GameObject timeSaleRoot_;

		/// <summary>
		/// Formatted with month, day, hour and minute.
		/// </summary>
		[UnityEngine.SerializeField]
		UI.UITextEx timeSaleText_;

		// ---------------------------------------------------------------- animators

		[UnityEngine.SerializeField]
		UnityEngine.Animator rootAnim_;

		[UnityEngine.SerializeField]
		UnityEngine.Animator doorAnim_;

        // ---------------------------------------------------------------- bgPIC

        [UnityEngine.SerializeField]
        private UI.UIGraphicPointerInsideChecker bgPIC_ = null;

		// ================================
		// vars
		// ================================

		public  bool   doorIsOpen	    = false;

		/// <summary>
		/// Set by setup; subclasses cast it to their specific category view.
		/// </summary>
		protected
		Pages.Frame.GachaTop.SubPages.GachaView.CategoryRoot.Base parent_;

		protected
		bool lastDoorIsOpen_            = false;

        private
        GachaManager.EntryInfo lastEntry_   = null;

		// ================================
		// impl
		// ================================

		// ================================
		// (以下、public)
		// ================================

		public virtual void setup(
			Pages.Frame.GachaTop.SubPages.GachaView.CategoryRoot.Base parent,
			TexClusterForImage.ManagerRoot texMngr)
		{
			parent_ = parent;
		}

		public virtual bool show(GachaManager gm)
		{
			// The same entry object as last time means nothing is refreshed and false is returned.
			if(lastEntry_ == gm.CurGacha) { return false; }

			lastEntry_ = gm.CurGacha;

			// expireAt is converted by Timer.Statics.uts2JPTime, and the month, day, hour and
			// minute of the result fill the time sale message.
			var startTime = Timer.Statics.uts2JPTime(lastEntry_.expireAt);

			// The time sale root is optional; when it is present, its text is set even if the root
			// is hidden.
			if(timeSaleRoot_ != null)
			{
				timeSaleRoot_.SetActive(lastEntry_.isShowExpireAt);
				timeSaleText_.text = string.Format
				(
					Configs.getMessageStr("P_GCH_MSG_TOP_TIMESALE"),
					startTime.Month,
					startTime.Day,
					startTime.Hour, 
					startTime.Minute
				);
			}

			return true;
		}

		public virtual void update(float dt)
		{
            // Feeds pointer-inside state from the background graphic into the finger input; only a
            // short tap counts.
            fingerInput_.update(bgPIC_.IsPointerInside);
            if(fingerInput_.IsLastTapped && fingerInput_.LastTappedParam.isShortTap) { onTappedBg(); }

			// Both hashes are computed on the first update of any instance.
			if(animNameHashIsOpen_g == -1)
			{
				animNameHashIsOpen_g   = UnityEngine.Animator.StringToHash("IsOpen");
				animNameHashOpenShot_g = UnityEngine.Animator.StringToHash("OpenShot");
			}

			// 扉開閉
			doorAnim_.SetBool(animNameHashIsOpen_g, doorIsOpen);

			// Fires only on the frame where doorIsOpen turns true, not while it stays true.
			if(!lastDoorIsOpen_ && doorIsOpen)
			{
				rootAnim_.SetTrigger(animNameHashOpenShot_g);
			}

			// Remembers this frame's value so the next update can detect the rising edge.
			lastDoorIsOpen_ = doorIsOpen;
		}

        // ================================
        // (以下、protected)
        // ================================

        private InputSystem.FingerInput fingerInput_ = new InputSystem.FingerInput(false);

        /// <summary>
        /// The default does nothing.
        /// </summary>
        protected virtual void onTappedBg() { }
    }
}
