namespace Common
{
	/// <summary>
	/// 解析完了のローカル通知.
	/// </summary>
	public static partial class AnalyzeLocalNotification
	{
		/// <summary>
		/// 登録済みのローカル通知を全て取り消す（起動・復帰時）.
		/// </summary>
		public static void clearAll()
		{
			Native.CancelAllLocalNotification();
		}
	}
}
