/*
 * Cursor over a byte buffer used both to write and to read: each call works at Offset and then
 * moves Offset past the field. Reads must therefore come in the same order and with the same types
 * as the writes. Multi-byte values go through BitConverter and are reversed on big-endian hosts,
 * so the buffer is always little-endian. Being a struct, every copy keeps its own offset.
 */
using System;

namespace RTC.Protocol
{
	/// <summary>
	/// Reads and writes the fields of a sync message in place, little-endian, from a start offset: bool, byte and char are one
	/// byte, short and ushort two, int, uint and float four, long eight, a string its UTF-8 length as a short and then its
	/// bytes. Offset moves on past each field.
	/// </summary>
	public struct Packer
	{
		private byte[] buffer_;
		private int offset_;

		/// <summary>
		/// Allocates a zeroed buffer of size bytes and starts at offset 0. No bounds are checked,
		/// so the size must cover every field, using sizeOf for strings.
		/// </summary>
		public Packer(int size) : this(new byte[size], 0)
		{
		}

		public Packer(byte[] buffer, int startOffset = 0)
		{
			buffer_ = buffer;
			offset_ = startOffset;
		}

		public byte[] Buffer { get { return buffer_; } }

		public int Offset { get { return offset_; } }

		public void reset(byte[] buffer, int startOffset)
		{
			buffer_ = buffer;
			offset_ = startOffset;
		}

		public void write(bool value) { buffer_[offset_++] = (byte)(value ? 1 : 0); }
		/// <summary>
		/// Only the low byte of the char is kept, so characters above 255 lose their high bits.
		/// </summary>
		public void write(char value) { buffer_[offset_++] = (byte)value; }
		public void write(byte value) { buffer_[offset_++] = value; }
		public void write(ushort value) { put(BitConverter.GetBytes(value)); }
		public void write(short value) { put(BitConverter.GetBytes(value)); }
		public void write(int value) { put(BitConverter.GetBytes(value)); }
		public void write(uint value) { put(BitConverter.GetBytes(value)); }
		public void write(long value) { put(BitConverter.GetBytes(value)); }
		public void write(float value) { put(BitConverter.GetBytes(value)); }

		public void write(string value)
		{
			var bytes = System.Text.Encoding.UTF8.GetBytes(value);
			// The prefix is the UTF-8 byte count, not the character count: "ab" writes 02 00 and
			// then its two bytes.
			write((short)bytes.Length);
			System.Buffer.BlockCopy(bytes, 0, buffer_, offset_, bytes.Length);
			offset_ += bytes.Length;
		}

		public static int sizeOf(string value)
		{
			// Two bytes of length prefix plus the UTF-8 byte count, which is exactly what
			// write(string) advances.
			return sizeof(short) + System.Text.Encoding.UTF8.GetByteCount(value);
		}

		public void read(out bool value) { value = buffer_[offset_++] != 0; }
		public void read(out char value) { value = (char)buffer_[offset_++]; }
		public void read(out byte value) { value = buffer_[offset_++]; }
		public void read(out ushort value) { value = BitConverter.ToUInt16(take(2), 0); }
		public void read(out short value) { value = BitConverter.ToInt16(take(2), 0); }
		public void read(out int value) { value = BitConverter.ToInt32(take(4), 0); }
		public void read(out uint value) { value = BitConverter.ToUInt32(take(4), 0); }
		public void read(out long value) { value = BitConverter.ToInt64(take(8), 0); }
		public void read(out float value) { value = BitConverter.ToSingle(take(4), 0); }

		public void read(out string value)
		{
			short length;
			read(out length);
			// Decodes exactly length bytes from the current offset, matching the prefix that
			// write(string) put in front.
			value = System.Text.Encoding.UTF8.GetString(buffer_, offset_, length);
			offset_ += length;
		}

		public int read_int()
		{
			int value;
			read(out value);
			return value;
		}

		private void put(byte[] bytes)
		{
			if (!BitConverter.IsLittleEndian)
			{
				Array.Reverse(bytes);
			}
			System.Buffer.BlockCopy(bytes, 0, buffer_, offset_, bytes.Length);
			offset_ += bytes.Length;
		}

		private byte[] take(int count)
		{
			// Copies into a fresh array, so reversing it on big-endian hosts never disturbs the
			// buffer.
			var bytes = new byte[count];
			System.Buffer.BlockCopy(buffer_, offset_, bytes, 0, count);
			offset_ += count;
			if (!BitConverter.IsLittleEndian)
			{
				Array.Reverse(bytes);
			}
			return bytes;
		}
	}
}
