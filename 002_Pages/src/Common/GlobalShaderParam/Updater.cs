/*
 * Writes Time.unscaledTime to the global _UnscaledTime shader value each time update is called.
 */
using UnityEngine;

namespace Common.GlobalShaderParam
{
	/// <summary>
	/// 全シェーダー共通の値を毎フレーム渡す（Game.Update から）。時間は timeScale に左右されない.
	/// </summary>
	public sealed class Updater
	{
		public static Updater Instance
		{
			get { return Singleton<Updater>.Instance; }
		}

		private static readonly int unscaledTime_g = Shader.PropertyToID("_UnscaledTime");

		public void update()
		{
			Shader.SetGlobalFloat(unscaledTime_g, Time.unscaledTime);
		}
	}
}
