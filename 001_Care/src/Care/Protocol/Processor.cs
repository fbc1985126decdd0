/*
 * Dispatches a received byte array to the message class that parses it. The dispatch key is the
 * type code in the first two bytes. The codes fall into three ranges, 2000s, 3000s and 4000s, and
 * each must match the _Type value the matching class writes in Pack for a round trip to land on
 * the same class.
 */
using System;

namespace Care.Protocol
{
	public class Processor
	{
		/// <summary>
		/// Each value must equal the _Type of the class its case constructs, for example 4002 for
		/// LeaveRoomSync and 2000 for RelayPacket.
		/// </summary>
		public const int PACKET_DATA_RES = 3000;
		public const int CREATE_ROOM_RES = 3001;
		public const int JOIN_ROOM_RES = 3002;
		public const int LEAVE_ROOM_RES = 3003;
		public const int SEND_CHAT_RES = 3004;
		public const int KICK_USER_RES = 3005;
		public const int SEND_SYMBOLCHAT_RES = 3006;
		public const int ROOM_PING_RES = 3007;
		public const int RELAY_PACKET = 2000;
		public const int CREATE_ROOM = 2001;
		public const int JOIN_ROOM = 2002;
		public const int LEAVE_ROOM = 2003;
		public const int SEND_CHAT = 2004;
		public const int KICK_USER = 2005;
		public const int SEND_SYMBOLCHAT = 2006;
		public const int ROOM_PING = 2007;
		public const int PACKET_DATA = 4000;
		public const int JOIN_ROOM_SYNC = 4001;
		public const int LEAVE_ROOM_SYNC = 4002;
		public const int CHAT_SYNC = 4003;
		public const int SYMBOLCHAT_SYNC = 4004;

		/// <summary>
		/// A single static buffer used by every GetType call.
		/// </summary>
		private static byte[] _2bytes = new byte[2];
		/// <summary>
		/// Reads the first two payload bytes and reverses them from wire order to BitConverter's
		/// order, so 0x0F 0xA2 gives 4002. This one-argument static overload leaves the instance
		/// GetType() used elsewhere untouched. A payload shorter than 2 bytes makes the copy throw.
		/// </summary>
		public static ushort GetType(byte[] payload)
		{
			_2bytes[0]=0;
			_2bytes[1]=0;
			Buffer.BlockCopy(payload,0,_2bytes,0,2);
			Array.Reverse(_2bytes);
			return BitConverter.ToUInt16(_2bytes,0);

		}
		public Processor ()
		{
		}
		/// <summary>
		/// Each case passes the whole payload, type code included, because the constructors skip
		/// the first two bytes themselves. An unknown code returns null, and callers must test or
		/// cast the object result.
		/// </summary>
		public static object Unpack(byte[] payload)
		{
			int type=GetType(payload);
			switch(type)
			{ 

				case PACKET_DATA_RES:
				return new PacketDataRes(payload);
				case CREATE_ROOM_RES:
				return new CreateRoomRes(payload);
				case JOIN_ROOM_RES:
				return new JoinRoomRes(payload);
				case LEAVE_ROOM_RES:
				return new LeaveRoomRes(payload);
				case SEND_CHAT_RES:
				return new SendChatRes(payload);
				case KICK_USER_RES:
				return new KickUserRes(payload);
				case SEND_SYMBOLCHAT_RES:
				return new SendSymbolchatRes(payload);
				case ROOM_PING_RES:
				return new RoomPingRes(payload);
				case RELAY_PACKET:
				return new RelayPacket(payload);
				case CREATE_ROOM:
				return new CreateRoom(payload);
				case JOIN_ROOM:
				return new JoinRoom(payload);
				case LEAVE_ROOM:
				return new LeaveRoom(payload);
				case SEND_CHAT:
				return new SendChat(payload);
				case KICK_USER:
				return new KickUser(payload);
				case SEND_SYMBOLCHAT:
				return new SendSymbolchat(payload);
				case ROOM_PING:
				return new RoomPing(payload);
				case PACKET_DATA:
				return new PacketData(payload);
				case JOIN_ROOM_SYNC:
				return new JoinRoomSync(payload);
				case LEAVE_ROOM_SYNC:
				return new LeaveRoomSync(payload);
				case CHAT_SYNC:
				return new ChatSync(payload);
				case SYMBOLCHAT_SYNC:
				return new SymbolchatSync(payload);

				default:
				return null;
			}
		}
	}
}
