namespace PageCommon {
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The stage a scenario plays on: its nodes, its camera controllers (one of them active), the
/// background camera and the effect camera.
/// </summary>
public class TheaterStage : NodeManager {
	[SerializeField]
	private TheaterStageCameraCtrl[] cameraCtrlList_ = null;

	[SerializeField]
	private Camera bgCamera_ = null;

	[SerializeField]
	private Camera effectCamera_ = null;

	private int cameraIdx_;

	public TheaterStageCameraCtrl[] CameraCtrlList { get { return cameraCtrlList_; } }

	public IEnumerable<Camera> Camera {
		get { return null == cameraCtrlList_ ? null : cameraCtrlList_.Where(c => null != c && null != c.Camera).Select(c => c.Camera); }
	}

	public Camera BgCamera { get { return bgCamera_; } }

	public Camera EffectCamera { get { return effectCamera_; } }

	public TheaterStageCameraCtrl cameraCtrl() {
		return (null == cameraCtrlList_ || cameraIdx_ >= cameraCtrlList_.Length) ? null : cameraCtrlList_[cameraIdx_];
	}

	public virtual void setup(Component player) {
		Start();
		setCameraActive(0);
	}

	public void setCameraActive(bool active) {
		if(null != cameraCtrl()) {
			cameraCtrl().gameObject.SetActive(active);
		}
	}

	/// <summary>Activates the camera controller at idx and deactivates the others; false when the stage has no cameras.</summary>
	public bool setCameraActive(int idx) {
		if(null == cameraCtrlList_ || 0 == cameraCtrlList_.Length) {
			return false;
		}
		cameraIdx_ = Mathf.Clamp(idx, 0, cameraCtrlList_.Length - 1);
		for(int i = 0; i < cameraCtrlList_.Length; ++i) {
			cameraCtrlList_[i].gameObject.SetActive(i == cameraIdx_);
		}
		return true;
	}

	/// <summary>Draws the camera at idx in front of the others.</summary>
	public void setCameraDepthSort(int idx) {
		var cams = Camera?.ToList();
		if(null == cams || idx < 0 || idx >= cams.Count) {
			return;
		}
		float top = cams.Max(c => c.depth);
		cams[idx].depth = top + 1;
	}

	/// <summary>
	/// Applies the scenario_posteffect row id to the stage cameras (the vignetting of VignetteAndChromaticAberration);
	/// completes at once, or fails when the table has no such row.
	/// </summary>
	public UniRx.IObservable<UniRx.Unit> setPostEffect(uint id) {
		var tbl = Singleton<Scenario_PosteffectTableAccessor>.Instance;
		if(!tbl.containsKeyHash(id)) {
			return UniRx.Observable.Throw<UniRx.Unit>(new System.Collections.Generic.KeyNotFoundException("scenario_posteffect: " + id));
		}
		foreach(var cam in Camera ?? Enumerable.Empty<Camera>()) {
			var vaca = cam.GetComponent<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration>();
			if(null != vaca) {
				vaca.intensity = tbl.getVacaVignetting(id);
			}
		}
		return UniRx.Observable.Return(UniRx.Unit.Default);
	}

	public void setCameraFov(float fov, bool useEffectCam) {
		foreach(var cam in Camera ?? Enumerable.Empty<Camera>()) {
			cam.fieldOfView = fov;
		}
		if(useEffectCam && null != effectCamera_) {
			effectCamera_.fieldOfView = fov;
		}
	}

	public void setBgCameraFov(float fov) {
		if(null != bgCamera_) {
			bgCamera_.fieldOfView = fov;
		}
	}
}

}
