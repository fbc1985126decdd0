namespace UnitCtrl.Skill
{
	/// <summary>
	/// Skill buffs on the leg division's movement settings (BattleDivisionSetting), each a
	/// percentage (0.5 is +50%).
	/// </summary>
	public sealed class SkillBuffWeightDivisionParams
	{
		public float weightDivisionAccelRatioPct;
		public float weightDivisionDecelRatioPct;
		public float weightDivisionDashStaminaSecPct;
		public float weightDivisionDashForceMaxPct;
		public float weightDivisionDashStartForceMaxPct;
		public float weightDivisionDashStartSecPct;
		public float weightDivisionStaminaRecoverSecPct;
		public float weightDivisionStaminaRecoverWaitPct;
	}
}
