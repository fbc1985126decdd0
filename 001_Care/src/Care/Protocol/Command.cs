/*
 * Static entry points for request-response commands. Each method checks that SetClient has
 * supplied a client, fills a packet with its arguments and gets a typed Response from the shared
 * CommandResponse. Packing and sending go into a callback handed to SetSend, so nothing is sent by
 * the method itself. When the callback runs, the packet takes the response's CallerId at that
 * moment and goes to the client's RpcSend under the command's number.
 */
using System;

using Care.Library;

#pragma warning disable 1591

namespace Care.Protocol {
    public class Command {

        /// <summary>
        /// Shared by every command and replaced together by SetClient.
        /// </summary>
        private static Client _client;
        private static CommandResponse _response;

        /// <summary>
        /// Passing null clears both fields, after which every command throws until a client is set
        /// again.
        /// </summary>
        public static void SetClient(Client client) {
            _client = client;
            if (_client == null) {
                _response = null;
                return;
            }
            _response = new CommandResponse(_client);
        }

        /// <summary>
        /// Sent under number 200, the same number FastCommand uses for relays.
        /// </summary>
        public static Response<PacketDataRes> RelayPacket(string uid, string roomKey, uint type, string targetUid, byte[] data) {
            if (_client == null || _response == null) {
                throw new Exception("Command.RelayPacket(string uid,string roomKey,uint type,string targetUid,byte[] data) must have instance of client by calling Command.SetClient()");
            }
            RelayPacket packet = new RelayPacket(null);
            packet.Uid = uid;
            packet.RoomKey = roomKey;
            packet.Type = type;
            packet.TargetUid = targetUid;
            packet.Data = data;

            // The lambda captures both res and packet, so the values they hold when the callback
            // runs are what get sent.
            Response<PacketDataRes> res = _response.GetRelayPacketResponse();
            res.SetSend(()=> {
                // CallerId comes from the response, so it is read when the callback runs, not when
                // RelayPacket is called.
                packet.CallerId = res.CallerId;
                byte[] payload = packet.Pack();
                _client.RpcSend(200, payload);
            });
            return res;
        }

        /// <summary>
        /// Sent under number 300. maxMembers is a byte here, so its range is 0 to 255.
        /// </summary>
        public static Response<CreateRoomRes> CreateRoom(string uid, string roomId, byte maxMembers) {
            if (_client == null || _response == null) {
                throw new Exception("Command.CreateRoom(string uid,string roomId,byte maxMembers) must have instance of client by calling Command.SetClient()");
            }
            CreateRoom packet = new CreateRoom(null);
            packet.Uid = uid;
            packet.RoomId = roomId;
            packet.MaxMembers = maxMembers;

            Response<CreateRoomRes> res = _response.GetCreateRoomResponse();
            res.SetSend(() => {
                packet.CallerId = res.CallerId;
                byte[] payload = packet.Pack();
                _client.RpcSend(300, payload);
            });
            return res;
        }

        /// <summary>
        /// Sent under number 301; the slot number travels as a single byte.
        /// </summary>
        public static Response<JoinRoomRes> JoinRoom(string uid, byte slotNumber, string roomId) {
            if (_client == null || _response == null) {
                throw new Exception("Command.JoinRoom(string uid,byte slotNumber,string roomId) must have instance of client by calling Command.SetClient()");
            }
            JoinRoom packet = new JoinRoom(null);
            packet.Uid = uid;
            packet.SlotNumber = slotNumber;
            packet.RoomId = roomId;

            Response<JoinRoomRes> res = _response.GetJoinRoomResponse();
            res.SetSend(() => {
                packet.CallerId = res.CallerId;
                byte[] payload = packet.Pack();
                _client.RpcSend(301, payload);
            });
            return res;
        }

        /// <summary>
        /// Sent under number 302 and takes the same arguments as JoinRoom.
        /// </summary>
        public static Response<LeaveRoomRes> LeaveRoom(string uid, byte slotNumber, string roomId) {
            if (_client == null || _response == null) {
                throw new Exception("Command.LeaveRoom(string uid,byte slotNumber,string roomId) must have instance of client by calling Command.SetClient()");
            }
            LeaveRoom packet = new LeaveRoom(null);
            packet.Uid = uid;
            packet.SlotNumber = slotNumber;
            packet.RoomId = roomId;

            Response<LeaveRoomRes> res = _response.GetLeaveRoomResponse();
            res.SetSend(() => {
                packet.CallerId = res.CallerId;
                byte[] payload = packet.Pack();
                _client.RpcSend(302, payload);
            });
            return res;
        }

        /// <summary>
        /// Sent under number 400 with the chat text in the packet's Message.
        /// </summary>
        public static Response<SendChatRes> SendChat(string uid, string roomId, string message) {
            if (_client == null || _response == null) {
                throw new Exception("Command.SendChat(string uid,string roomId,string message) must have instance of client by calling Command.SetClient()");
            }
            SendChat packet = new SendChat(null);
            packet.Uid = uid;
            packet.RoomId = roomId;
            packet.Message = message;

            Response<SendChatRes> res = _response.GetSendChatResponse();
            res.SetSend(() => {
                packet.CallerId = res.CallerId;
                byte[] payload = packet.Pack();
                _client.RpcSend(400, payload);
            });
            return res;
        }

        /// <summary>
        /// Sent under number 303; targetUid names the user to remove and uid the one asking.
        /// </summary>
        public static Response<KickUserRes> KickUser(string uid, string targetUid, string roomId) {
            if (_client == null || _response == null) {
                throw new Exception("Command.KickUser(string uid,string targetUid,string roomId) must have instance of client by calling Command.SetClient()");
            }
            KickUser packet = new KickUser(null);
            packet.Uid = uid;
            packet.TargetUid = targetUid;
            packet.RoomId = roomId;

            Response<KickUserRes> res = _response.GetKickUserResponse();
            res.SetSend(() => {
                packet.CallerId = res.CallerId;
                byte[] payload = packet.Pack();
                _client.RpcSend(303, payload);
            });
            return res;
        }

        /// <summary>
        /// Sent under number 401; the message goes as a uint hash, not as text.
        /// </summary>
        public static Response<SendSymbolchatRes> SendSymbolchat(string uid, string roomId, uint messageHash) {
            if (_client == null || _response == null) {
                throw new Exception("Command.SendSymbolchat(string uid,string roomId,uint messageHash) must have instance of client by calling Command.SetClient()");
            }
            SendSymbolchat packet = new SendSymbolchat(null);
            packet.Uid = uid;
            packet.RoomId = roomId;
            packet.MessageHash = messageHash;

            Response<SendSymbolchatRes> res = _response.GetSendSymbolchatResponse();
            res.SetSend(() => {
                packet.CallerId = res.CallerId;
                byte[] payload = packet.Pack();
                _client.RpcSend(401, payload);
            });
            return res;
        }

        /// <summary>
        /// Sent under number 410 and carries only the uid and room id.
        /// </summary>
        public static Response<RoomPingRes> RoomPing(string uid, string roomId) {
            if (_client == null || _response == null) {
                throw new Exception("Command.RoomPing(string uid,string roomId) must have instance of client by calling Command.SetClient()");
            }
            RoomPing packet = new RoomPing(null);
            packet.Uid = uid;
            packet.RoomId = roomId;

            Response<RoomPingRes> res = _response.GetRoomPingResponse();
            res.SetSend(() => {
                packet.CallerId = res.CallerId;
                byte[] payload = packet.Pack();
                _client.RpcSend(410, payload);
            });
            return res;
        }
    }
}
