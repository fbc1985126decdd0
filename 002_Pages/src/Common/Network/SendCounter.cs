namespace Common.Network
{
	/// <summary>
	/// 送信ごとに進む番号. 受信側は前回より新しい番号のパケットだけを使う.
	/// </summary>
	public class SendCounter
	{
		public short count;

		public void update()
		{
			++count;
		}

		// Newer by the wrapped difference, so 32767 is followed by -32768.
		public bool isNewerThan(SendCounter other)
		{
			return (short)(count - other.count) > 0;
		}
	}
}
