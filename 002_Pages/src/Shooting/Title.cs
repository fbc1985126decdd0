/*
 * Calls the start callback when a short tap is reported while this object is active in the
 * hierarchy; setup must provide the callback first.
 */
using UnityEngine;
using UniRx;
using System;
using InputSystem;

namespace Shooting {
/// <summary>
/// タイトル文字
/// </summary>
public class Title: MonoBehaviourEx {

	private Action onTapStart_;

	/// <summary>
	/// 初期化
	/// </summary>
	public void setup( Action onTapStart ) {
		onTapStart_ = onTapStart;
	}


	/// <summary>
	/// 毎フレーム表示チェック
	/// </summary>
	public void update( float dt, FingerInput fInput	) {

		if (!gameObject.activeInHierarchy) { return; }

		if (fInput.IsLastTapped) {
			if (fInput.LastTappedParam.isShortTap) {
				onTapStart_();
			}
		}

	}
}
}
