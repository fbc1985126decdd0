/*
 * Manages the device's local notifications for finished analyses. clearAll cancels every
 * registered one, and notify replaces one slot's notification with one that fires at that slot's
 * end time.
 */
namespace Common
{
	/// <summary>
	/// 解析完了のローカル通知.
	/// </summary>
	public static class AnalyzeLocalNotification
	{
		/// <summary>
		/// 登録済みのローカル通知を全て取り消す（起動・復帰時）.
		/// </summary>
		public static void clearAll()
		{
			Native.CancelAllLocalNotification();
		}

		/// <summary>スロットごとの通知 ID（Native.LocalNotification の値と重ならないところから）.</summary>
		private const int SLOT_NOTIFICATION_ID_BASE = 100;

		/// <summary>
		/// スロット slot の分析完了を endAt（UTS）に通知し直す. 0 や過ぎた時刻なら取り消すだけ.
		/// </summary>
		public static void notify(int slot, long endAt)
		{
			var id = SLOT_NOTIFICATION_ID_BASE + slot;
			// Cancelling first keeps each slot at one notification at most, so a zero or past
			// endAt only removes the old one.
			Native.CancelLocalNotification(id);
			var sec = endAt - Timer.ServerClock.CurrentUTS;
			if (endAt == 0 || sec <= 0)
			{
				return;
			}
			Native.RegisterLocalNotification(id, string.Empty, Configs.getMessageStr("LOCAL_NOTIFICATION_MSG_ANALYZE_END"), (int)System.Math.Min(sec, int.MaxValue));
		}
	}
}
