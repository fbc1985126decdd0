/*
 * Sets the camera's vertical field of view so that a reference horizontal and vertical FOV fit the
 * current screen aspect. It runs in play mode and in the editor: Awake caches the camera and runs
 * calculate, and Update runs it again every frame.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public sealed class CameraAspectFovScaler : MonoBehaviourEx
{
	public enum ScreenMatchMode
	{
		MatchWidthOrHeight,
		Expand,
		Shrink
	}

	[UnityEngine.Serialization.FormerlySerializedAs("screenMatchMode_")]
	public ScreenMatchMode screenMatchMode;

	private Camera camera_ = null;

	[UnityEngine.Serialization.FormerlySerializedAs("refarenceFov_")]
	public Vector2 refarenceFov = new Vector2(45.0f, 45.0f);

	[UnityEngine.Serialization.FormerlySerializedAs("matchWidthOrHeightRate_")]
	[Range(0.0f, 1.0f)]
	public float matchWidthOrHeightRate = 1.0f;

	void Awake()
	{
		camera_ = GetComponent<Camera>();
		calculate();
	}

	void Update()
	{
		if (camera_ == null)
		{
			return;
		}

		calculate();
	}

	/*****************************************************************************/

	void calculate()
	{
		// The math uses tangents of half-angles. The screen is treated as aspect units wide by 1
		// high, and the chosen ratio becomes the tangent of half the new vertical FOV.
		Vector2 baseSize = new Vector2(((float)Screen.width / Screen.height), 1.0f);

		Vector2 currentRefarenceFov = new Vector2(Mathf.Tan(refarenceFov.x * Mathf.Deg2Rad / 2.0f), Mathf.Tan(refarenceFov.y * Mathf.Deg2Rad / 2.0f));
		float ratio = 1.0f;

		switch (screenMatchMode)
		{
		case ScreenMatchMode.MatchWidthOrHeight:
			// This blends the width fit and the height fit in log2 space, so the blend is
			// geometric. For example, a 45x45 reference has tangent 0.414; on a 1920x1080 screen
			// (aspect 1.778) the width fit is 0.233 and the height fit is 0.414. A rate of 1 keeps
			// 45 degrees, and a rate of 0 gives about 26 degrees.
			float logWidth = Mathf.Log(currentRefarenceFov.x / baseSize.x, 2);
			float logHeight = Mathf.Log(currentRefarenceFov.y / baseSize.y, 2);
			float logWeightedAverage = Mathf.Lerp(logWidth, logHeight, matchWidthOrHeightRate);
			ratio = Mathf.Pow(2, logWeightedAverage);
			break;
		case ScreenMatchMode.Expand:
			ratio = Mathf.Min(currentRefarenceFov.x / baseSize.x, currentRefarenceFov.y / baseSize.y);
			break;
		case ScreenMatchMode.Shrink:
			ratio = Mathf.Max(currentRefarenceFov.x / baseSize.x, currentRefarenceFov.y / baseSize.y);
			break;
		}
		camera_.fieldOfView = Mathf.Atan(ratio) * Mathf.Rad2Deg * 2;
	}
}
