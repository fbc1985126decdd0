/*
 * Tracks requests that are waiting for a server reply, with a separate pending list and caller-id
 * counter for each of eight command ids. Each Get...Response method creates a Response, gives it
 * the next caller id for its command and appends it to that command's list, and then returns it
 * for the caller to send. When the client raises OnResponse, the handler registered in the
 * constructor parses the payload into the matching ...Res type to read its CallerId. It then walks
 * that command's list to fail older waits as timed out and complete the wait whose id matches. The
 * lists and counters are the shared state between the Get methods and that handler.
 */
using System.Collections.Generic;

namespace Care.Protocol
{
	public class CommandResponse
	{
		/// <summary>
		/// Response copies TIMEOUT into its ResponseTimeout, which it uses as a System.Timers.Timer
		/// interval in milliseconds, so a wait lasts 10 seconds by default.
		/// </summary>
		public const int TIMEOUT = 10000;
		public const int WAIT_INTERVAL = 10;

		private Client _client;
		
		/// <summary>
		/// Each list holds waits in the order the Get methods added them, which is increasing
		/// caller id until the counter wraps.
		/// </summary>
		private List<Response<PacketDataRes>> _packetDataResList = new List<Response<PacketDataRes>>();
		private List<Response<CreateRoomRes>> _createRoomResList = new List<Response<CreateRoomRes>>();
		private List<Response<JoinRoomRes>> _joinRoomResList = new List<Response<JoinRoomRes>>();
		private List<Response<LeaveRoomRes>> _leaveRoomResList = new List<Response<LeaveRoomRes>>();
		private List<Response<SendChatRes>> _sendChatResList = new List<Response<SendChatRes>>();
		private List<Response<KickUserRes>> _kickUserResList = new List<Response<KickUserRes>>();
		private List<Response<SendSymbolchatRes>> _sendSymbolchatResList = new List<Response<SendSymbolchatRes>>();
		private List<Response<RoomPingRes>> _roomPingResList = new List<Response<RoomPingRes>>();
		
		/// <summary>
		/// Each counter is incremented before it is used, so the first id handed out is 1. After
		/// the counter reaches InternalDefine._UShortMax it is reset to 0, so id 0 is never issued.
		/// </summary>
		private ushort packetDataResCallerIdCounter = 0;
		private ushort createRoomResCallerIdCounter = 0;
		private ushort joinRoomResCallerIdCounter = 0;
		private ushort leaveRoomResCallerIdCounter = 0;
		private ushort sendChatResCallerIdCounter = 0;
		private ushort kickUserResCallerIdCounter = 0;
		private ushort sendSymbolchatResCallerIdCounter = 0;
		private ushort roomPingResCallerIdCounter = 0;
		

		public CommandResponse (Client client)
		{
			_client = client;
			
			// Replies with a command id not listed below are ignored. A payload is parsed only
			// when that command has waits pending.
			_client.OnResponse += delegate(uint status, uint command, bool success, byte[] payload) {
				switch (command){
				case 200:
					if (_packetDataResList.Count > 0) {
						var lastIndex = _packetDataResList.Count - 1;
						var packetDataRes = new PacketDataRes(payload);
						// The list is walked from the end so that RemoveAt never shifts an index
						// that has not been visited yet. With waits [3,4,5] and a reply for 5,
						// index 2 is removed and completed. Index 1 (id 4) is failed as timed out.
						// Index 0 (id 3) is kept, because the timeout branch skips index 0.
						for (var i = lastIndex; i >= 0; i--) {
							var res = _packetDataResList[i];
						
							// An older wait is failed here with Timeout set and Success false, and
							// its callback runs immediately. The first entry in the list is exempt
							// from this, so it stays until a reply carries its id.
							if (i > 0 && res.CallerId < packetDataRes.CallerId) {
								_packetDataResList.RemoveAt(i);
								res.Timeout = true;
								res.Success = false;
								res.Callback();
								continue;
							}
						
							// The loop does not stop at a match. Every entry with this id, which
							// can happen after the counter wraps, is completed with the same data.
							if (res.CallerId == packetDataRes.CallerId) {
								_packetDataResList.RemoveAt(i);
								res.Status = status;
								res.Success = success;
								// The data is stored before Callback so that the callback can read
								// Data.
								res.SetData(packetDataRes);
								res.Callback();
							}
						}
					}
					break;
				// Command 300 replies complete create-room waits by the same matching rules, using
				// CreateRoomRes to read the caller id.
				case 300:
					if (_createRoomResList.Count > 0) {
						var lastIndex = _createRoomResList.Count - 1;
						var createRoomRes = new CreateRoomRes(payload);
						for (var i = lastIndex; i >= 0; i--) {
							var res = _createRoomResList[i];
						
							if (i > 0 && res.CallerId < createRoomRes.CallerId) {
								_createRoomResList.RemoveAt(i);
								res.Timeout = true;
								res.Success = false;
								res.Callback();
								continue;
							}
						
							if (res.CallerId == createRoomRes.CallerId) {
								_createRoomResList.RemoveAt(i);
								res.Status = status;
								res.Success = success;
								res.SetData(createRoomRes);
								res.Callback();
							}
						}
					}
					break;
				// Command 301 replies complete join-room waits.
				case 301:
					if (_joinRoomResList.Count > 0) {
						var lastIndex = _joinRoomResList.Count - 1;
						var joinRoomRes = new JoinRoomRes(payload);
						for (var i = lastIndex; i >= 0; i--) {
							var res = _joinRoomResList[i];
						
							if (i > 0 && res.CallerId < joinRoomRes.CallerId) {
								_joinRoomResList.RemoveAt(i);
								res.Timeout = true;
								res.Success = false;
								res.Callback();
								continue;
							}
						
							if (res.CallerId == joinRoomRes.CallerId) {
								_joinRoomResList.RemoveAt(i);
								res.Status = status;
								res.Success = success;
								res.SetData(joinRoomRes);
								res.Callback();
							}
						}
					}
					break;
				// Command 302 replies complete leave-room waits.
				case 302:
					if (_leaveRoomResList.Count > 0) {
						var lastIndex = _leaveRoomResList.Count - 1;
						var leaveRoomRes = new LeaveRoomRes(payload);
						for (var i = lastIndex; i >= 0; i--) {
							var res = _leaveRoomResList[i];
						
							if (i > 0 && res.CallerId < leaveRoomRes.CallerId) {
								_leaveRoomResList.RemoveAt(i);
								res.Timeout = true;
								res.Success = false;
								res.Callback();
								continue;
							}
						
							if (res.CallerId == leaveRoomRes.CallerId) {
								_leaveRoomResList.RemoveAt(i);
								res.Status = status;
								res.Success = success;
								res.SetData(leaveRoomRes);
								res.Callback();
							}
						}
					}
					break;
				// Command 400 replies complete send-chat waits.
				case 400:
					if (_sendChatResList.Count > 0) {
						var lastIndex = _sendChatResList.Count - 1;
						var sendChatRes = new SendChatRes(payload);
						for (var i = lastIndex; i >= 0; i--) {
							var res = _sendChatResList[i];
						
							if (i > 0 && res.CallerId < sendChatRes.CallerId) {
								_sendChatResList.RemoveAt(i);
								res.Timeout = true;
								res.Success = false;
								res.Callback();
								continue;
							}
						
							if (res.CallerId == sendChatRes.CallerId) {
								_sendChatResList.RemoveAt(i);
								res.Status = status;
								res.Success = success;
								res.SetData(sendChatRes);
								res.Callback();
							}
						}
					}
					break;
				// Command 303 replies complete kick-user waits.
				case 303:
					if (_kickUserResList.Count > 0) {
						var lastIndex = _kickUserResList.Count - 1;
						var kickUserRes = new KickUserRes(payload);
						for (var i = lastIndex; i >= 0; i--) {
							var res = _kickUserResList[i];
						
							if (i > 0 && res.CallerId < kickUserRes.CallerId) {
								_kickUserResList.RemoveAt(i);
								res.Timeout = true;
								res.Success = false;
								res.Callback();
								continue;
							}
						
							if (res.CallerId == kickUserRes.CallerId) {
								_kickUserResList.RemoveAt(i);
								res.Status = status;
								res.Success = success;
								res.SetData(kickUserRes);
								res.Callback();
							}
						}
					}
					break;
				// Command 401 replies complete symbol-chat waits.
				case 401:
					if (_sendSymbolchatResList.Count > 0) {
						var lastIndex = _sendSymbolchatResList.Count - 1;
						var sendSymbolchatRes = new SendSymbolchatRes(payload);
						for (var i = lastIndex; i >= 0; i--) {
							var res = _sendSymbolchatResList[i];
						
							if (i > 0 && res.CallerId < sendSymbolchatRes.CallerId) {
								_sendSymbolchatResList.RemoveAt(i);
								res.Timeout = true;
								res.Success = false;
								res.Callback();
								continue;
							}
						
							if (res.CallerId == sendSymbolchatRes.CallerId) {
								_sendSymbolchatResList.RemoveAt(i);
								res.Status = status;
								res.Success = success;
								res.SetData(sendSymbolchatRes);
								res.Callback();
							}
						}
					}
					break;
				// Command 410 replies complete room-ping waits.
				case 410:
					if (_roomPingResList.Count > 0) {
						var lastIndex = _roomPingResList.Count - 1;
						var roomPingRes = new RoomPingRes(payload);
						for (var i = lastIndex; i >= 0; i--) {
							var res = _roomPingResList[i];
						
							if (i > 0 && res.CallerId < roomPingRes.CallerId) {
								_roomPingResList.RemoveAt(i);
								res.Timeout = true;
								res.Success = false;
								res.Callback();
								continue;
							}
						
							if (res.CallerId == roomPingRes.CallerId) {
								_roomPingResList.RemoveAt(i);
								res.Status = status;
								res.Success = success;
								res.SetData(roomPingRes);
								res.Callback();
							}
						}
					}
					break;
				}
			};
		}
		
		
		/// <summary>
		/// The wait is registered before anything is sent, so a fast reply still finds it. The
		/// caller must put res.CallerId into the request and then call SetSend and OnFinished on
		/// the result.
		/// </summary>
		public Response<PacketDataRes> GetRelayPacketResponse()
		{
			var res = new Response<PacketDataRes>();
			packetDataResCallerIdCounter += 1;
			res.CallerId = packetDataResCallerIdCounter;
			res.CommandId = 200;
			_packetDataResList.Add(res);
			// If the counter is one below _UShortMax, this call issues _UShortMax and the next
			// call issues 1.
			if (packetDataResCallerIdCounter == InternalDefine._UShortMax) {
				packetDataResCallerIdCounter = 0;
			}
			return res;
		}
		
		/// <summary>
		/// Registers a create-room wait under command 300 with the next create-room id. The id
		/// rules are the same as for the relay packet counter.
		/// </summary>
		public Response<CreateRoomRes> GetCreateRoomResponse()
		{
			var res = new Response<CreateRoomRes>();
			createRoomResCallerIdCounter += 1;
			res.CallerId = createRoomResCallerIdCounter;
			res.CommandId = 300;
			_createRoomResList.Add(res);
			if (createRoomResCallerIdCounter == InternalDefine._UShortMax) {
				createRoomResCallerIdCounter = 0;
			}
			return res;
		}
		
		/// <summary>
		/// Registers a join-room wait under command 301.
		/// </summary>
		public Response<JoinRoomRes> GetJoinRoomResponse()
		{
			var res = new Response<JoinRoomRes>();
			joinRoomResCallerIdCounter += 1;
			res.CallerId = joinRoomResCallerIdCounter;
			res.CommandId = 301;
			_joinRoomResList.Add(res);
			if (joinRoomResCallerIdCounter == InternalDefine._UShortMax) {
				joinRoomResCallerIdCounter = 0;
			}
			return res;
		}
		
		/// <summary>
		/// Registers a leave-room wait under command 302.
		/// </summary>
		public Response<LeaveRoomRes> GetLeaveRoomResponse()
		{
			var res = new Response<LeaveRoomRes>();
			leaveRoomResCallerIdCounter += 1;
			res.CallerId = leaveRoomResCallerIdCounter;
			res.CommandId = 302;
			_leaveRoomResList.Add(res);
			if (leaveRoomResCallerIdCounter == InternalDefine._UShortMax) {
				leaveRoomResCallerIdCounter = 0;
			}
			return res;
		}
		
		/// <summary>
		/// Registers a send-chat wait under command 400.
		/// </summary>
		public Response<SendChatRes> GetSendChatResponse()
		{
			var res = new Response<SendChatRes>();
			sendChatResCallerIdCounter += 1;
			res.CallerId = sendChatResCallerIdCounter;
			res.CommandId = 400;
			_sendChatResList.Add(res);
			if (sendChatResCallerIdCounter == InternalDefine._UShortMax) {
				sendChatResCallerIdCounter = 0;
			}
			return res;
		}
		
		/// <summary>
		/// Registers a kick-user wait under command 303.
		/// </summary>
		public Response<KickUserRes> GetKickUserResponse()
		{
			var res = new Response<KickUserRes>();
			kickUserResCallerIdCounter += 1;
			res.CallerId = kickUserResCallerIdCounter;
			res.CommandId = 303;
			_kickUserResList.Add(res);
			if (kickUserResCallerIdCounter == InternalDefine._UShortMax) {
				kickUserResCallerIdCounter = 0;
			}
			return res;
		}
		
		/// <summary>
		/// Registers a symbol-chat wait under command 401.
		/// </summary>
		public Response<SendSymbolchatRes> GetSendSymbolchatResponse()
		{
			var res = new Response<SendSymbolchatRes>();
			sendSymbolchatResCallerIdCounter += 1;
			res.CallerId = sendSymbolchatResCallerIdCounter;
			res.CommandId = 401;
			_sendSymbolchatResList.Add(res);
			if (sendSymbolchatResCallerIdCounter == InternalDefine._UShortMax) {
				sendSymbolchatResCallerIdCounter = 0;
			}
			return res;
		}
		
		/// <summary>
		/// Registers a room-ping wait under command 410.
		/// </summary>
		public Response<RoomPingRes> GetRoomPingResponse()
		{
			var res = new Response<RoomPingRes>();
			roomPingResCallerIdCounter += 1;
			res.CallerId = roomPingResCallerIdCounter;
			res.CommandId = 410;
			_roomPingResList.Add(res);
			if (roomPingResCallerIdCounter == InternalDefine._UShortMax) {
				roomPingResCallerIdCounter = 0;
			}
			return res;
		}
	}
}
