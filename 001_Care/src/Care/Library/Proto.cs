/*
 * Encodes and decodes the byte layouts exchanged with the server. Strings go out as UTF-8 behind a
 * one-byte length (PackId), while integers and floats are written big-endian. The Pack methods
 * build request bodies from these pieces, and the Parse and Is methods read incoming buffers back.
 * ParseServerPush handles general incoming data: it recognises the fixed heartbeat and disconnect
 * markers, then splits responses and pushes into command, success, message and room id, using
 * ParseId for the trailing id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;

namespace Care.Library
{
	public class Proto
	{
		public class UdpAgent
		{
			public string Address { get; set; }
			public int Port { get; set; }
		}

		public class ParsedPush
		{
			public bool Error { get; set; }

		    public uint Status { get; set; }

            public bool Heartbeat { get; set; }

		    // Response
		    public bool Response { get; set; }

            public uint Command { get; set; }

            public bool Success { get; set; }

            public byte[] Message { get; set; }

		    public string RoomId { get; set; }

		    public bool Online { get; set; }

		    public bool Disconnected { get; set; }
        }

		public class ParsedId
		{
			public string Id { get;set; }
			public byte[] Remain { get; set; }
        }

		public class ParsedMassMessage
		{
		    public int Type { get; set; }
		    public string Message { get; set; }
		}

        #region Area Protocol
        /// <summary>
        /// Layout is the packed uid, then x, y and z as 4-byte floats, then metadata copied as-is
        /// with no length prefix. A reader therefore takes metadata to be every byte after the
        /// floats.
        /// </summary>
        public static byte[] PackArea(string uid, float x, float y, float z, byte[] metadata)
		{
			byte[] uidPack = PackId(uid);

			int count = sizeof(float);

			int uidPackLen = uidPack.Length;
			int bufferLength = uidPack.Length + count * 3 + metadata.Length;
			byte[] buffer = new byte[bufferLength];

			int bufIndex = 0;

			Buffer.BlockCopy(uidPack, 0, buffer, bufIndex, uidPackLen);
			bufIndex += uidPackLen;

			byte[] xpack = BitConverter.GetBytes(x);
			// BitConverter yields host order; reversing gives big-endian bytes on little-endian
			// hosts.
			Array.Reverse(xpack);
			Buffer.BlockCopy(xpack, 0, buffer, bufIndex, count);
			bufIndex += count;

			byte[] ypack = BitConverter.GetBytes(y);
			Array.Reverse(ypack);
			Buffer.BlockCopy(ypack, 0, buffer, bufIndex, count);
			bufIndex += count;

			byte[] zpack = BitConverter.GetBytes(z);
			Array.Reverse(zpack);
			Buffer.BlockCopy(zpack, 0, buffer, bufIndex, count);
			bufIndex += count;

			Buffer.BlockCopy(metadata, 0, buffer, bufIndex, metadata.Length);

			return buffer;
		}
		#endregion

		#region Room/Chat Protocol

		/// <summary>
		/// Joins the packed uid, the packed room id and, when given, extra bytes that carry no
		/// length of their own. Example: uid "u1" and roomId "r" give [2,'u','1',1,'r'].
		/// </summary>
		public static byte[] PackUidAndRoomId(string uid, string roomId, byte[] extra = null)
		{
			byte[] uidPack = PackId(uid);
			byte[] roomIdPack = PackId(roomId);

			int bufferLength = uidPack.Length + roomIdPack.Length;
			if (extra != null) bufferLength += extra.Length;
			byte[] buffer = new byte[bufferLength];
			Buffer.BlockCopy(uidPack, 0, buffer, 0, uidPack.Length);
			Buffer.BlockCopy(roomIdPack, 0, buffer, uidPack.Length, roomIdPack.Length);
			if (extra != null) Buffer.BlockCopy(extra, 0, buffer, uidPack.Length + roomIdPack.Length, extra.Length);

			return buffer;
		}

		public static byte[] PackCreateRoom(string uid, bool exclusive, int maxMembers)
		{
			byte[] uidPack = PackId(uid); // [len][uid]
			// exclusive: 0 or 1
			// max: max members

			// [len][uid][0][max]
			byte[] buffer = new byte[2 + uidPack.Length];
			Buffer.BlockCopy(uidPack, 0, buffer, 0, uidPack.Length);

			// Only the first BitConverter byte is copied, which on little-endian hosts is the low
			// byte, so the flag byte is 0 or 1.
			int pExclusive = (exclusive) ? 1 : 0;
			byte[] pPayload2 = BitConverter.GetBytes(pExclusive);
			Buffer.BlockCopy(pPayload2, 0, buffer, uidPack.Length, 1);

			byte[] pMaxMembers = BitConverter.GetBytes(maxMembers);
			Buffer.BlockCopy(pMaxMembers, 0, buffer, uidPack.Length + 1, 1); // just 1 byte!!!

			return buffer;
		}
		#endregion

		/// <summary>
		/// Layout is one count byte, then for each element a 2-byte big-endian length followed by
		/// its bytes. Example: elements of 3 and 5 bytes give 1 + 2*2 + 8 = 13 bytes. The count
		/// field holds one byte, so its range is 0 to 255.
		/// </summary>
		public static byte[] PackArray(List<byte []> list)
		{
			int totalLength = 0;
			foreach(byte[] buffer in list) {
				totalLength += buffer.Length;
			}

			byte[] payload1 = BitConverter.GetBytes(list.Count); // [count]
			int count = list.Count;

			byte[] payload = new byte[1 + (count * 2) + totalLength];

			Buffer.BlockCopy(payload1, 0, payload, 0, 1);

			int index = 1;
			foreach (byte[] playerBuffer in list) {
				byte[] len = BitConverter.GetBytes(IPAddress.HostToNetworkOrder((short)playerBuffer.Length));
				Buffer.BlockCopy(len, 0, payload, index, 2); index += 2;
				Buffer.BlockCopy(playerBuffer, 0, payload, index, playerBuffer.Length); index += playerBuffer.Length;
			}

			return payload;
		}

		/// <summary>
		/// Reverses PackArray. The single count byte is widened through a zero-filled 4-byte array,
		/// then each element is read using its 2-byte big-endian length. A buffer shorter than its
		/// lengths claim makes Buffer.BlockCopy throw ArgumentException.
		/// </summary>
		public static List<byte []> ParseArray(byte[] buf)
		{
			byte[] pLen = new byte[4];
			Buffer.BlockCopy(buf, 0, pLen, 0, 1);
			int count = (int)BitConverter.ToUInt32(pLen, 0);

			List<byte[]> list = new List<byte[]>();
			int i = 1;
			for (int n = 0; n < count; n ++) {
				byte[] pLenArray = new byte[2];

				Buffer.BlockCopy(buf, i, pLenArray, 0, 2);
				Array.Reverse(pLenArray);
				int playerBufferLen = (int)BitConverter.ToUInt16(pLenArray, 0);
				i += 2;
				byte[] playerBuffer = new byte[playerBufferLen];

				Buffer.BlockCopy(buf, i, playerBuffer, 0, playerBufferLen);
				i += playerBufferLen;

				list.Add(playerBuffer);
			}

			return list;
		}

		/// <summary>
		/// A status above 1 marks an error response whose raw bytes become Message. A response
		/// (first byte 1) reads as [1][command, 2 bytes BE][success byte][length, 2 bytes
		/// BE][message]. For example, {1,0x01,0x2C,1,0x00,0x02,'o','k'} gives Command 300, Success
		/// true and a 2-byte Message. Any other first byte marks a push: [byte][command 2][length
		/// 2][message][packed room id].
		/// </summary>
		public static ParsedPush ParseServerPush(uint status, byte[] buf)
		{
			ParsedPush ret = new ParsedPush {
				Online = true,
				Disconnected = false
			};

			if (status > 1) {
				ret.Error = true;
				ret.Response = true;
				ret.Status = status;
				ret.Message = buf;
			}

			byte[] heartbeatPacket = new byte[5];
			heartbeatPacket[0] = 0xde;
			heartbeatPacket[1] = 0xad;
			heartbeatPacket[2] = 0xbe;
			heartbeatPacket[3] = 0xef;
			heartbeatPacket[4] = 0x01;

			byte[] heartbeatoff = new byte[5];
			heartbeatoff[0] = 0xde;
			heartbeatoff[1] = 0xad;
			heartbeatoff[2] = 0xbe;
			heartbeatoff[3] = 0xef;
			heartbeatoff[4] = 0x00;

			byte[] disconnectedPacket = new byte[5];
			disconnectedPacket[0] = 0xde;
			disconnectedPacket[1] = 0xad;
			disconnectedPacket[2] = 0xbe;
			disconnectedPacket[3] = 0xef;
			disconnectedPacket[4] = 0xff;

			// Only an exact five-byte match counts; a longer buffer that starts with the same
			// bytes is parsed normally.
			if (buf.SequenceEqual(heartbeatPacket)) {
				ret.Heartbeat = true;
				return ret;
			}

			if (buf.SequenceEqual(heartbeatoff)) {
				ret.Heartbeat = true;
				ret.Online = false;
				return ret;
			}

			// Unlike the two markers above, this one doesn't return, so the parsing below still
			// runs over the same bytes.
			if (buf.SequenceEqual(disconnectedPacket)) {
				ret.Heartbeat = true;
				ret.Disconnected = true;
			}

			// An error whose body starts with 1 falls through, so Message and the other response
			// fields are overwritten by the parsed values.
			if (ret.Error && (buf.Length == 0 || buf[0] != 1)) return ret;

			// A short or malformed buffer throws inside this block; the exception is swallowed and
			// the fields already set are returned.
			try {
				int sr = buf[0];
				if (sr == 1) { //res
					ret.Response = true;

					// command
					byte[] pCommand = new byte[2];
					Buffer.BlockCopy(buf, 1, pCommand, 0, 2);
					Array.Reverse(pCommand);
					ret.Command = (uint)BitConverter.ToUInt16(pCommand, 0);

					// success
					int pSuccess = buf[3];
					if (pSuccess == 1) ret.Success = true;
					else ret.Success = false;

					// message
					byte[] pLen = new byte[2];
					Buffer.BlockCopy(buf, 4, pLen, 0, 2);
					Array.Reverse(pLen);
					int payloadLen = (int)BitConverter.ToUInt16(pLen, 0);

					byte[] message = new byte[payloadLen];
					Buffer.BlockCopy(buf, 6, message, 0, payloadLen);
					ret.Message = message;

				} else { //psh
					ret.Response = false;

					// command
					byte[] command = new byte[2];
					Buffer.BlockCopy(buf, 1, command, 0, 2);
					Array.Reverse(command);
					ret.Command = BitConverter.ToUInt16(command, 0);

					// message
					byte[] messageLen = new byte[2];
					Buffer.BlockCopy(buf, 3, messageLen, 0, 2);
					Array.Reverse(messageLen);
					int payloadLen = (int)BitConverter.ToUInt16(messageLen, 0);

					byte[] message = new byte[payloadLen];
					Buffer.BlockCopy(buf, 5, message, 0, payloadLen);

					// A push whose body is exactly the disconnect marker also sets Disconnected.
					if (message.SequenceEqual(disconnectedPacket)) {
						ret.Disconnected = true;
					}

					ret.Message = message;

					// cid
					byte[] callerId = new byte[buf.Length - (payloadLen + 5)];
					Buffer.BlockCopy(buf, payloadLen + 5, callerId, 0, buf.Length - (payloadLen + 5));
					ret.RoomId = ParseId(callerId).Id;
				}
			} catch (Exception) { }

			return ret;
		}

		/// <summary>
		/// Same layout as PackId followed by the payload: [length byte][UTF-8 id][payload]. The
		/// length byte holds only the first BitConverter byte, so the id must encode to at most 255
		/// bytes.
		/// </summary>
		public static byte[] AddId(string id, byte[] payload)
		{
			byte[] pUid = Encoding.UTF8.GetBytes(id);
			byte[] payloadPack = new byte[1 + pUid.Length + payload.Length];
			byte[] pUidLen = BitConverter.GetBytes(pUid.Length);
			Buffer.BlockCopy(pUidLen, 0, payloadPack, 0, 1);
			Buffer.BlockCopy(pUid, 0, payloadPack, 1, pUid.Length);
			Buffer.BlockCopy(payload, 0, payloadPack, 1 + pUid.Length, payload.Length);
			return payloadPack;
		}

		/// <summary>
		/// Example: "ab" becomes [2,'a','b']. The id must encode to at most 255 UTF-8 bytes for the
		/// length byte to match.
		/// </summary>
		public static byte[] PackId(string id)
		{
			byte[] pUid = Encoding.UTF8.GetBytes(id);
			byte[] uid = new byte[1 + pUid.Length];
			byte[] uidLen = BitConverter.GetBytes(pUid.Length);
			Buffer.BlockCopy(uidLen, 0, uid, 0, 1);
			Buffer.BlockCopy(pUid, 0, uid, 1, pUid.Length);
			return uid;
		}

		/// <summary>
		/// Layout is [uid length][uid][pair address length][pair address][pair port, 2 bytes][udp
		/// address length][udp address][udp port, 2 bytes]. Example: id "a", pair "h" and the udp
		/// defaults give 1+1+1+1+2+1+0+2 = 9 bytes.
		/// </summary>
		public static byte[] PackRegister(string id, string pairAddress, int pairPort, string udpLocalAddr = "", int udpLocalPort = 0)
		{
			byte[] pUid = Encoding.UTF8.GetBytes(id);
			byte[] pPairAddress = Encoding.UTF8.GetBytes(pairAddress);

			byte[] pUdpAddress = Encoding.UTF8.GetBytes(udpLocalAddr);
			byte[] payloadPack =
				new byte[1+pUid.Length+1+pPairAddress.Length+2+ 1+pUdpAddress.Length+2];

			byte[] pUidLen = BitConverter.GetBytes(pUid.Length);
			byte[] pPairAddressLen = BitConverter.GetBytes(pPairAddress.Length);
			Buffer.BlockCopy(pUidLen, 0, payloadPack, 0, 1);
			Buffer.BlockCopy(pUid, 0, payloadPack, 1, pUid.Length);
			Buffer.BlockCopy(pPairAddressLen, 0, payloadPack, 1 + pUid.Length, 1);
			Buffer.BlockCopy(pPairAddress, 0, payloadPack, 1+pUid.Length+1, pPairAddress.Length);

			// target port
			byte[] pport = BitConverter.GetBytes(IPAddress.HostToNetworkOrder((System.Int16)pairPort));
			pport.Reverse();
			// HostToNetworkOrder leaves the port bytes big-endian. Ports above 32767 keep their
			// low 16 bits through the Int16 cast.
			Buffer.BlockCopy(pport, 0, payloadPack, 1+pUid.Length+1+pPairAddress.Length, 2);

			// udp
			byte[] pUdpAddressLen = BitConverter.GetBytes(pUdpAddress.Length);
			Buffer.BlockCopy(pUdpAddressLen, 0, payloadPack, 1 + pUid.Length + 1 + pPairAddress.Length + 2, 1);
			Buffer.BlockCopy(pUdpAddress, 0, payloadPack, 1 + pUid.Length + 1 + pPairAddress.Length + 2 + 1, pUdpAddress.Length);

			// udp port
			byte[] pudpport = BitConverter.GetBytes(IPAddress.HostToNetworkOrder((System.Int16)udpLocalPort));
			pudpport.Reverse();
			Buffer.BlockCopy(pudpport, 0, payloadPack, 1 + pUid.Length + 1 + pPairAddress.Length + 2 + 1 + pUdpAddress.Length, 2);

			return payloadPack;
		}

		/// <summary>
		/// Reads [length byte][UTF-8 id] and returns the id, with every byte after it in Remain.
		/// Remain is empty when nothing follows the id.
		/// </summary>
		public static ParsedId ParseId(byte[] buf)
		{
			byte[] pUidLen = new byte[4];
			Buffer.BlockCopy(buf, 0, pUidLen, 0, 1);
			int uidLen = (int)BitConverter.ToUInt32(pUidLen, 0);
			byte[] pUid = new byte[uidLen];
			Buffer.BlockCopy(buf, 1, pUid, 0, uidLen);

			int remainLen = buf.Length-(uidLen+1);
			byte[] remain = new byte[buf.Length-(uidLen+1)];
			if (remainLen > 0) {
				Buffer.BlockCopy(buf, uidLen + 1, remain, 0, remainLen);
			}
			return new ParsedId {
				Id = Encoding.UTF8.GetString(pUid), Remain = remain
			};
		}

		/// <summary>
		/// Checks a fixed 3-byte prefix; a buffer shorter than three bytes makes the indexing
		/// throw.
		/// </summary>
		public static bool IsMassMessage(byte[] buf)
		{
			if (buf[0] == 0xab && buf[1] == 0xcd && buf[2] == 0xef) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// Checks a fixed 4-byte prefix; the buffer needs at least four bytes.
		/// </summary>
		public static bool IsFallbackPacket(byte[] buf)
		{
			if (buf[0] == 0xfe && buf[1] == 0xed && buf[2] == 0xbe && buf[3] == 0xef) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// With the matching 4-byte prefix, reads a 2-byte big-endian port at offset 4 and treats
		/// all remaining bytes as a UTF-8 address. Any other prefix returns null.
		/// </summary>
		public static UdpAgent ParseUdpSwap(byte [] buf)
		{
			UdpAgent ret = new UdpAgent();

			if (buf[0] == 0xfe && buf[1] == 0xed && buf[2] == 0xde && buf[3] == 0xad) {
				byte[] port = new byte[2];
				Buffer.BlockCopy(buf, 4, port, 0, 2);
				Array.Reverse(port);
				int p = (int)BitConverter.ToUInt16(port, 0);

				byte[] addr = new byte[buf.Length - 6];
				Buffer.BlockCopy(buf, 6, addr, 0, addr.Length);
				string a = Encoding.UTF8.GetString(addr);

				ret.Address = a;
				ret.Port = p;

				return ret;
			}
			return null;
		}

		/// <summary>
		/// The 3-byte prefix isn't checked here; IsMassMessage tests it. Byte 3 becomes Type (0 to
		/// 255) and bytes from offset 4 onward become the UTF-8 Message.
		/// </summary>
		public static ParsedMassMessage ParseMassMessage(byte[] buf)
		{
			byte[] bMassType = new byte[4];
			Buffer.BlockCopy(buf, 3, bMassType, 0, 1);

			byte[] payload = new byte[buf.Length - 4];
			Buffer.BlockCopy(buf, 4, payload, 0, buf.Length - 4);

			return new ParsedMassMessage {
				Type = (int)BitConverter.ToUInt32(bMassType, 0),
				Message = Encoding.UTF8.GetString(payload)
			};
		}
	}
}
