/*
 * Declares inspector-serialisable camera settings: shake entries and follow steps, held in lists
 * on FollowupCamera together with fade-in timing.
 */
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Serializable lets Unity store these entries inside FollowupCamera's lists and edit them in the
/// inspector.
/// </summary>
[System.Serializable]
public sealed class ShakeData
{
	public float beginTime = 0;
	public float shakeTime = 0;
	public float beginRate = 1f;
	public float endRate = 0;

	public Vector3 shakePower = Vector3.zero;

	public Vector3 cycleBegin = Vector3.zero;
	public Vector3 cycleSpeed = Vector3.zero;
}

[System.Serializable]
public sealed class FollowupData
{
	public float time = 0;

	public bool isFixed = false;			// 速度無視
	public bool isAttach = false;			// アタッチするかどうか
	public Vector3 offset = Vector3.zero;	// オフセット
	public Vector3 dir = Vector3.zero;		// ベクトル方向（angles指定がなかったら）

	public Vector3 angles;

	/// <summary>
	/// Range only limits the inspector slider to 0 to 1; values assigned from code are not clamped.
	/// </summary>
	[Range(0, 1)]
	public float lookLerp = 1;				// 0に近いほど移動してから注視点 1に近いほど同時成り行き
	public string targetNode = "";			// ノードチェック
}

public sealed class FollowupCamera : MonoBehaviourEx
{
	public float				fadeinWait;					// フェードインを遅らせる
	public float				fadeinTime = 0.2f;			// フェードインタイム

	public List<ShakeData>		shakeList = new List<ShakeData>();		// シェイクリスト
	public List<FollowupData>	followList = new List<FollowupData>();	// 追加カメラモーションリスト
}
