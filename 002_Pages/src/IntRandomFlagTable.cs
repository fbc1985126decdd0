/// <summary>
/// A shuffled run of true/false flags (so many true out of so many) whose whole state fits in one
/// int below 2^24, so a judge keeps it exactly in its float count: bits 0-13 the flags, 14-17 the
/// next index, 18-21 the length.
/// </summary>
public struct IntRandomFlagTable
{
	private const int FLAG_BITS = 14;
	private const int FIELD_BITS = 4;
	private const int FIELD_MASK = 0xf;

	private int value_;
	private bool current_;

	public IntRandomFlagTable(int value)
	{
		this.value_ = value;
		this.current_ = false;
	}

	/// <summary>The packed state.</summary>
	public int Value { get { return this.value_; } }

	/// <summary>The flag Next moved to.</summary>
	public bool Current { get { return this.current_; } }

	private int Index { get { return (this.value_ >> FLAG_BITS) & FIELD_MASK; } }
	private int Length { get { return (this.value_ >> (FLAG_BITS + FIELD_BITS)) & FIELD_MASK; } }

	/// <summary>Moves to the next flag; false once the run is used up.</summary>
	public bool Next()
	{
		int index = this.Index;
		if (this.Length <= index) {
			return false;
		}
		this.current_ = ((this.value_ >> index) & 1) != 0;
		this.value_ = (this.value_ & ~(FIELD_MASK << FLAG_BITS)) | ((index + 1) << FLAG_BITS);
		return true;
	}

	/// <summary>
	/// A new run of count flags (at most 14), trueCount of them true at places drawn from rand.
	/// </summary>
	public static IntRandomFlagTable create(int count, int trueCount, PMath.Xorshift rand)
	{
		count = System.Math.Max(0, System.Math.Min(count, FLAG_BITS));
		trueCount = System.Math.Max(0, System.Math.Min(trueCount, count));
		int flags = 0;
		// Each true flag goes to one of the places still false.
		for (int i = 0; i < trueCount; ++i) {
			int pick = rand.range(0, count - i - 1);
			for (int bit = 0; bit < count; ++bit) {
				if ((flags & (1 << bit)) != 0) {
					continue;
				}
				if (pick-- == 0) {
					flags |= (1 << bit);
					break;
				}
			}
		}
		return new IntRandomFlagTable(flags | (count << (FLAG_BITS + FIELD_BITS)));
	}
}
