using UnityEngine;
using UnityEngine.UI;

namespace Scenario.MiniGame.TapAction.DrivingContest
{
	/// <summary>
	/// A distance label that counts up to its target; null shows the "unevaluable" text.
	/// </summary>
	public class ScoreUI : MonoBehaviourEx
	{
		/// <summary>CurrentValue moves to TargetValue over the time given with the target.</summary>
		public class Countup
		{
			public double TargetValue;
			public double CurrentValue;
			public double Speed;

			public void update(float dt)
			{
				CurrentValue = (Speed <= 0) ? TargetValue : System.Math.Min(TargetValue, CurrentValue + Speed * dt);
			}
		}

		[SerializeField] private Text text_ = null;

		private string unevaluableMsg_;
		private bool isNull_;

		public Countup Coutup { get; private set; }

		public ScoreUI()
		{
			Coutup = new Countup();
		}

		public void setup(string unevaluableMsg)
		{
			unevaluableMsg_ = unevaluableMsg;
		}

		/// <summary>immediate shows the value at once; otherwise it counts up from the current value.</summary>
		public void setValue(double? value, bool immediate)
		{
			setTargetValue(value);
			if (immediate) { Coutup.CurrentValue = Coutup.TargetValue; refresh(); }
		}

		public void setTargetValue(double? value, float time = 0f)
		{
			isNull_ = !value.HasValue;
			Coutup.TargetValue = value ?? 0;
			if (Coutup.TargetValue < Coutup.CurrentValue) { Coutup.CurrentValue = 0; }
			Coutup.Speed = (0f < time) ? (Coutup.TargetValue - Coutup.CurrentValue) / time : 0;
			refresh();
		}

		private void Update()
		{
			Coutup.update(Time.deltaTime);
			refresh();
		}

		private void refresh()
		{
			if (null == text_) { return; }
			text_.text = isNull_ ? unevaluableMsg_ : Coutup.CurrentValue.ToString("0.0");
		}
	}
}
