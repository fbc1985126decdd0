namespace Scenario {
using System;
using UnityEngine;

/// <summary>
/// An emotion mark shown over a character: played once for the owner handle, it runs for its
/// duration (advanced by update) and then hands itself back through the finish callback.
/// </summary>
public class EmotionAttitudeControl : MonoBehaviour {
	[SerializeField]
	private float duration_ = 1.0f;

	private Action<MonoBehaviour> onFinish_;
	private Vector3 initLocalPosition_;
	private Vector3 initLocalScale_;
	private bool isInit_;
	private float time_;
	private bool isPlaying_;

	public uint Handle { get; private set; }
	public int SelNum { get; private set; }
	public PageCommon.TheaterStage Stage { get; private set; }

	public Transform Parent { get { return transform.parent; } set { transform.SetParent(value, false); } }
	public Vector3 LocalPosition { get { return transform.localPosition; } set { transform.localPosition = value; } }
	public Vector3 LocalScale { get { return transform.localScale; } set { transform.localScale = value; } }
	public Vector3 InitLocalPosition { get { init(); return initLocalPosition_; } }
	public Vector3 InitLocalScale { get { init(); return initLocalScale_; } }

	public void setup(Action<MonoBehaviour> onFinish) {
		init();
		onFinish_ = onFinish;
	}

	public void setup(PageCommon.TheaterStage stage, uint handle, int selNum) {
		Stage = stage;
		Handle = handle;
		SelNum = selNum;
	}

	public void reset() {
		time_ = 0;
		isPlaying_ = false;
	}

	public void playOneShot() {
		time_ = 0;
		isPlaying_ = true;
	}

	/// <summary>Ends the mark when it was played for handle.</summary>
	public void stop(uint handle) {
		if(isPlaying_ && Handle == handle) {
			finish();
		}
	}

	public void update(float dt) {
		if(!isPlaying_) {
			return;
		}
		time_ += dt;
		if(time_ >= duration_) {
			finish();
		}
	}

	private void init() {
		if(isInit_) {
			return;
		}
		isInit_ = true;
		initLocalPosition_ = transform.localPosition;
		initLocalScale_ = transform.localScale;
	}

	private void finish() {
		isPlaying_ = false;
		if(null != onFinish_) {
			onFinish_(this);
		}
	}
}

}
