/*
 * Encodes and decodes the create-room reply. Its layout is the ushort type 3001 and the ushort
 * caller id, both big-endian, followed by RoomId and RoomKey, each as a ushort byte length and
 * UTF-8 bytes. CommandResponse builds one from each command 300 payload to read CallerId and hand
 * the object to the matching wait. Pack and GetByteLength produce the same layout for sending, and
 * ToString prints the properties by reflection.
 */
using System;
using System.Reflection;
using System.Text;

namespace Care.Protocol
{
	public class CreateRoomRes
	{
		/// <summary>
		/// _Type is written by Pack but not read back. The constructor skips the type bytes and
		/// does not check them against 3001.
		/// </summary>
		public ushort _Type = 3001;
		public string RoomId { get; set; }
		public string RoomKey { get; set; }
		
		public ushort CallerId;
		/// <summary>
		/// This scratch buffer holds each length prefix and is reversed in place before being read.
		/// </summary>
		private byte[] _2bytes = new byte[InternalDefine.LenBytes_Short];
		
		public CreateRoomRes (byte[] payload = null)
		{
			if (payload != null) {
				// The leading 2-byte type is dropped, so CallerId starts at offset 0 of packet.
				var packet = new byte[payload.Length - InternalDefine.LenBytes_Short];
				System.Buffer.BlockCopy(payload, InternalDefine.LenBytes_Short, packet, 0, packet.Length);
				var index = 0;

				// CallerId
				var _callerid = new byte[InternalDefine.LenBytes_Short];
				System.Buffer.BlockCopy(packet, index, _callerid, 0, InternalDefine.LenBytes_Short);
				// The reversal turns the big-endian caller id into host order on a little-endian
				// machine.
				Array.Reverse(_callerid);
				CallerId = BitConverter.ToUInt16(_callerid, 0);
				index += InternalDefine.LenBytes_Short;

				// string RoomId
				
				System.Buffer.BlockCopy(packet, index, _2bytes, 0, InternalDefine.LenBytes_Short);
				Array.Reverse(_2bytes);
				index += InternalDefine.LenBytes_Short;
				// The length prefix tells how many bytes follow. For example, 00 03 then "abc"
				// gives RoomId "abc" and moves index past all 5 bytes.
				var _lenRoomId = BitConverter.ToUInt16(_2bytes, 0);
				var _bytesRoomId = new byte[_lenRoomId];
				System.Buffer.BlockCopy(packet, index, _bytesRoomId, 0, _lenRoomId);
				index += _lenRoomId;
				RoomId = Encoding.UTF8.GetString(_bytesRoomId);
				
				// string RoomKey
				
				System.Buffer.BlockCopy(packet, index, _2bytes, 0, InternalDefine.LenBytes_Short);
				Array.Reverse(_2bytes);
				index += InternalDefine.LenBytes_Short;
				// RoomKey starts right after RoomId's bytes, so its offset depends on RoomId's
				// length.
				var _lenRoomKey = BitConverter.ToUInt16(_2bytes, 0);
				var _bytesRoomKey = new byte[_lenRoomKey];
				System.Buffer.BlockCopy(packet, index, _bytesRoomKey, 0, _lenRoomKey);
				index += _lenRoomKey;
				RoomKey = Encoding.UTF8.GetString(_bytesRoomKey);
			}
		}

		public byte[] Pack ()
		{
			var index = 0;
			// The buffer size comes from GetByteLength, which must count every field written
			// below.
			var packetDataSize = GetByteLength ();
			var packet = new byte[packetDataSize];
			
			// Type
			var _type = BitConverter.GetBytes (_Type);
			Array.Reverse (_type);
			System.Buffer.BlockCopy (_type, 0, packet, index, InternalDefine.LenBytes_Short);
			index += InternalDefine.LenBytes_Short;
			
			// CallerId
			var _callerId = BitConverter.GetBytes (CallerId);
			Array.Reverse (_callerId);
			System.Buffer.BlockCopy (_callerId, 0, packet, index, InternalDefine.LenBytes_Short);
			index += InternalDefine.LenBytes_Short;
			
			// string RoomId
			var _bytesRoomId = Encoding.UTF8.GetBytes(RoomId);
			// The prefix is the UTF-8 byte count of RoomId, not its character count.
			var _lenRoomId = BitConverter.GetBytes((ushort)_bytesRoomId.Length);
			Array.Reverse(_lenRoomId);
			System.Buffer.BlockCopy(_lenRoomId, 0, packet, index, InternalDefine.LenBytes_Short);
			index += InternalDefine.LenBytes_Short;
			System.Buffer.BlockCopy(_bytesRoomId, 0, packet, index, _bytesRoomId.Length);
			index += _bytesRoomId.Length;
			// string RoomKey
			var _bytesRoomKey = Encoding.UTF8.GetBytes(RoomKey);
			var _lenRoomKey = BitConverter.GetBytes((ushort)_bytesRoomKey.Length);
			Array.Reverse(_lenRoomKey);
			System.Buffer.BlockCopy(_lenRoomKey, 0, packet, index, InternalDefine.LenBytes_Short);
			index += InternalDefine.LenBytes_Short;
			System.Buffer.BlockCopy(_bytesRoomKey, 0, packet, index, _bytesRoomKey.Length);
			index += _bytesRoomKey.Length;
			
			return packet;
		}

		public int GetByteLength ()
		{
			// The 4 covers type and caller id. RoomId "r1" and RoomKey "k" give 4 + 4 + 3 = 11
			// bytes. Both strings must be non-null, or GetBytes throws.
			var byteLength = 4; // Type, CallerId
			
			byteLength += InternalDefine.LenBytes_Short + Encoding.UTF8.GetBytes(RoomId).Length; // RoomId
			
			byteLength += InternalDefine.LenBytes_Short + Encoding.UTF8.GetBytes(RoomKey).Length; // RoomKey
			
			return byteLength;
		}
		
		/// <summary>
		/// Prints RoomId and RoomKey through reflection. The fields _Type and CallerId are not
		/// included.
		/// </summary>
		public override string ToString ()
		{
			var props = this.GetType ().GetProperties ();
			var sb = new StringBuilder ();
			foreach (var p in props) {
				var propValue = (p.GetValue(this, null) ?? "(null)");
				sb.AppendLine (p.Name + ": " + propValue.ToString ());
			}
			return sb.ToString ();
		}
	}
}
