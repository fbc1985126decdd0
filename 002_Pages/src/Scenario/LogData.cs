/*
 * Immutable record of one scenario log entry: its raw text, the window setting used, and whether
 * it is a message or a choice.
 */
namespace Scenario
{
	/// <summary>
	/// ログ用情報
	/// </summary>
	public class LogData
	{
		public readonly string rawMessage;
		public readonly MessageWindow.Setting	setting;
		public readonly bool isMessage;

		/// <param name="rawMessage">IDとか含んだ生メッセージ</param>
		public LogData(string rawMessage, MessageWindow.Setting setting, bool isMessage)
		{
			this.rawMessage = rawMessage;
			this.setting = setting;
			this.isMessage = isMessage;
		}
	}
}
