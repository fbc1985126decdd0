/*
 * Abstract base for scenario image displays, each set up from an image id with a scale and an
 * adjust type. It provides a fade coroutine that moves the fader's Cutoff from src to des over a
 * number of seconds.
 */
using UnityEngine;
using UniRx;
using Timer;
using System.Collections;

namespace Scenario.ImageIllust
{
	/// <summary>
	/// 背景クラス
	/// </summary>
	public abstract class Base : MonoBehaviourEx
	{
		//-----------------------------------------------------------------
		// 型定義
		//-----------------------------------------------------------------
		/// <summary>
		/// 調整種別
		/// </summary>
		public enum AdjustType
		{
			Scale = 0,	//!< x,yを拡縮させる
			VSync,		//!< 縦方向を拡縮、横倍率はそのまま
			HSync,		//!< 横方向を拡縮、縦倍率はそのまま
		}

		//-----------------------------------------------------------------
		// メンバー変数の宣言
		//-----------------------------------------------------------------
		[SerializeField]
		protected Common.UniversalFader.UniversalFadeCtrl ufadeCtrl_;	//!< フェードさせるやつ

		//-----------------------------------------------------------------
		// 公開インターフェース
		//-----------------------------------------------------------------
		public abstract IObservable<Unit> setup(uint id, float scale, AdjustType adjustType);

		//-----------------------------------------------------------------
		/// <summary>
		/// 指定秒数でフェードさせる
		/// </summary>
		protected IEnumerator fade(float src, float des, float sec)
		{
			float t = 0;
			float rate = 0;
			// When sec is 0 or less, the loop is skipped and Cutoff jumps straight to des.
			while (0 < sec)
			{
				// Time advances by Statics.fixedDeltaT(2, false) each step; with sec 1 and a step
				// of 0.25, rate goes 0.25, 0.5, 0.75, then 1, which breaks the loop.
				t += Statics.fixedDeltaT(2, false);

				rate = t / sec;
				ufadeCtrl_.Cutoff = Mathf.Lerp(src, des, Mathf.Clamp01(rate));
				if (1.0f <= rate)
				{
					break;
				}
				yield return null;
			}

			ufadeCtrl_.Cutoff = des;
		}
	}
}
