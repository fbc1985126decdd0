/*
 * Builds and reads relay packets. Create wraps any payload in the header and seq, and CreateBatch
 * packs several commands into one payload, optionally sealing it with Crypto before wrapping.
 * Parse and ParseBatch reverse these steps. All multi-byte fields go through ReadUInt and
 * WriteUInt, so a header read on its own can give its payload length through
 * GetPayloadSizeFromHeader.
 */
using System;
using System.Collections.Generic;

namespace Care.Library
{
	/// <summary>
	/// Framing of the relay server: an 8-byte header [version][flags][u16 status][u32 payload size], a 4-byte seq,
	/// then the payload, all big-endian. A batch is one packet whose payload holds [i16 command][i32 seq][u32 len][bytes] entries.
	/// </summary>
	public class Packet
	{
		public const int HEADER_SIZE = 8;
		public const int SEQ_SIZE = 4;
		public const byte VERSION = 1;

		public const byte FLAG_REPLY = 0x01;
		public const byte FLAG_PING = 0x02;
		public const byte FLAG_FALLBACK = 0x04;

		public class BatchCommand
		{
			public short Command { get; set; }
			public int Seq { get; set; }
			public byte[] Payload { get; set; }

			public BatchCommand(short command, int seq, byte[] payload)
			{
				Command = command;
				Seq = seq;
				Payload = payload;
			}
		}

		public static int GetPayloadSizeFromHeader(byte[] header)
		{
			return (int)ReadUInt(header, 4, 4);
		}

		public static byte[] CreateBatch(List<BatchCommand> commands, Crypto crypto)
		{
			int size = 0;
			foreach (BatchCommand cmd in commands) {
				// Each entry costs 10 bytes (2 for the command, 4 for the seq, 4 for the length)
				// plus its payload. For example, payloads of 3 and 5 bytes give a 28-byte body.
				size += 10 + cmd.Payload.Length;
			}

			byte[] body = new byte[size];
			int index = 0;
			foreach (BatchCommand cmd in commands) {
				WriteUInt(body, index, 2, (ushort)cmd.Command);
				WriteUInt(body, index + 2, 4, (uint)cmd.Seq);
				WriteUInt(body, index + 6, 4, (uint)cmd.Payload.Length);
				Buffer.BlockCopy(cmd.Payload, 0, body, index + 10, cmd.Payload.Length);
				index += 10 + cmd.Payload.Length;
			}

			if (crypto != null) {
				// Sealing adds 24 bytes (8 of counter and 16 of tag), and the outer header then
				// records the sealed length. Batches always go out with flags, status and seq set
				// to zero.
				body = crypto.Encrypt(body);
			}
			return Create(0, 0, 0, body);
		}

		public static byte[] Create(byte flags, uint status, uint seq, byte[] payload)
		{
			byte[] packet = new byte[HEADER_SIZE + SEQ_SIZE + payload.Length];
			packet[0] = VERSION;
			packet[1] = flags;
			// Status is written into two bytes, so only its low 16 bits survive.
			WriteUInt(packet, 2, 2, status);
			WriteUInt(packet, 4, 4, (uint)payload.Length);
			WriteUInt(packet, HEADER_SIZE, SEQ_SIZE, seq);
			Buffer.BlockCopy(payload, 0, packet, HEADER_SIZE + SEQ_SIZE, payload.Length);
			return packet;
		}

		public static ParsedPacketData Parse(byte[] packet)
		{
			var parsed = new ParsedPacketData();
			// A packet shorter than the 12 bytes of header and seq, or with a different version
			// byte, is marked Invalid and its other fields keep their defaults.
			if (packet == null || packet.Length < HEADER_SIZE + SEQ_SIZE || packet[0] != VERSION) {
				parsed.Invalid = true;
				return parsed;
			}

			parsed.Version = packet[0];
			parsed.IsReply = (packet[1] & FLAG_REPLY) != 0;
			parsed.IsPing = (packet[1] & FLAG_PING) != 0;
			parsed.IsFallbackNotification = (packet[1] & FLAG_FALLBACK) != 0;
			parsed.Status = ReadUInt(packet, 2, 2);
			parsed.PayloadSize = ReadUInt(packet, 4, 4);
			parsed.Seq = ReadUInt(packet, HEADER_SIZE, SEQ_SIZE);

			// Bytes past the declared payload are allowed; ConsumedLength reports how many bytes
			// this packet used.
			if (parsed.PayloadSize > packet.Length - HEADER_SIZE - SEQ_SIZE) {
				parsed.Invalid = true;
				return parsed;
			}

			parsed.Payload = new byte[parsed.PayloadSize];
			Buffer.BlockCopy(packet, HEADER_SIZE + SEQ_SIZE, parsed.Payload, 0, parsed.Payload.Length);
			parsed.ConsumedLength = HEADER_SIZE + SEQ_SIZE + parsed.Payload.Length;
			return parsed;
		}

		public static List<BatchCommand> ParseBatch(byte[] body)
		{
			var list = new List<BatchCommand>();
			int index = 0;
			while (index + 10 <= body.Length) {
				int len = (int)ReadUInt(body, index + 6, 4);
				// A truncated last entry ends parsing without error, and the entries read before
				// it are still returned.
				if (len > body.Length - index - 10) {
					break;
				}
				byte[] payload = new byte[len];
				Buffer.BlockCopy(body, index + 10, payload, 0, len);
				list.Add(new BatchCommand((short)ReadUInt(body, index, 2), (int)ReadUInt(body, index + 2, 4), payload));
				index += 10 + len;
			}
			return list;
		}

		static uint ReadUInt(byte[] buf, int offset, int count)
		{
			uint value = 0;
			for (int i = 0; i < count; i++) {
				// Bytes are shifted in most significant first, so bytes 01 02 read as 0x0102,
				// which is 258.
				value = (value << 8) | buf[offset + i];
			}
			return value;
		}

		static void WriteUInt(byte[] buf, int offset, int count, uint value)
		{
			for (int i = count - 1; i >= 0; i--) {
				buf[offset + i] = (byte)value;
				value >>= 8;
			}
		}
	}
}
