/*
 * The constructor copies the slot, the text and the time from the received chat data into readonly
 * fields, so the packet never changes afterward.
 */
using Brarovik.KtbWebSocket;

namespace Common.Network
{
	/// <summary>
	/// 受信したチャットメッセージ: 送信者のスロット, 本文, 受信時刻(ticks)
	/// </summary>
	public class RoomMessageChatPacket
	{
		public readonly int fromUserId;
		public readonly string message;
		public readonly long date;

		public RoomMessageChatPacket(KtbWebSocket3.ReceiveChatData pkt)
		{
			fromUserId = pkt.slot;
			message = pkt.data;
			date = pkt.time;
		}
	}
}
