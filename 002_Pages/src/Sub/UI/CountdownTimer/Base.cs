/*
 * Stores a total number of seconds and writes it to a Text label as a clock.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Sub.UI.CountdownTimer
{
	/// <summary>秒数を 時:分:秒 で出す時計</summary>
	[AddComponentMenu("Sub/UI/CountdownTimer/Base")]
	public class Base : MonoBehaviourEx
	{
		[SerializeField]
		private Text label_ = null;

		public int TotalSeconds { get; private set; }

		public void setTotalSeconds(int totalSeconds)
		{
			TotalSeconds = totalSeconds;
			// For 3725 seconds: 3725 / 3600 = 1, 3725 / 60 % 60 = 2 and 3725 % 60 = 5, giving
			// 01:02:05. Hours do not wrap, so 100 hours show as 100.
			label_.text = string.Format("{0:00}:{1:00}:{2:00}", totalSeconds / 3600, totalSeconds / 60 % 60, totalSeconds % 60);
		}
	}
}
