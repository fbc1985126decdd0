/*
 * Sends relay packets at once with no response and without setting CallerId, over UDP when the
 * client reports UDP available and over RPC otherwise. The packet layout matches
 * Command.RelayPacket under the same number 200. With no client set, calls return silently.
 */
using System;

using Care.Library;

namespace Care.Protocol {
    public class FastCommand {

        private static Client _client;

        public static void SetClient(Client client) {
            _client = client;
        }

        public static void RelayPacket(string uid, string roomKey, uint type, string targetUid, byte[] data) {
            if (_client == null) {
                return;
            }
            RelayPacket packet = new RelayPacket(null);
            packet.Uid = uid;
            packet.RoomKey = roomKey;
            packet.Type = type;
            packet.TargetUid = targetUid;
            packet.Data = data;

            if (_client.IsUdpAvailable()) {
                _client.UdpSend(200, packet.Pack());
            } else {
                _client.RpcSend(200, packet.Pack());
            }
        }
    }
}
