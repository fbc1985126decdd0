namespace BattleUI
{
	/// <summary>
	/// How an attack fares against a target's resist, from the relative gain in damage that
	/// UnitBattleParam.calcAttackAvailability gives.
	/// </summary>
	public static class Resist
	{
		public enum Type
		{
			Normal,
			Weakness,
			Tolerance,
		}

		public static Type getType(float ratio)
		{
			if (ratio > 0.0f) {
				return Type.Weakness;
			}
			if (ratio < 0.0f) {
				return Type.Tolerance;
			}
			return Type.Normal;
		}
	}
}
