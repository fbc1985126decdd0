using System;
using UnityEngine;


namespace BattleSnapMode.PostFx.UI
{
	/// <summary>
	/// Snap-mode panel: capture button, resolution choice and the menu toggle. update() tells when
	/// the picture must be drawn again.
	/// </summary>
	public sealed class Manager : MonoBehaviourEx
	{
		[SerializeField] private global::UI.UIButtonEx	captureBtn_;
		[SerializeField] private global::UI.UIButtonEx	menuBtn_;
		[SerializeField] private global::UI.UIButtonEx	resoBtn_;
		[SerializeField] private CanvasGroup			panelCG_;

		//面積倍率
		private static readonly float[] RESO_SCALES = { 1f, 2f, 4f };

		private int				resoIdx_;
		private CameraCtrl		camCtrl_;
		private bool			lastPGActive_;
		private Vector3			lastCamPos_;
		private Quaternion		lastCamRot_;

		public bool Visible { get; private set; }


		public void setup(Action onCapture)
		{
			captureBtn_.onClick.AddListener(() => onCapture());
			menuBtn_.onClick.AddListener(() => setVisible(!Visible));
			resoBtn_.onClick.AddListener(() => {
				// Only one scale where high-resolution rendering is off (low memory).
				int count = Root.EnableHighResoRend ? RESO_SCALES.Length : 1;
				resoIdx_ = (resoIdx_ + 1) % count;
			});
		}

		public void begin(CamRTMngr camRTMngr, CameraCtrl camCtrl)
		{
			camCtrl_ = camCtrl;
			if( !Root.EnableHighResoRend ) { resoIdx_ = 0; }
			camRTMngr.ResolutionScale = RESO_SCALES[resoIdx_];
			lastPGActive_ = false;
			setVisible(false);
		}

		public void end()
		{
			setVisible(false);
			camCtrl_ = null;
		}

		public bool update(float dt, CamRTMngr camRTMngr, bool pgActive)
		{
			bool dirty = false;
			if( camRTMngr.ResolutionScale != RESO_SCALES[resoIdx_] ) {
				camRTMngr.ResolutionScale = RESO_SCALES[resoIdx_];
				dirty = true;
			}
			// The glitch animates, so the picture is redrawn every frame while it is on.
			if( pgActive != lastPGActive_ || pgActive ) {
				lastPGActive_ = pgActive;
				dirty = true;
			}
			var t = camCtrl_.SrcCam.CamTrans;
			if( t.position != lastCamPos_ || t.rotation != lastCamRot_ ) {
				lastCamPos_ = t.position;
				lastCamRot_ = t.rotation;
				dirty = true;
			}
			return dirty;
		}

		private void setVisible(bool visible)
		{
			Visible = visible;
			panelCG_.alpha = visible ? 1 : 0;
			panelCG_.blocksRaycasts = visible;
		}
	}
}
