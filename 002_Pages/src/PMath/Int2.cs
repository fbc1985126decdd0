namespace PMath
{
	/// <summary> A pair of ints, a cell index on a grid. </summary>
	public struct Int2
	{
		public int x;
		public int y;

		public Int2(int x, int y)
		{
			this.x = x;
			this.y = y;
		}

		public static Int2 operator -(Int2 a, Int2 b)
		{
			return new Int2(a.x - b.x, a.y - b.y);
		}

		public int normSq()
		{
			return x * x + y * y;
		}

		public override string ToString()
		{
			return "(" + x + ", " + y + ")";
		}
	}
}
