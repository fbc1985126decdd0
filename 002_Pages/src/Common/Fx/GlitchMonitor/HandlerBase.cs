/*
 * Clamps a glitch rate to 0..1, stores it, and pushes it to the target graphic's material.
 */
using UnityEngine;

namespace Common.Fx.GlitchMonitor
{
	/// <summary>
	/// 画面グリッチの強さ（0..1）を対象グラフィックのマテリアルへ渡す。0 の間は描画しない
	/// </summary>
	public class HandlerBase : MonoBehaviourEx
	{
		static readonly int propRate_g = Shader.PropertyToID("_GlitchRate");

		[SerializeField]
		protected UnityEngine.UI.Graphic target_ = null;

		protected float Rate { get; private set; }

		protected void setRate(float rate)
		{
			Rate = Mathf.Clamp01(rate);
			// Without a target, only Rate is updated.
			if (target_ == null) {
				return;
			}
			target_.enabled = 0f < Rate;
			target_.material.SetFloat(propRate_g, Rate);
		}
	}
}
