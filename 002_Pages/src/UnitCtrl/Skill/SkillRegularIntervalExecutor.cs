namespace UnitCtrl.Skill
{
	/// <summary>
	/// A time-based detail of a passive skill: runs the detail on the unit every interval seconds while
	/// the skill is on. A relapse restarts the count; the skill's end drops it.
	/// </summary>
	public sealed class SkillRegularIntervalExecutor
	{
		private SkillDetail detail_;
		private float interval_;
		private float elapsed_;
		private bool isEnableApply_ = true;

		public SkillRegularIntervalExecutor(SkillDetail detail, float interval)
		{
			detail_ = detail;
			interval_ = interval;
		}

		public void reset()
		{
			elapsed_ = 0f;
		}

		public void setEnableApply(bool isEnable)
		{
			isEnableApply_ = isEnable;
		}

		public void update(UnitBase unit)
		{
			if (!isEnableApply_ || null == detail_ || null == unit || !unit.isAlive) { return; }
			elapsed_ += Common.AppTime.DeltaTime;
			while (0f < interval_ && interval_ <= elapsed_) {
				elapsed_ -= interval_;
				detail_.executeInterval(unit);
			}
		}

		public void endDitail(UnitBase unit)
		{
			isEnableApply_ = false;
			detail_ = null;
		}
	}
}
