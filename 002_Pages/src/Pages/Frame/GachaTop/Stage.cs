/*
 * Frames the camera on the current actress and plays randomly chosen animator states named "Shot"
 * plus an index. Events in those clips call the AnimEvent methods, which either forward a motion
 * name to the host through the callback stored by begin, or pick the next shot and notify the
 * host, so begin must run before any event fires. update accumulates the time that gates shots by
 * hiddenTime, and reapplies the viewport rect to the cameras only when it changes.
 */
using System;
using Diagnostics;
using UnityEngine;
using UserData;
using Pages.Frame.GachaTop.SubPages.GachaView;

namespace Pages.Frame.GachaTop {
public class Stage : MonoBehaviourEx {

	[SerializeField]
	private Transform cameraRoot_ = null;

	/// <summary>
	/// 縦横比に依存しないように視線の高さから判断してカメラを移動させる割合
	/// 0: アイキャッチを視線に [無効]
	/// 0.85: 頭の位置を視線に
	/// 1.0: 足元を視線に
	/// </summary>
	[SerializeField]
	private float camModelHRate_ = 0.85f;
	///////////////////////

	[SerializeField]
	private Camera camera_ = null;

	[SerializeField]
	private Camera[] subCamera_ = null;

	[SerializeField]
	private Animator mainAnim_ = null;

	/// <summary>
	/// Per-shot settings indexed like the animator states: playWeight is the relative chance in the
	/// weighted pick, and a shot is skipped while timeCnt_ is below hiddenTime, so -1 makes it
	/// available from the start.
	/// </summary>
	[Serializable]
	private class AnimShotInfo {
		public float playWeight = 1.0f;
		public float hiddenTime = -1.0f;	// advanced
	}
	[SerializeField]
	private AnimShotInfo[] animShotInfos_ = null;

	private int lastAnimShot_ = -1;
	
	[SerializeField]
	private string[] avatarMotions_ = null;

	[SerializeField]
	private Transform avatarRoot_ = null;
	public Transform AvatarRoot { get { return avatarRoot_; } }
	public string[] AvatarMotions { get { return avatarMotions_; } }

	/// <summary>
	/// State hashes for "Shot0" to "Shot49", shared by all instances and filled on the first
	/// playAnimShot.
	/// </summary>
	private static int[] animNameHashShots_g;
		
	///////////////////////////////////////////////////////////////////////////
	/// property
	private System.Action<string, float> onChangeMotion_;
	private System.Action onEndAnimShot_;
	private float timeCnt_;
	private Rect viewportRect_;

	///////////////////////////////////////////////////////////////////////////
	/// method
	public void begin(System.Action<string, float> onChangeMotion, System.Action onEndAnimShot)
	{
		onChangeMotion_ = onChangeMotion;
		onEndAnimShot_ = onEndAnimShot;
		playAnimShot();
	}

	public void changeActress(uint exActId)
	{
		var height = Singleton<Ex_ActressTableAccessor>.Instance.getModelHeight(exActId);

		// Lifts the camera root to a fraction of the model height, e.g. height 1.6 and rate 0.85
		// give a local y of 1.36.
		cameraRoot_.localPosition = new Vector3(0.0f, height * camModelHRate_, 0.0f);
	}

	public void update(float dt, Rect viewportRect)
	{
		if (this == null || gameObject == null) {
			return;
		}

		timeCnt_ += dt;

		if (viewportRect_ != viewportRect) {
			setupRect(viewportRect);
		}
	}

	public void setupRect(Rect viewportRect) {
		viewportRect_ = viewportRect;

		camera_.rect = viewportRect;
		if (null != subCamera_) {
			foreach (var camera in subCamera_) {
				camera.rect = viewportRect;
			}
		}
		// cameraのAspectはレイアウトルート側で設定しているため、ここでは何もしない
	}

	private CameraShifter camShifter_ = null;
	public void setCameraShift(float rate)
	{
		// The shifter is added only on the first rate outside ±0.001; after that every call, zero
		// included, updates it.
		if (null == camShifter_) {
			if (-0.001f < rate && rate < 0.001f) {
				return;
			}

			camShifter_ = camera_.gameObject.AddComponent<CameraShifter>();
			mirrorCamera_?
				.setCamShifter(camShifter_);
		}
		camShifter_.value = camera_.fieldOfView * camera_.aspect * rate;
	}


	///////////////////////////////////////////////////////////////////////////
	/// imple
	private HomeTop.CameraCtrl.MirrorCamera mirrorCamera_;
	private void Awake()
	{
		mirrorCamera_ = GetComponentInChildren<HomeTop.CameraCtrl.MirrorCamera>();
	}

	private void changeMotion(string motionName, float crossFadeTLen)
	{
		bool isExist = false;
		// The name must appear in avatarMotions_; otherwise a warning is logged and the host is
		// not called.
		foreach (var movId in avatarMotions_) {
			if (movId != motionName) {
				continue;
			}
			isExist = true;
		}

		if (!isExist) {
			Error.warn("invalid motion name:" + motionName);
			return;
		}

		onChangeMotion_(motionName, crossFadeTLen);
	}

	public void AnimEventChangeMotion(string motionName)
	{
		changeMotion(motionName, 0.0f);
	}

	public void AnimEventChangeMotionCF(string motionName)
	{
		changeMotion(motionName, 0.2f);
	}

	public void AnimEventEndAnimShot()
	{
		playAnimShot();
		onEndAnimShot_();
	}

	private void playAnimShot()
	{
		if (null == animNameHashShots_g) {
			animNameHashShots_g = new int[50];
			for (int iPtn = 0; iPtn < animNameHashShots_g.Length; iPtn++) {
				animNameHashShots_g[iPtn] = Animator.StringToHash("Shot" + iPtn);
			}
		}

		// Sums the weights of eligible shots, skipping the one just played and any still hidden;
		// if none qualify, shot 0 is played.
		float sumWt = 0.0f;
		for (int iPtn = 0; iPtn < animShotInfos_.Length; iPtn++) {
			if (iPtn == lastAnimShot_ || timeCnt_ < animShotInfos_[iPtn].hiddenTime) {
				continue;
			}
			sumWt += animShotInfos_[iPtn].playWeight;
		}
		
		int newAnimShot = 0;
		// Walks eligible shots subtracting weights until the draw reaches zero. E.g. weights 1, 2,
		// 1 with shot 1 last played: sum 2; a draw of 1.5 leaves 0.5 after shot 0 and -0.5 after
		// shot 2, so shot 2 plays.
		float weight = UnityEngine.Random.Range(0, sumWt);
		for (int iPtn = 0; iPtn < animShotInfos_.Length; iPtn++) {
			if (iPtn == lastAnimShot_ || timeCnt_ < animShotInfos_[iPtn].hiddenTime) {
				continue;
			}
			weight -= animShotInfos_[iPtn].playWeight;
			if (weight <= 0.0f) {
				newAnimShot = iPtn;
				break;
			}
		}
		lastAnimShot_ = newAnimShot;
		mainAnim_.Play(animNameHashShots_g[lastAnimShot_]);
	}

}
}
