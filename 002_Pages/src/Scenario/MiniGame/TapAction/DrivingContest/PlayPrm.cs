using UnityEngine;

namespace Scenario.MiniGame.TapAction.DrivingContest
{
	/// <summary>
	/// One shot: the gauges the script sets (setParam, setPowerGauge, setSpinMarker) and what the tap hit.
	/// Power ranks 0-2 come from GaugeRange, 3 is the critical spot; spin ranks from the markers.
	/// Gauge values run 0..1; spin 0.5 is straight, 0 and 1 are 90 degrees to either side.
	/// </summary>
	public class PlayPrm
	{
		public const int GAUGE_NUM = 3;

		private float baseValue_;
		private float criticalValue_;
		private int powerRank_;
		private int spinRank_;

		public float PowerGaugeSpeed { get; private set; }
		public float SpinGaugeSpeed { get; private set; }
		public Vector2 CriticalSpot { get; private set; }
		public float SpinTarget { get; private set; }
		public Vector2[] GaugeRange { get; private set; }
		public Vector2[] SpinMarker { get; private set; }
		public bool[] VisibleSpinMarker { get; private set; }
		public string ShotVoiceId { get; private set; }
		public float PowerValue { get; private set; }
		public float SpinValue { get; private set; }
		public double Score { get; private set; }
		/// <summary>Power and spin ranks together, scored by ScoreEvaluation.</summary>
		public int Evaluation { get { return powerRank_ + spinRank_; } }
		public bool IsPowerHighRank { get { return GAUGE_NUM - 1 <= powerRank_; } }

		public PlayPrm()
		{
			GaugeRange = new Vector2[GAUGE_NUM];
			SpinMarker = new Vector2[GAUGE_NUM];
			VisibleSpinMarker = new bool[GAUGE_NUM];
			SpinValue = 0.5f;
		}

		public void setup(float baseValue, float powerGaugeSpeed, float criticalValue, Vector2 criticalSpot, float spinTarget, float spinGaugeSpeed)
		{
			baseValue_ = baseValue;
			PowerGaugeSpeed = powerGaugeSpeed;
			criticalValue_ = criticalValue;
			CriticalSpot = criticalSpot;
			SpinTarget = spinTarget;
			SpinGaugeSpeed = spinGaugeSpeed;
		}

		public void setVoiceId(string id) { ShotVoiceId = id; }
		public void setGaugeRange(int type, float min, float max) { GaugeRange[type] = new Vector2(min, max); }

		public void setSpinMarker(int type, float min, float max, bool visible)
		{
			SpinMarker[type] = new Vector2(min, max);
			VisibleSpinMarker[type] = visible;
		}

		public void setPowerValue(float v) { PowerValue = v; }
		public void setSpinValue(float v) { SpinValue = v; }

		public int calcPowerGaugeRank(float v)
		{
			powerRank_ = isIn(CriticalSpot, v) ? GAUGE_NUM : rankOf(GaugeRange, v);
			return powerRank_;
		}

		public int calcSpinGaugeRank(float v)
		{
			spinRank_ = rankOf(SpinMarker, v);
			return spinRank_;
		}

		/// <summary>
		/// Distance: the base value scaled by the power (times the critical value on the critical spot),
		/// less the share the spin missed its target by.
		/// </summary>
		public void calcScore()
		{
			float power = PowerValue * (GAUGE_NUM == powerRank_ ? criticalValue_ : 1f);
			Score = System.Math.Round(baseValue_ * power * (1f - Mathf.Abs(SpinValue - SpinTarget)), 1);
		}

		public static float getSpin2WindDirDeg(float spin) { return (spin - 0.5f) * 180f; }
		public static float getSpin2WindDirRad(float spin) { return getSpin2WindDirDeg(spin) * Mathf.Deg2Rad; }

		public static double getMaxScore(PlayPrm[] prms)
		{
			double max = 0;
			foreach (var prm in prms) { max = System.Math.Max(max, prm.Score); }
			return max;
		}

		public static int getMaxEvaluation(PlayPrm[] prms)
		{
			int max = 0;
			foreach (var prm in prms) { max = Mathf.Max(max, prm.Evaluation); }
			return max;
		}

		private static bool isIn(Vector2 range, float v) { return range.x <= v && v <= range.y; }

		/// <summary>The highest type whose range holds v, 0 when none does.</summary>
		private static int rankOf(Vector2[] ranges, float v)
		{
			for (int i = ranges.Length - 1; 0 < i; --i)
			{
				if (isIn(ranges[i], v)) { return i; }
			}
			return 0;
		}
	}
}
