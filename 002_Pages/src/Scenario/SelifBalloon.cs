namespace Scenario {
using UnityEngine;

/// <summary>
/// One speech-balloon style of a message window: its tail variants, the next and auto icons, and
/// the margin kept around the text. Found by the hash of its object's name.
/// </summary>
public class SelifBalloon : MonoBehaviour {
	[SerializeField] private GameObject[] tails_ = null;
	[SerializeField] private ProgressIcon progressIcon_ = null;
	[SerializeField] private Vector2 margin_ = Vector2.zero;
	[SerializeField] private Vector2 minMargin_ = Vector2.zero;

	public uint NameHash { get { return PMath.CRC32.compute(gameObject.name, uint.MaxValue); } }

	public Vector2 Margin { get { return margin_; } }

	public Vector2 MinMargin { get { return minMargin_; } }

	/// <summary>Hides the balloon with its icons.</summary>
	public void reset() {
		gameObject.SetActive(false);
		if(null != progressIcon_) {
			progressIcon_.reset();
		}
	}

	/// <summary>Shows the balloon with the tail at index tail; an index out of range shows none.</summary>
	public void setup(int tail) {
		gameObject.SetActive(true);
		if(null == tails_) {
			return;
		}
		for(int i = 0; i < tails_.Length; ++i) {
			tails_[i].SetActive(i == tail);
		}
	}

	public void setNextIconActive(bool active) {
		if(null != progressIcon_) {
			progressIcon_.setNextIconActive(active);
		}
	}

	public void setAutoIconActive(bool active) {
		if(null != progressIcon_) {
			progressIcon_.setAutoIconActive(active);
		}
	}

	public void setAutoIconProgress(float rate) {
		if(null != progressIcon_) {
			progressIcon_.setAutoIconProgress(rate);
		}
	}
}

}
