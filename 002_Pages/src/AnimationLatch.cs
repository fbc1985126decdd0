/*
 * Keeps a transform's local rotation fixed by capturing it on enable and reapplying it in
 * LateUpdate, after animation and Update have run.
 */
using UnityEngine;

public sealed class AnimationLatch : MonoBehaviour
{
	private Quaternion latchRotation_;

	void OnEnable()
	{
		// 有効になったときに
		// 初期状態の回転を記憶しておく
		this.latchRotation_ = transform.localRotation;
		return;
	}

	//====================
	// Update から 描画が確定した時点(レイトアップデート)に呼びたいです
	void LateUpdate()
	{
		// アタッチされた時に記憶した回転状態を描画直前に当てて描画させます
		this.transform.localRotation = this.latchRotation_;
		return;
	}
}
