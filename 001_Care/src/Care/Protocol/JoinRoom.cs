/*
 * Encodes and decodes the join-room request. Its layout is the ushort type 2002, the ushort caller
 * id, the length-prefixed UTF-8 Uid, the one-byte SlotNumber, and the length-prefixed RoomId, all
 * big-endian. Because SlotNumber sits between the two strings, RoomId's offset depends on Uid's
 * length plus one. The constructor skips the leading type and reads the rest in that order, and
 * Pack writes it into a buffer sized by GetByteLength. ToString prints the three properties by
 * reflection.
 */
using System;
using System.Text;
using System.Reflection;

namespace Care.Protocol
{
	public class JoinRoom
	{
		/**
		 * 参加ユーザー識別ID
		 */
		public string Uid { get; set; }
		/**
		 * 再接続の場合に使用するユーザースロット番号
		 */
		public byte SlotNumber { get; set; }
		/**
		 * 参加ルームID
		 */
		public string RoomId { get; set; }

		/// <summary>
		/// The type is a public field, so it can be changed before Pack. It is not read back from a
		/// payload.
		/// </summary>
		public ushort _Type = 2002;
		
		public ushort CallerId;
		/// <summary>
		/// This scratch buffer is shared by the Uid and RoomId length prefixes.
		/// </summary>
		private byte[] _2bytes = new byte[InternalDefine.LenBytes_Short];
		
		public JoinRoom (byte[] payload = null)
		{
			if (payload != null) {
				// The first two bytes hold the type and are dropped. Fewer than two bytes makes
				// the array size negative and throws.
				var packet = new byte[payload.Length - InternalDefine.LenBytes_Short];
				System.Buffer.BlockCopy(payload, InternalDefine.LenBytes_Short, packet, 0, packet.Length);
				var index = 0;

				// CallerId
				var _callerid = new byte[InternalDefine.LenBytes_Short];
				System.Buffer.BlockCopy(packet, index, _callerid, 0, InternalDefine.LenBytes_Short);
				Array.Reverse(_callerid);
				CallerId = BitConverter.ToUInt16(_callerid, 0);
				index += InternalDefine.LenBytes_Short;

				// string Uid
				
				System.Buffer.BlockCopy(packet, index, _2bytes, 0, InternalDefine.LenBytes_Short);
				Array.Reverse(_2bytes);
				index += InternalDefine.LenBytes_Short;
				// For example, bytes 00 02 61 62 give a Uid length of 2 and Uid "ab".
				var _lenUid = BitConverter.ToUInt16(_2bytes, 0);
				var _bytesUid = new byte[_lenUid];
				System.Buffer.BlockCopy(packet, index, _bytesUid, 0, _lenUid);
				index += _lenUid;
				Uid = Encoding.UTF8.GetString(_bytesUid);
				
				// byte SlotNumber
				SlotNumber = packet[index];
				index += InternalDefine.LenBytes_Byte;
				
				// string RoomId
				
				System.Buffer.BlockCopy(packet, index, _2bytes, 0, InternalDefine.LenBytes_Short);
				Array.Reverse(_2bytes);
				index += InternalDefine.LenBytes_Short;
				// RoomId starts after the 2-byte caller id, Uid's prefix and bytes, and the slot
				// byte.
				var _lenRoomId = BitConverter.ToUInt16(_2bytes, 0);
				var _bytesRoomId = new byte[_lenRoomId];
				System.Buffer.BlockCopy(packet, index, _bytesRoomId, 0, _lenRoomId);
				index += _lenRoomId;
				RoomId = Encoding.UTF8.GetString(_bytesRoomId);
			}
		}

		public byte[] Pack ()
		{
			var index = 0;
			// Every field written below must be counted in GetByteLength, or BlockCopy runs past
			// the end of the buffer.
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
			var _lenUid = BitConverter.GetBytes((ushort)_bytesUid.Length);
			Array.Reverse(_lenUid);
			System.Buffer.BlockCopy(_lenUid, 0, packet, index, InternalDefine.LenBytes_Short);
			index += InternalDefine.LenBytes_Short;
			System.Buffer.BlockCopy(_bytesUid, 0, packet, index, _bytesUid.Length);
			index += _bytesUid.Length;
			// byte SlotNumber
			var _SlotNumberByte = BitConverter.GetBytes((short)SlotNumber);
			System.Buffer.BlockCopy(_SlotNumberByte, 0, packet, index, InternalDefine.LenBytes_Byte);
			index += InternalDefine.LenBytes_Byte;
			// string RoomId
			var _bytesRoomId = Encoding.UTF8.GetBytes(RoomId);
			var _lenRoomId = BitConverter.GetBytes((ushort)_bytesRoomId.Length);
			Array.Reverse(_lenRoomId);
			System.Buffer.BlockCopy(_lenRoomId, 0, packet, index, InternalDefine.LenBytes_Short);
			index += InternalDefine.LenBytes_Short;
			System.Buffer.BlockCopy(_bytesRoomId, 0, packet, index, _bytesRoomId.Length);
			index += _bytesRoomId.Length;
			
			return packet;
		}

		public int GetByteLength ()
		{
			// The 4 covers type and caller id. Uid "ab", slot 1 and RoomId "r1" give 4 + 4 + 1 + 4
			// = 13 bytes. A null Uid or RoomId throws in GetBytes.
			var byteLength = 4; // Type, CallerId
			
			byteLength += InternalDefine.LenBytes_Short + Encoding.UTF8.GetBytes(Uid).Length; // Uid
			
			byteLength += InternalDefine.LenBytes_Byte; // SlotNumber
			
			byteLength += InternalDefine.LenBytes_Short + Encoding.UTF8.GetBytes(RoomId).Length; // RoomId
			
			return byteLength;
		}
		
		/// <summary>
		/// Lists Uid, SlotNumber and RoomId, with "(null)" for an unset string.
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
