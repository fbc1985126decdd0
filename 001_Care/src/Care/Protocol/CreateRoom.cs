/*
 * Encodes and decodes the create-room request. Pack writes, in big-endian order, the ushort type
 * 2001 and the ushort caller id. It then writes Uid and RoomId, each as a ushort byte length
 * followed by UTF-8 bytes, and finally MaxMembers as one byte. GetByteLength sizes the buffer for
 * Pack. The constructor reads the same layout from a payload after skipping its leading 2-byte
 * type, so bytes from Pack decode back to the same fields. ToString prints the public properties
 * by reflection.
 */
using System;
using System.Reflection;
using System.Text;

namespace Care.Protocol
{
	public class CreateRoom
	{
		/// <summary>
		/// _Type and CallerId are fields, not properties, so ToString does not print them.
		/// </summary>
		public ushort _Type = 2001;
		public string Uid { get; set; }
		public string RoomId { get; set; }
		public byte MaxMembers { get; set; }
		
		public ushort CallerId;
		/// <summary>
		/// This scratch buffer is reused for both length prefixes. It is overwritten by BlockCopy
		/// and then reversed in place each time.
		/// </summary>
		private byte[] _2bytes = new byte[InternalDefine.LenBytes_Short];
		
		public CreateRoom (byte[] payload = null)
		{
			if (payload != null) {
				// The first two bytes, which hold the type, are dropped. A payload shorter than
				// two bytes gives a negative size here and throws.
				var packet = new byte[payload.Length - InternalDefine.LenBytes_Short];
				System.Buffer.BlockCopy(payload, InternalDefine.LenBytes_Short, packet, 0, packet.Length);
				var index = 0;

				// CallerId
				var _callerid = new byte[InternalDefine.LenBytes_Short];
				System.Buffer.BlockCopy(packet, index, _callerid, 0, InternalDefine.LenBytes_Short);
				// On a little-endian host, this reversal turns the big-endian wire bytes into the
				// order BitConverter reads.
				Array.Reverse(_callerid);
				CallerId = BitConverter.ToUInt16(_callerid, 0);
				index += InternalDefine.LenBytes_Short;

				// string Uid
				
				System.Buffer.BlockCopy(packet, index, _2bytes, 0, InternalDefine.LenBytes_Short);
				Array.Reverse(_2bytes);
				index += InternalDefine.LenBytes_Short;
				// The prefix counts bytes, not characters. For example, a Uid encoded as 00 02 61
				// 62 reads length 2 and then "ab".
				var _lenUid = BitConverter.ToUInt16(_2bytes, 0);
				var _bytesUid = new byte[_lenUid];
				System.Buffer.BlockCopy(packet, index, _bytesUid, 0, _lenUid);
				index += _lenUid;
				Uid = Encoding.UTF8.GetString(_bytesUid);
				
				// string RoomId
				
				System.Buffer.BlockCopy(packet, index, _2bytes, 0, InternalDefine.LenBytes_Short);
				Array.Reverse(_2bytes);
				index += InternalDefine.LenBytes_Short;
				var _lenRoomId = BitConverter.ToUInt16(_2bytes, 0);
				var _bytesRoomId = new byte[_lenRoomId];
				System.Buffer.BlockCopy(packet, index, _bytesRoomId, 0, _lenRoomId);
				index += _lenRoomId;
				RoomId = Encoding.UTF8.GetString(_bytesRoomId);
				
				// byte MaxMembers
				MaxMembers = packet[index];
				index += InternalDefine.LenBytes_Byte;
			}
		}

		public byte[] Pack ()
		{
			var index = 0;
			// The buffer must be exactly the size of what is written below, so GetByteLength and
			// Pack have to change together.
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
			
			// string Uid
			var _bytesUid = Encoding.UTF8.GetBytes(Uid);
			// A character such as é takes two UTF-8 bytes, so "é" gets the prefix 00 02.
			var _lenUid = BitConverter.GetBytes((ushort)_bytesUid.Length);
			Array.Reverse(_lenUid);
			System.Buffer.BlockCopy(_lenUid, 0, packet, index, InternalDefine.LenBytes_Short);
			index += InternalDefine.LenBytes_Short;
			System.Buffer.BlockCopy(_bytesUid, 0, packet, index, _bytesUid.Length);
			index += _bytesUid.Length;
			
			// string RoomId
			var _bytesRoomId = Encoding.UTF8.GetBytes(RoomId);
			var _lenRoomId = BitConverter.GetBytes((ushort)_bytesRoomId.Length);
			Array.Reverse(_lenRoomId);
			System.Buffer.BlockCopy(_lenRoomId, 0, packet, index, InternalDefine.LenBytes_Short);
			index += InternalDefine.LenBytes_Short;
			System.Buffer.BlockCopy(_bytesRoomId, 0, packet, index, _bytesRoomId.Length);
			index += _bytesRoomId.Length;
			// byte MaxMembers
			var _MaxMembersByte = BitConverter.GetBytes((short)MaxMembers);
			System.Buffer.BlockCopy(_MaxMembersByte, 0, packet, index, InternalDefine.LenBytes_Byte);
			index += InternalDefine.LenBytes_Byte;
			
			return packet;
		}

		public int GetByteLength ()
		{
			// The 4 covers 2 bytes of type and 2 bytes of caller id. With Uid "ab" and RoomId
			// "r1", the total is 4 + 4 + 4 + 1 = 13. A null Uid or RoomId makes
			// Encoding.UTF8.GetBytes throw here and in Pack.
			var byteLength = 4; // Type, CallerId
			
			byteLength += InternalDefine.LenBytes_Short + Encoding.UTF8.GetBytes(Uid).Length; // Uid
			
			byteLength += InternalDefine.LenBytes_Short + Encoding.UTF8.GetBytes(RoomId).Length; // RoomId
			
			byteLength += InternalDefine.LenBytes_Byte; // MaxMembers
			
			return byteLength;
		}
		
		/// <summary>
		/// Lists each public property as "Name: value", printing "(null)" for unset strings.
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
