using System;
using System.Collections.Generic;
using UnityEngine;
using BattleSnapMode.PostFx.PantyGlitch;


namespace BattleSnapMode
{
	/// <summary>
	/// Sits on the battle camera: while the snap mode is shown the camera draws into MainRT, which
	/// the UI shows, and is redrawn only after markDirty().
	/// </summary>
	public sealed class CamRTMngr : MonoBehaviourEx
	{
		//定数
		public const float MaxResolutionScale0 = 2f;	//1枚のRTで描ける面積倍率

		//状態
		private UI.UIRawImageEx	img_;

		//プロパティ
		public float				ResolutionScale		{ get; set; }
		public List<Position>		PGPosList			{ get; private set; }
		public RenderTexture		MainRT				{ get; private set; }
		public Camera				Target				{ get; private set; }
		public bool					IsRenderingFinished	{ get; private set; }


		//メソッド
		public void begin(UI.UIRawImageEx img)
		{
			if( PGPosList == null ) { PGPosList = new List<Position>(); }
			if( ResolutionScale <= 0 ) { ResolutionScale = 1; }
			Target = GetComponent<Camera>();
			MainRT = makeRT(1);
			Target.targetTexture = MainRT;
			img_ = img;
			img_.texture = MainRT;
			markDirty();
		}

		public void end()
		{
			Target.targetTexture = null;
			img_.texture = null;
			MainRT.Release();
			MainRT = null;
			PGPosList.Clear();
		}

		public void markDirty()
		{
			IsRenderingFinished = false;
		}

		// Draws once at ResolutionScale into MainRT, calls onRendered, then goes back to the screen-sized target.
		public void beginFastHRRendering(Action onRendered)
		{
			var orgRT = MainRT;
			MainRT = makeRT(ResolutionScale);
			Target.targetTexture = MainRT;
			Target.Render();
			try {
				onRendered();
			} finally {
				MainRT.Release();
				MainRT = orgRT;
				Target.targetTexture = orgRT;
				markDirty();
			}
		}

		private RenderTexture makeRT(float scale)
		{
			float ratio = Mathf.Sqrt(scale);
			var rt = new RenderTexture((int)(Screen.width * ratio), (int)(Screen.height * ratio), 24);
			rt.Create();
			return rt;
		}

		private void LateUpdate()
		{
			if( MainRT != null && !IsRenderingFinished ) {
				Target.Render();
				IsRenderingFinished = true;
			}
		}
	}
}
