using System;
using UnityEngine;

/// <summary>
/// The live camera of SP skills: plays the skill's cuts (liveCamera table, liveCamera1..23, as states of the camera's
/// Animator) at the owner unit, facing the look-at point; the last cut repeats until loopWaitEndRequest.
/// </summary>
public sealed class LiveCameraManager : MonoBehaviour
{
	public sealed class CameraCtrl
	{
		public Camera Camera;
		public FlareLayer Flare;
	}

	[SerializeField] Camera camera_ = null;
	[SerializeField] Animator animator_ = null;

	public CameraCtrl LiveCamtrl { get; private set; }
	public bool IsRunning { get; private set; }

	UnitBase owner_;
	Action<Camera> onCamera_;
	LiveCameraUIObject[] uiObjs_ = new LiveCameraUIObject[0];
	string[] cuts_ = new string[0];
	int cut_;
	bool isLoopWaitEnd_;

	void Awake()
	{
		LiveCamtrl = new CameraCtrl { Camera = camera_, Flare = camera_ != null ? camera_.GetComponent<FlareLayer>() : null };
		if (camera_ != null) camera_.enabled = false;
	}

	public void managerSetup(Action<Camera> onCamera)
	{
		onCamera_ = onCamera;
	}

	public void setOwner(UnitBase owner)
	{
		owner_ = owner;
	}

	public void registUIObject(LiveCameraUIObject[] objs)
	{
		uiObjs_ = objs ?? new LiveCameraUIObject[0];
	}

	public void liveCameraOn(string id, Vector3 lookAt)
	{
		cuts_ = getCuts(id);
		isLoopWaitEnd_ = false;
		IsRunning = true;

		if (owner_ != null) transform.position = owner_.transform.position;
		var dir = lookAt - transform.position;
		dir.y = 0f;
		if (dir.sqrMagnitude > 0f) transform.rotation = Quaternion.LookRotation(dir);

		if (camera_ != null)
		{
			camera_.enabled = true;
			foreach (var obj in uiObjs_) obj.attach(camera_.transform);
		}
		onCamera_?.Invoke(camera_);
		playCut(0);
	}

	public void loopWaitEndRequest()
	{
		isLoopWaitEnd_ = true;
	}

	public void liveCameraManagerEnd()
	{
		if (!IsRunning) return;
		IsRunning = false;
		foreach (var obj in uiObjs_) obj.detach();
		if (camera_ != null) camera_.enabled = false;
		BattleCameraSwitcher.Instance?.battleCameraOn();
	}

	void Update()
	{
		if (!IsRunning || animator_ == null || cuts_.Length == 0) return;
		if (animator_.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f) return;

		if (cut_ + 1 < cuts_.Length)
		{
			playCut(cut_ + 1);
		}
		else if (!isLoopWaitEnd_)
		{
			playCut(cut_);
		}
	}

	void playCut(int cut)
	{
		cut_ = cut;
		if (animator_ != null && cut < cuts_.Length) animator_.Play(cuts_[cut], 0, 0f);
	}

	static string[] getCuts(string id)
	{
		var t = Singleton<LivecameraTableAccessor>.Instance;
		var getters = new Func<string, string>[] {
			t.getLiveCamera1, t.getLiveCamera2, t.getLiveCamera3, t.getLiveCamera4, t.getLiveCamera5, t.getLiveCamera6,
			t.getLiveCamera7, t.getLiveCamera8, t.getLiveCamera9, t.getLiveCamera10, t.getLiveCamera11, t.getLiveCamera12,
			t.getLiveCamera13, t.getLiveCamera14, t.getLiveCamera15, t.getLiveCamera16, t.getLiveCamera17, t.getLiveCamera18,
			t.getLiveCamera19, t.getLiveCamera20, t.getLiveCamera21, t.getLiveCamera22, t.getLiveCamera23 };
		var cuts = new System.Collections.Generic.List<string>();
		foreach (var get in getters)
		{
			var cut = get(id);
			if (string.IsNullOrEmpty(cut)) break;
			cuts.Add(cut);
		}
		return cuts.ToArray();
	}
}
