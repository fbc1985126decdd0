/*
 * Writes the server clock's local time as 24-hour "HH:mm" into a Text every frame while powered.
 * setPower(false) freezes the last shown time; it does not clear it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Common.AegisHeader
{
	/// <summary>
	/// ヘッダーの時計。電源が入っている間だけ毎フレーム現在時刻（ServerClock の現地時刻）に書き換える
	/// </summary>
	public sealed class Clock : MonoBehaviourEx
	{
		[SerializeField] private Text time_ = null;

		private bool isPowered_ = true;

		public void setPower(bool isOn)
		{
			isPowered_ = isOn;
		}

		private void Update()
		{
			if (!isPowered_) return;
			time_.text = Timer.ServerClock.CurrentLocal.ToString("HH:mm");
		}
	}
}
