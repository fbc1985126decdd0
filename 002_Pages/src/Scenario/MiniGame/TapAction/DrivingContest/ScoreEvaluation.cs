namespace Scenario.MiniGame.TapAction.DrivingContest
{
	/// <summary>
	/// Rank of an evaluation: how many of the script's thresholds (setScoreEvaluation) it reaches.
	/// Rank 0 is the fore (mis-hit); ranks 1-4 pick the shot parameters.
	/// </summary>
	public class ScoreEvaluation
	{
		public const int RANK_NUM = 4;

		private float[] threshold_ = new float[RANK_NUM];

		public void setup(int idx, float threshold) { threshold_[idx] = threshold; }

		public int getRank(float evaluation)
		{
			int rank = 0;
			foreach (var t in threshold_)
			{
				if (t <= evaluation) { ++rank; }
			}
			return rank;
		}
	}
}
