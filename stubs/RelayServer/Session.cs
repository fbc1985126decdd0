// Stand-in for the game's room relay server: one TCP client, framed as Care.Library.Packet.
using System;
using System.IO;
using System.Net.Sockets;
using Care.Library;

namespace RelayServer
{
    public class Session
    {
        public string Uid;
        readonly TcpClient _client;
        readonly NetworkStream _stream;
        readonly Crypto _crypto;

        public Session(TcpClient client, Crypto crypto)
        {
            _client = client;
            _stream = client.GetStream();
            _crypto = crypto;
        }

        // One batch from the client, or null once the connection ends or sends a broken packet.
        public byte[] ReadBatch()
        {
            var header = new byte[Packet.HEADER_SIZE];
            if (!ReadFull(header, 0, header.Length))
            {
                return null;
            }
            var packet = new byte[Packet.HEADER_SIZE + Packet.SEQ_SIZE + Packet.GetPayloadSizeFromHeader(header)];
            Buffer.BlockCopy(header, 0, packet, 0, header.Length);
            if (!ReadFull(packet, header.Length, packet.Length - header.Length))
            {
                return null;
            }
            var parsed = Packet.Parse(packet);
            if (parsed.Invalid)
            {
                return null;
            }
            return _crypto != null ? _crypto.Decrypt(parsed.Payload) : parsed.Payload;
        }

        // [01][u16 cmd][success][u16 len][message], status in the header.
        public void Reply(short command, int status, bool success, byte[] message)
        {
            var body = new byte[6 + message.Length];
            body[0] = 1;
            body[1] = (byte)(command >> 8);
            body[2] = (byte)command;
            body[3] = (byte)(success ? 1 : 0);
            body[4] = (byte)(message.Length >> 8);
            body[5] = (byte)message.Length;
            Buffer.BlockCopy(message, 0, body, 6, message.Length);
            Write(Packet.FLAG_REPLY, status, body);
        }

        // [00][u16 cmd][u16 len][message][u8 len][roomId]
        public void Push(short command, byte[] message, string roomId)
        {
            var room = Proto.PackId(roomId);
            var body = new byte[5 + message.Length + room.Length];
            body[1] = (byte)(command >> 8);
            body[2] = (byte)command;
            body[3] = (byte)(message.Length >> 8);
            body[4] = (byte)message.Length;
            Buffer.BlockCopy(message, 0, body, 5, message.Length);
            Buffer.BlockCopy(room, 0, body, 5 + message.Length, room.Length);
            Write(0, 0, body);
        }

        public void Write(byte flags, int status, byte[] body)
        {
            var packet = Packet.Create(flags, (uint)status, 0, _crypto != null ? _crypto.Encrypt(body) : body);
            try
            {
                lock (_stream)
                {
                    _stream.Write(packet, 0, packet.Length);
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is SocketException)
            {
                Close();
            }
        }

        public void Close()
        {
            _client.Close();
        }

        bool ReadFull(byte[] buf, int offset, int count)
        {
            while (count > 0)
            {
                int n = _stream.Read(buf, offset, count);
                if (n <= 0)
                {
                    return false;
                }
                offset += n;
                count -= n;
            }
            return true;
        }
    }
}
