namespace Scenario {
using UnityEngine;

/// <summary>
/// The icons that tell the reader how the text goes on: the next icon waits for a tap, the auto
/// icon fills its gauge until the text goes on by itself.
/// </summary>
public class ProgressIcon : MonoBehaviour {
	[SerializeField] private GameObject nextIcon_ = null;
	[SerializeField] private GameObject autoIcon_ = null;
	[SerializeField] private UnityEngine.UI.Image autoIconGauge_ = null;

	public void reset() {
		setNextIconActive(false);
		setAutoIconActive(false);
		setAutoIconProgress(0f);
	}

	public void setNextIconActive(bool active) {
		if(null != nextIcon_) {
			nextIcon_.SetActive(active);
		}
	}

	public void setAutoIconActive(bool active) {
		if(null != autoIcon_) {
			autoIcon_.SetActive(active);
		}
	}

	public void setAutoIconProgress(float rate) {
		if(null != autoIconGauge_) {
			autoIconGauge_.fillAmount = Mathf.Clamp01(rate);
		}
	}
}

}
