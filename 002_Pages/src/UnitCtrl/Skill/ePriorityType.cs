namespace UnitCtrl.Skill
{
	/// <summary>Effect pool sizes by user, as the effect loads request them (the battle unit's is SkillNodeEffect's default).</summary>
	public static class ePriorityType
	{
		public const int eBATTLE_UNIT = 8;
	}
}
