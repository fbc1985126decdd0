namespace PMath
{
	/// <summary>
	/// CRC32 (IEEE 802.3, reflected polynomial 0xEDB88320) of a string's UTF-8 bytes. The seed is the
	/// starting register and the result is inverted, so seed uint.MaxValue gives the common CRC32.
	/// </summary>
	public static class CRC32
	{
		static readonly uint[] table_g = makeTable();

		static uint[] makeTable()
		{
			var table = new uint[256];
			for (uint i = 0; i < 256; ++i)
			{
				uint c = i;
				for (int k = 0; k < 8; ++k)
				{
					c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
				}
				table[i] = c;
			}
			return table;
		}

		public static uint compute(string str, uint seed = uint.MaxValue)
		{
			return compute(System.Text.Encoding.UTF8.GetBytes(str), seed);
		}

		public static uint compute(byte[] bytes, uint seed = uint.MaxValue)
		{
			return compute(bytes, 0, bytes.Length, seed);
		}

		public static uint compute(byte[] bytes, int offset, int count, uint seed = uint.MaxValue)
		{
			uint crc = seed;
			for (int i = offset; i < offset + count; ++i)
			{
				crc = table_g[(crc ^ bytes[i]) & 0xff] ^ (crc >> 8);
			}
			return ~crc;
		}
	}
}
