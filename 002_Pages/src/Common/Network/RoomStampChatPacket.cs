/*
 * The constructor copies the slot, the stamp ID and the time from the received symbol chat data
 * into readonly fields that never change afterward.
 */
using Brarovik.KtbWebSocket;

namespace Common.Network
{
	/// <summary>
	/// 受信したチャットスタンプ: 送信者のスロット, スタンプID, 受信時刻(ticks)
	/// </summary>
	public class RoomStampChatPacket
	{
		public readonly int fromUserId;
		public readonly uint stampId;
		public readonly long date;

		public RoomStampChatPacket(KtbWebSocket3.ReceiveSymbolChatData pkt)
		{
			fromUserId = pkt.slot;
			stampId = pkt.data;
			date = pkt.time;
		}
	}
}
