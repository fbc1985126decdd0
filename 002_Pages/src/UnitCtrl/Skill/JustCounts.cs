namespace UnitCtrl.Skill
{
	/// <summary>
	/// Follows a count (cleared areas, dash time, option part states) from frame to frame for the
	/// skills that trigger on it.
	/// </summary>
	public sealed class JustCounts
	{
		private float value_;
		private float prevValue_;

		public void update(int count)
		{
			update((float)count, true);
		}

		/// <param name="isDiscrete">A count that steps (areas, states) rather than a time that flows.</param>
		public void update(float value, bool isDiscrete)
		{
			prevValue_ = value_;
			value_ = isDiscrete ? (float)System.Math.Floor(value) : value;
		}

		public void onRetryReset()
		{
			value_ = 0.0f;
			prevValue_ = 0.0f;
		}

		public void onDestroy()
		{
			onRetryReset();
		}
	}
}
