namespace PageCommon {
using System;
using UnityEngine;

/// <summary>
/// A stage camera's controller. fingerIsInArea tells whether a finger may steer the camera; the
/// scenario player points it at its layout's collider.
/// </summary>
public class TheaterStageCameraCtrl : MonoBehaviourEx {
	[SerializeField]
	private Camera camera_ = null;

	[SerializeField]
	private GameObject lookatObj_ = null;

	public Func<bool> fingerIsInArea = () => true;

	/// <summary>The object the camera looks at (none: null).</summary>
	public GameObject LookatObj { get { return lookatObj_; } }

	public Camera Camera { get { return camera_ ?? (camera_ = GetComponentInChildren<Camera>(true)); } }

	/// <summary>Puts the camera back where the stage placed it.</summary>
	public virtual void resetCamera() {
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
	}
}

}
