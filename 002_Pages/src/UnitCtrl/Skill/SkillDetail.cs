namespace UnitCtrl.Skill
{
	/// <summary>
	/// One effect of a skill (a row of the skill detail table): whom it reaches and how values
	/// grow by a percentage and an addition.
	/// </summary>
	public sealed partial class SkillDetail
	{
		/// <summary>Whom an effect reaches; sent as a byte to the other players.</summary>
		[System.Flags]
		public enum TargetFlags : byte
		{
			None = 0,
			Self = 1 << 0,
			Reserve = 1 << 1,
			Supporter = 1 << 2,
			Enemy = 1 << 3,
		}

		/// <summary>A percentage as a ratio: 25 gives 0.25.</summary>
		public static float percentRatio(float pct)
		{
			return pct * 0.01f;
		}

		/// <summary>What a value gains from a ratio pct (0.1 is +10%, as buff totals and SkillValueRange hold it) and add: 200 with 0.1 and 5 gains 25.</summary>
		public static float calcPercentAdding(float value, float pct, float add)
		{
			return value * pct + add;
		}

		/// <summary>The value with its gain: 200 with 0.1 and 5 gives 225.</summary>
		public static float calcTotalPercentAdding(float value, float pct, float add = 0.0f)
		{
			return value + calcPercentAdding(value, pct, add);
		}

		/// <summary>An effect that reaches other players' units, and so is sent to them.</summary>
		public static bool isSyncRangeTarget(TargetFlags flags)
		{
			return 0 != (flags & (TargetFlags.Reserve | TargetFlags.Supporter));
		}
	}
}
