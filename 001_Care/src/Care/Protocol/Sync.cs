/*
 * Turns the client's raw events into typed events. For OnSync and OnPush payloads,
 * Processor.GetType reads a type code, and codes 4000 to 4004 select a message class from
 * Processor.Unpack. That message is raised on the matching event, and payloads with other codes
 * are dropped. Join and leave room notifications are wrapped in PushData. The seq argument is
 * never passed, so handlers always receive 0.
 */
namespace Care.Protocol
{
	public class Sync
	{
		public delegate void PacketDataHandler(PacketData PacketData, int seq = 0);
		public delegate void JoinRoomSyncHandler(JoinRoomSync JoinRoomSync, int seq = 0);
		public delegate void LeaveRoomSyncHandler(LeaveRoomSync LeaveRoomSync, int seq = 0);
		public delegate void ChatSyncHandler(ChatSync ChatSync, int seq = 0);

		public delegate void SymbolchatSyncHandler(SymbolchatSync SymbolchatSync, int seq = 0);
		public delegate void JoinRoomHandler(PushData joinRoomData);
		public delegate void LeaveRoomHandler(PushData leaveRoomData);
		public event PacketDataHandler OnPacketData;
		public event JoinRoomSyncHandler OnJoinRoomSync;
		public event LeaveRoomSyncHandler OnLeaveRoomSync;
		public event ChatSyncHandler OnChatSync;
		public event SymbolchatSyncHandler OnSymbolchatSync;
		public event JoinRoomHandler OnJoinRoom;
		public event LeaveRoomHandler OnLeaveRoom;

		public Sync(Client client)
		{
			
			// The command and roomId arguments are not used. Dispatch goes only by the type code
			// inside the payload.
			client.OnSync += delegate(uint command, string roomId, byte[] payload) {
				switch (Processor.GetType(payload)){
					case 4000:
						if (OnPacketData != null) {
							// Unpacking happens only when a handler is subscribed. The cast
							// expects Unpack to return the class matching the code, and any other
							// class throws InvalidCastException.
							var packetData = (PacketData)Processor.Unpack(payload);
							OnPacketData(packetData);
						}
						break;
					case 4001:
						if (OnJoinRoomSync != null) {
							var joinRoomSync = (JoinRoomSync)Processor.Unpack(payload);
							OnJoinRoomSync(joinRoomSync);
						}
						break;
					case 4002:
						if (OnLeaveRoomSync != null) {
							var leaveRoomSync = (LeaveRoomSync)Processor.Unpack(payload);
							OnLeaveRoomSync(leaveRoomSync);
						}
						break;
					case 4003:
						if (OnChatSync != null) {
							var chatSync = (ChatSync)Processor.Unpack(payload);
							OnChatSync(chatSync);
						}
						break;
					case 4004:
						if (OnSymbolchatSync != null) {
							var symbolchatSync = (SymbolchatSync)Processor.Unpack(payload);
							OnSymbolchatSync(symbolchatSync);
						}
						break;
				}
			};
			
			
			// The member id from the client becomes PushData.Uid.
			client.OnJoinedRoom += delegate(string roomId, string memberId) {
				var data = new PushData();
				data.RoomId = roomId;
				data.Uid = memberId;
				if (OnJoinRoom != null) {
					OnJoinRoom(data);
				}
			};
			
			
			client.OnLeftRoom += delegate(string roomId, string memberId) {
				var data = new PushData();
				data.RoomId = roomId;
				data.Uid = memberId;
				if (OnLeaveRoom != null) {
					OnLeaveRoom(data);
				}
			};
			
			
			// Pushes use the same type-code table as sync messages, so any new code has to be
			// added in both handlers to reach subscribers from both paths.
			client.OnPush += delegate(uint command, string roomId, byte[] payload) {
				switch (Processor.GetType(payload)){
					case 4000:
						if (OnPacketData != null) {
							var packetData = (PacketData)Processor.Unpack(payload);
							OnPacketData(packetData);
						}
						break;
					case 4001:
						if (OnJoinRoomSync != null) {
							var joinRoomSync = (JoinRoomSync)Processor.Unpack(payload);
							OnJoinRoomSync(joinRoomSync);
						}
						break;
					case 4002:
						if (OnLeaveRoomSync != null) {
							var leaveRoomSync = (LeaveRoomSync)Processor.Unpack(payload);
							OnLeaveRoomSync(leaveRoomSync);
						}
						break;
					case 4003:
						if (OnChatSync != null) {
							var chatSync = (ChatSync)Processor.Unpack(payload);
							OnChatSync(chatSync);
						}
						break;
					case 4004:
						if (OnSymbolchatSync != null) {
							var symbolchatSync = (SymbolchatSync)Processor.Unpack(payload);
							OnSymbolchatSync(symbolchatSync);
						}
						break;
				}
			};
			
		}
	}
}
