using UnityEngine;
using UnityEngine.UI;

namespace Scenario.MiniGame.TapAction.DrivingContest
{
	/// <summary>
	/// The power gauge: a fill from 0 to 1, the rank ranges and the critical area drawn along it.
	/// </summary>
	public class PowerBar : MonoBehaviourEx
	{
		[SerializeField] protected Image fill_ = null;
		[SerializeField] protected RectTransform[] gauges_ = null;
		[SerializeField] private RectTransform critical_ = null;
		[SerializeField] protected Animator anim_ = null;

		public float Value { get; protected set; }

		public virtual void setValue(float v)
		{
			Value = v;
			fill_.fillAmount = v;
		}

		public void setGauge(int idx, float min, float max)
		{
			setArea(gauges_[idx], min, max);
		}

		public void setCriticalArea(float min, float max, bool visible)
		{
			setArea(critical_, min, max);
			critical_.gameObject.SetActive(visible);
		}

		public void playDecisionEffect()
		{
			anim_.SetTrigger("decision");
		}

		/// <summary>Stretches rt over min..max of the bar's length.</summary>
		protected static void setArea(RectTransform rt, float min, float max)
		{
			rt.anchorMin = new Vector2(min, rt.anchorMin.y);
			rt.anchorMax = new Vector2(max, rt.anchorMax.y);
		}
	}
}
