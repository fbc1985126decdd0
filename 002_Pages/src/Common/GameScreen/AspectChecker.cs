/*
 * Returns true only when width divided by height is within 0.01 of Configs.BaseAspect.
 */
using UnityEngine;

namespace Common.GameScreen
{
	/// <summary>
	/// 画面の縦横比が標準（Configs の基準解像度）かを見る。
	/// </summary>
	public static class AspectChecker
	{
		private const float TOLERANCE = 0.01f;

		public static bool isStandardScreen()
		{
			return Mathf.Abs((float)Screen.width / Screen.height - Configs.BaseAspect) < TOLERANCE;
		}
	}
}
