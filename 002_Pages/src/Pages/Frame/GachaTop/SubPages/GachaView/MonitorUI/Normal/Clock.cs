/*
 * Every frame while its timer object is active, feeds the countdown widget the time of day from
 * Timer.ServerClock.CurrentLocal, as seconds since midnight.
 */
#pragma warning disable 1591

namespace Pages.Frame.GachaTop.SubPages.GachaView.MonitorUI.Normal
{
	[UnityEngine.AddComponentMenu("Pages/Frame/GachaTop/SubPages/GachaView/MonitorUI/Normal/Clock")]
	public class Clock : UnityEngine.MonoBehaviour
	{
		[UnityEngine.SerializeField]
		Sub.UI.CountdownTimer.Base  clock_;

		/// <summary>
		/// 時計の表示・非表示を切り替えます。
		/// </summary>
		public void setActive(bool isActive)
		{ clock_.gameObject.SetActive(isActive); }

		private void Update()
		{
			// Skips the frame when the timer is unassigned or its own object is inactive.
			if(clock_ == null || !clock_.gameObject.activeSelf) { return; }

			var pt = Timer.ServerClock.CurrentLocal;
			// At 13:05:20 this passes (13 * 60 + 5) * 60 + 20 = 47120 seconds.
			clock_.setTotalSeconds(
				(pt.Hour * 60 + pt.Minute) * 60 + pt.Second);
			return;
		}
	}
}
