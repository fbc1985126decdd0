namespace UnitCtrl.Skill
{
	/// <summary>
	/// Skill buffs on the step (dodge) move, each a percentage (0.5 is +50%); FB is the step
	/// forward or back, LR to the side.
	/// </summary>
	public sealed class SkillBuffStepParams
	{
		public float stepNeedStaminaRatioPct;
		public float stepUseStaminaRatioPct;
		public float stepMoveScaleFBPct;
		public float stepMoveScaleLRPct;
		public float stepTimeFBPct;
		public float stepTimeLRPct;
		public float stepPeakTimingFBPct;
		public float stepPeakTimingLRPct;
		public float stepInvTimeFBPct;
		public float stepInvTimeLRPct;
		public float stepCancelTimingFBPct;
		public float stepCancelTimingLRPct;
		public float stepCancelScaleFBPct;
		public float stepCancelScaleLRPct;
	}
}
