/*
 * Chat sync message that either reads itself from a received payload or packs its Uid, RoomId and
 * Message for sending. Both directions use the same layout, in which each field is a 2-byte
 * big-endian length followed by UTF-8 bytes. GetByteLength must agree with Pack on the total size,
 * because Pack allocates exactly that many bytes.
 */
using System;
using System.Linq;
using System.Text;


namespace Care.Protocol
{
	public class ChatSync
	{
		/// <summary>
		/// Written by Pack as the first two bytes, big-endian: 4003 goes out as 0x0F, 0xA3.
		/// </summary>
		public ushort _Type = 4003;
		/// <summary>
		/// Scratch buffer reused for each of the three length fields during parsing.
		/// </summary>
		byte[] _2bytes = new byte[2];

		public string Uid { get; set; }
		public string RoomId { get; set; }
		public string Message { get; set; }

		/// <summary>
		/// With a payload, skips the 2-byte type and reads Uid, RoomId and Message in order, moving
		/// i past each length and body. Example: after the type, {0,2,'a','b',0,1,'r',0,2,'h','i'}
		/// gives Uid "ab", RoomId "r" and Message "hi". A null payload leaves all three null for
		/// the caller to set.
		/// </summary>
		public ChatSync(byte[] payload = null)
		{
			if (payload != null) {
				byte[] packet = new byte[payload.Length - 2];
				Buffer.BlockCopy(payload, 2, packet, 0, packet.Length);

				int i = 0;

				// uid
				Buffer.BlockCopy(packet, i, _2bytes, 0, 2); Array.Reverse(_2bytes); i += 2;
				int uidLen = (int)BitConverter.ToUInt16(_2bytes, 0);
				byte[] pUid = new byte[uidLen];
				Buffer.BlockCopy(packet, i, pUid, 0, uidLen);
				i += uidLen;
				Uid = Encoding.UTF8.GetString(pUid);

				// roomId
				Buffer.BlockCopy(packet, i, _2bytes, 0, 2); Array.Reverse(_2bytes); i += 2;
				int roomIdLen = (int)BitConverter.ToUInt16(_2bytes, 0);
				byte[] pRoomId = new byte[roomIdLen];
				Buffer.BlockCopy(packet, i, pRoomId, 0, roomIdLen);
				i += roomIdLen;
				RoomId = Encoding.UTF8.GetString(pRoomId);

				// msg
				Buffer.BlockCopy(packet, i, _2bytes, 0, 2); Array.Reverse(_2bytes); i += 2;
				int messageLen = (int)BitConverter.ToUInt16(_2bytes, 0);
				byte[] pMessageLen = new byte[messageLen];
				Buffer.BlockCopy(packet, i, pMessageLen, 0, messageLen);
				i += messageLen;
				Message = Encoding.UTF8.GetString(pMessageLen);
			}
		}

		/*
		 * [2 bytes];							// Type
		 * [2 bytes . N];						// Uid length
		 * [? bytes];							// Uid
		 * [2 bytes];							// RoomId length
		 * [? bytes];							// RoomId
		 * [2 bytes];							// Message length
		 * [? bytes];							// Message
		 */
		public byte[] Pack()
		{
			int packLen = 0;
			// Uid, RoomId and Message must be set first, since Encoding.UTF8.GetBytes throws on
			// null.
			int payloadLen = GetByteLength();
			byte[] payload = new byte[payloadLen];

			byte[] pType = BitConverter.GetBytes(this._Type);
			Array.Reverse(pType);
			Buffer.BlockCopy(pType, 0, payload, packLen, 2); packLen += 2;

			// Uid length
			byte[] uidBytes = Encoding.UTF8.GetBytes(this.Uid);
			// The ushort cast keeps only the low 16 bits, so each field must encode to at most
			// 65535 bytes.
			byte[] uidLenBytes = BitConverter.GetBytes((ushort)uidBytes.Length);
			Array.Reverse(uidLenBytes);
			Buffer.BlockCopy(uidLenBytes, 0, payload, packLen, 2); packLen += 2;
			Buffer.BlockCopy(uidBytes, 0, payload, packLen, uidBytes.Length); packLen += uidBytes.Length;

			// RoomId length
			byte[] roomIdBytes = Encoding.UTF8.GetBytes(this.RoomId);
			byte[] roomIdLenBytes = BitConverter.GetBytes((ushort)roomIdBytes.Length);
			Array.Reverse(roomIdLenBytes);
			Buffer.BlockCopy(roomIdLenBytes, 0, payload, packLen, 2); packLen += 2;
			Buffer.BlockCopy(roomIdBytes, 0, payload, packLen, roomIdBytes.Length); packLen += roomIdBytes.Length;

			// Message length
			byte[] messageBytes = Encoding.UTF8.GetBytes(this.Message);
			byte[] messageLenBytes = BitConverter.GetBytes((ushort)messageBytes.Length);
			Array.Reverse(messageLenBytes);
			Buffer.BlockCopy(messageLenBytes, 0, payload, packLen, 2); packLen += 2;
			Buffer.BlockCopy(messageBytes, 0, payload, packLen, messageBytes.Length); packLen += messageBytes.Length;

			return payload;
		}

		/// <summary>
		/// Example: Uid "ab", RoomId "r" and Message "hi" give 2 + 4 + 3 + 4 = 13.
		/// </summary>
		public int GetByteLength()
		{
			int packLen = 2;
			packLen += 2 + Encoding.UTF8.GetBytes(this.Uid).Length;
			packLen += 2 + Encoding.UTF8.GetBytes(this.RoomId).Length;
			packLen += 2 + Encoding.UTF8.GetBytes(this.Message).Length;
			return packLen;
		}

		public override string ToString()
		{
			// Lists public properties only, so the _Type field doesn't appear; null values print
			// as "(null)".
			var props = this.GetType().GetProperties();
			var builder = new StringBuilder();

			foreach (var prop in props) {
				var value = prop.GetValue(this, null) ?? "(null)";

				builder.AppendLine(prop.Name + ": " + value.ToString());
			}

			return builder.ToString();
		}
	}
}
