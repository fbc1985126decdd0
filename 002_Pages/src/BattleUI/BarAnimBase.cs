/*
 * Clamps every ratio given to setRatio into 0..1 before storing it and passing it to apply, so
 * subclasses always draw a value in range. For example, 1.3 is drawn as 1.
 */
using UnityEngine;

namespace BattleUI
{
	/// <summary>
	/// 割合 (0..1) を表示するバーの基底. 表示の仕方は派生クラスが決める.
	/// </summary>
	public abstract class BarAnimBase : MonoBehaviourEx
	{
		float ratio_ = 1.0f;

		/// <summary>今表示している割合</summary>
		public float Ratio { get { return ratio_; } }

		public void setRatio(float ratio)
		{
			ratio_ = Mathf.Clamp01(ratio);
			apply(ratio_);
		}

		protected abstract void apply(float ratio);
	}
}
