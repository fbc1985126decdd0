/*
 * Drives the home camera HUD each frame from values the caller passes in: it shows or hides the
 * HUD through the main Animator, moves the drag and pinch handles, feeds four Ruler components and
 * six numeric labels, and passes the camera pose to the avatar tracker. setup must run first,
 * because update reads the scenario player's avatar models. The camera rotation is cached after
 * each update, on a camera change and on becoming visible, so the next frame can measure the turn.
 * Nothing happens while forceStop is true, which is its initial value.
 */
using PMath;
using UnityEngine;

namespace Pages.Frame.HomeTop.CameraHUD {
	[AddComponentMenu("Pages/Frame/HomeTop/CameraHud/Root")]
	public class Root : MonoBehaviourEx {
		#region variables

		[SerializeField] private Animator mainAnim_;
		[SerializeField] private DragHandle dragHandle_;
		[SerializeField] private PinchHandle pinchHandle_;
		[SerializeField] private Ruler yawRuler_;
		[SerializeField] private Ruler pitchRuler_;
		[SerializeField] private Ruler heightRuler_;
		[SerializeField] private Ruler fovRuler_;
		[SerializeField] private UI.NumericText.Root lblX_;
		[SerializeField] private UI.NumericText.Root lblY_;
		[SerializeField] private UI.NumericText.Root lblZ_;
		[SerializeField] private UI.NumericText.Root lblYaw_;
		[SerializeField] private UI.NumericText.Root lblPitch_;
		[SerializeField] private UI.NumericText.Root lblZoom_;
		[SerializeField] private AvatarTracker.Root avtTrc_;

		#endregion

		#region out params

		/// <summary>
		/// When true, update treats the HUD as hidden whatever visibility the caller passes.
		/// </summary>
		public bool forceHide;

		#endregion // out params

		//カメラHUDを強制停止
		public bool forceStop = true;

		#region core properties

		public bool Visible { get { return visible_; } }

		public bool IsCompletelyHidden { get; private set; }

		#endregion // core properties

		#region core methods

		public void setup(Scenario.ScenarioPlayerHome scenarioPlayer) {
			scenarioPlayer_ = scenarioPlayer;
			avtTrc_.setup(this);
		}

		public void update(float dt, bool vis, Camera camera, InputSystem.FingerInput fingerInput, Vector2 dragSrcPos, float pinchScale, bool isPinching,
						   float yaw, float yawMin, float yawMax, float yawShakeOfs, float pitch, float pitchMin, float pitchMax, float height, float heightMin, float heightMax, float fov, float fovMin, float fovMax, Vector2 posXY) {


			//カメラHUDを強制停止
			if (forceStop) {
				return;
			}

			vis = forceHide ? false : vis;
			// On a visibility change the rotation baseline is refreshed when showing, so the first
			// visible frame does not report the turn made while hidden.
			if (visible_ != vis) {
				visible_ = vis;
				stateTCnt_ = 0f;
				if (vis) refreshCamStateCache();
			}

			//カメラが変わったらキャッシュしておく
			if (camera_ != camera) {
				camera_ = camera;
				camTrans_ = (object)camera != null ? camera.transform : null;
				refreshCamStateCache();
				mainAnim_.Play(aNHashCamChange_g);
			}
			if (camera_ == null) return;
			if (aNHashCamChange_g == 0) aNHashCamChange_g = Animator.StringToHash("CamChange");

			var pos = camTrans_.position;
			var rot = camTrans_.rotation;
			var fov2 = camera_.fieldOfView;

			//ドラッグ追従
			var isDraging = visible_ && fingerInput.IsLastDragged && !isPinching;
			dragHandle_.setVis(isDraging);
			if (isDraging) {
				dragHandle_.srcPos = dragSrcPos;
				dragHandle_.dstPos = fingerInput.LastDraggedParam.dstPos;
			}
			// 2·acos(w) of the rotation from last frame's orientation to the current one is the
			// turn angle in radians; clamping w keeps Acos from returning NaN when rounding pushes
			// it just past ±1.
			dragHandle_.update(dt, Mathf.Acos(Mathf.Clamp((Quaternion.Inverse(lastCamRot_) * rot).w, -1f, 1f)) * 2f);

			//ピンチ追従
			pinchHandle_.setVis(visible_ && isPinching);
			// Normalised zoom position: with fovMin 20, fovMax 60 and fov 30 the handle gets 0.25.
			pinchHandle_.update(dt, (fov - fovMin) / (fovMax - fovMin), pinchScale);

			//ラベル更新
			yawRuler_.min = yawMin;
			yawRuler_.max = yawMax;
			yawRuler_.value = yaw;
			yawRuler_.shakeOfs = yawShakeOfs;
			yawRuler_.update();

			pitchRuler_.min = pitchMin;
			pitchRuler_.max = pitchMax;
			pitchRuler_.value = pitch;
			pitchRuler_.update();

			heightRuler_.min = heightMin;
			heightRuler_.max = heightMax;
			heightRuler_.value = height;
			heightRuler_.update();

			fovRuler_.min = fovMin;
			fovRuler_.max = fovMax;
			fovRuler_.value = fov;
			fovRuler_.update();

			// Each coordinate is scaled by 0.1, offset and passed to Statics.wrap with bounds 0
			// and 1000; posXY.x of 100 gives 10 + 377 = 387 before wrapping.
			lblX_.setValue(Statics.wrap(posXY.x * 0.1f + 377, 0f, 1000f), true);
			lblY_.setValue(Statics.wrap(posXY.y * 0.1f + 842, 0f, 1000f), true);
			lblZ_.setValue(Statics.wrap(height * 0.1f + 124, 0f, 1000f), true);

			lblYaw_.setValue(Mathf.Max(0f, Statics.normalizeDegree(yaw) + 180f), true);
			lblPitch_.setValue(Mathf.Max(0f, pitch + 90f), true);
			// The ratio is 0 at fovMax and 1 at fovMin; with fovMin 20, fovMax 60 and fov 30 it is
			// (2 - 1) / (3 - 1) = 0.5, passed to NTweener.linear with 15 and 70.
			lblZoom_.setValue(NTweener.linear(15f, 70f, (fovMax / fov - 1f) / (fovMax / fovMin - 1f)), true);

			avtTrc_.update(dt, camera_, pos, rot, scenarioPlayer_.AvatarModels);

			mainAnim_.SetBool(Common.AnimNHash.Visible, visible_);
			IsCompletelyHidden = mainAnim_.GetCurrentAnimatorStateInfo(0).shortNameHash == Common.AnimNHash.Hidden;

			refreshCamStateCache();
		}

		#endregion // core methods

		#region local

		private void refreshCamStateCache() {
			if (camera_ == null)
				return;
			lastCamRot_ = camTrans_.rotation;
		}

		#endregion // local

		#region privates

		private Scenario.ScenarioPlayerHome scenarioPlayer_;
		private Camera camera_;
		private Transform camTrans_;
		private Quaternion lastCamRot_;
		private bool visible_;
		private float stateTCnt_;

		static private int aNHashCamChange_g;

		#endregion // privates
	}
}
