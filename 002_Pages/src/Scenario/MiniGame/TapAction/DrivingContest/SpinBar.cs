using UnityEngine;

namespace Scenario.MiniGame.TapAction.DrivingContest
{
	/// <summary>
	/// The spin gauge: a cursor swinging over 0..1 (0.5 straight), the target and the rank markers.
	/// </summary>
	public class SpinBar : PowerBar
	{
		[SerializeField] private RectTransform cursor_ = null;
		[SerializeField] private RectTransform target_ = null;

		public override void setValue(float v)
		{
			Value = v;
			setArea(cursor_, v, v);
		}

		public void setTarget(float v)
		{
			setArea(target_, v, v);
		}

		public void setTargetActive(bool b)
		{
			target_.gameObject.SetActive(b);
		}

		public void setMarker(int idx, float min, float max, bool visible)
		{
			setGauge(idx, min, max);
			gauges_[idx].gameObject.SetActive(visible);
		}

		public void playMarkerEffect()
		{
			anim_.SetTrigger("marker");
		}
	}
}
