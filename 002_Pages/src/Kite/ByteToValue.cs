using System;

namespace Kite
{
	/// <summary>
	/// バイト列の指定位置から 8 バイトを読み、指定のエンディアンで整数・浮動小数にする
	/// </summary>
	public static class ByteToValue
	{
		public enum Endian
		{
			EndianLittle,
			EndianBig,
		}

		static byte[] read8(byte[] data, int offset, Endian endian)
		{
			var bytes = new byte[8];
			Array.Copy(data, offset, bytes, 0, 8);
			if ((endian == Endian.EndianLittle) != BitConverter.IsLittleEndian) {
				Array.Reverse(bytes);
			}
			return bytes;
		}

		public static long toLong(byte[] data, int offset, Endian endian)
		{
			return BitConverter.ToInt64(read8(data, offset, endian), 0);
		}

		public static double toDouble(byte[] data, int offset, Endian endian)
		{
			return BitConverter.ToDouble(read8(data, offset, endian), 0);
		}
	}
}
