namespace PMath
{
	public static class Bitwise
	{
		/// <summary> Number of leading zero bits: 0 gives 32, 1 gives 31. </summary>
		public static int nlz(uint x)
		{
			int n = 0;
			if (x == 0) return 32;
			while ((x & 0x80000000u) == 0) { x <<= 1; ++n; }
			return n;
		}

		/// <summary> The highest set bit alone: 5 gives 4, 0 gives 0. </summary>
		public static uint msb(uint x)
		{
			return x == 0 ? 0u : 0x80000000u >> nlz(x);
		}

		/// <summary> Every bit of f is set in flags. </summary>
		public static bool contains(byte flags, byte f)
		{
			return (flags & f) == f;
		}
	}
}
