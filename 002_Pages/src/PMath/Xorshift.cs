namespace PMath
{
	/// <summary>
	/// xorshift32 random numbers; the same seed gives the same sequence (battle sync relies on it).
	/// </summary>
	public class Xorshift
	{
		uint state_;

		public Xorshift()
			: this((uint)System.Environment.TickCount)
		{
		}

		public Xorshift(uint seed)
		{
			Seed = seed;
		}

		/// <summary>
		/// The current state; setting it restarts the sequence from there (0 would stay 0, so it
		/// is replaced by a fixed non-zero value).
		/// </summary>
		public uint Seed
		{
			get { return state_; }
			set { state_ = value == 0 ? 2463534242u : value; }
		}

		/// <summary> The next value of the sequence. </summary>
		public uint Random { get { return next(); } }

		public uint next()
		{
			uint x = state_;
			x ^= x << 13;
			x ^= x >> 17;
			x ^= x << 5;
			state_ = x;
			return x;
		}

		/// <summary> min..max, both included. </summary>
		public int range(int min, int max)
		{
			if (max <= min)
			{
				return min;
			}
			return min + (int)(next() % (uint)((long)max - min + 1));
		}

		/// <summary> min..max. </summary>
		public float range(float min, float max)
		{
			return min + (max - min) * (next() / (float)uint.MaxValue);
		}
	}
}
