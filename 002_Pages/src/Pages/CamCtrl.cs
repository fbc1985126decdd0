/*
 * Controls the hanger camera: drag rotation, pinch field of view, panning limited to a range, and
 * a fade-in zoom. setup must run first; it copies the serialized tuning into CtrlCore and creates
 * MoveGlitch. After that, update runs each frame: it drives the fade-in, steps CtrlCore, eases a
 * vertical offset, updates the touch-driven glitch strength, and stores the world pose.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Pages
{
	namespace Frame
	{
		namespace Hanger
		{
			[AddComponentMenu("Pages/Frame/Hanger/CameraCtrl")]
			public sealed class CamCtrl : MonoBehaviourEx
			{
				#region FadeIn
					/// <summary>
					/// Accumulates elapsed time and samples the curve at it; the curve's time axis
					/// is in seconds since fade-in began.
					/// </summary>
					[Serializable]
					class FadeInAnim
					{
						public AnimationCurve posZCurve;
						public float update(float dt)
						{
							return posZCurve.Evaluate(tCnt += dt);
						}
						float tCnt;
					}
				#endregion

				#region MoveGlitch
					[Serializable]
					struct MoveGlitchPrm
					{
						public AnimationCurve fadeCurve;
						public float fadeTLen;
						public int spdSamplerLen;
						public float spdRate;
					}
					/// <summary>
					/// Produces a glitch strength that restarts along fadeCurve when the touch
					/// count rises during a drag or pinch. It drops to 0 once fadeTLen has passed
					/// or after a short tap.
					/// </summary>
					class MoveGlitch
					{
						CamCtrl parent_;
						public float FixedVal {get; private set;}
						float fadeTCnt_;
						int lastTouchCnt_;

						public MoveGlitch(CamCtrl parent)
						{
							parent_ = parent;
							// Starting the counter at fadeTLen means there is no glitch before the
							// first touch.
							fadeTCnt_ = parent_.moveGlitchPrm_.fadeTLen;
						}

						public void update(float dt)
						{
							int touchCnt = 0;
							var fIpt = parent_.ctrlCore_.fInput;
							// A short tap sets the counter to the end, so adding dt pushes x past
							// 1 and the strength becomes 0.
							if(fIpt.IsLastTapped && fIpt.LastTappedParam.isShortTap) {
								fadeTCnt_ = parent_.moveGlitchPrm_.fadeTLen;
							} else if(fIpt.IsLastDragged || fIpt.IsLastPinched) {
								touchCnt = Input.touchCount;
							}
							// Only an increase restarts the fade, such as a second finger joining
							// a drag; keeping the same count or lifting a finger does not.
							if(lastTouchCnt_ < touchCnt) {
								fadeTCnt_ = 0f;
							}
							lastTouchCnt_ = touchCnt;

							fadeTCnt_ += dt;
							// With fadeTLen 0.5, a value of 0.25s after the restart gives x = 0.5,
							// which samples the middle of the curve.
							float x = fadeTCnt_/parent_.moveGlitchPrm_.fadeTLen;
							if(1f < x) {
								FixedVal = 0f;
							} else {
								FixedVal = parent_.moveGlitchPrm_.fadeCurve.Evaluate(x);
							}
						}
					}
				#endregion

				#region CtrlCore
					/// <summary>
					/// Adds screen-plane panning to the base rotation and zoom logic. The pan range
					/// grows or shrinks with how much of the movable area the camera frustum
					/// already covers.
					/// </summary>
					sealed class CtrlCore : CamCtrlCore
					{
						public float posSpd;
						public float posSnapTL;
						public Vector2 posMovableSize;
						public Vector2 posMovableOLM;
						public PMath.SmoothLimitedRangeMovableVector2 posMvbl;

						Vector3 rotTransDefPos_;

						public override void begin(Camera cam, Transform camTrans, float camPosZ)
						{
							base.begin(cam, camTrans, camPosZ);
							rotTransDefPos_ = camTrans.localPosition;
							// The pan range starts at zero, and update widens it once the camera's
							// view size is known.
							posMvbl = new PMath.SmoothLimitedRangeMovableVector2(
								Vector2.zero, Vector2.zero,
								posMovableOLM, posMovableOLM,
								0f, posSnapTL
							);
							posMvbl.pos = Vector2.zero;
						}

						public override bool update(float dt, bool fingerIsInArea)
						{
							bool ret = base.update(dt, fingerIsInArea);

							// The pan is applied in the rotation transform's local frame; Y is
							// negated.
							camTrans.localPosition = rotTransDefPos_ + camTrans.localRotation * new Vector3(posMvbl.pos.x, -posMvbl.pos.y, 0f);
							// Half extents of the view at distance camPosZ: with fov 60, distance
							// 2 and aspect 1.5, tan30 × 2 ≈ 1.155, giving (1.73, 1.155). Against
							// posMovableSize (1, 2), the room left is (0, 0.845).
							Vector2 cameraScreenSize = Mathf.Tan(cam.fieldOfView/2f * Mathf.Deg2Rad) * camPosZ * new Vector2(cam.aspect, 1f);
							Vector2 extra = posMovableSize - cameraScreenSize;
							extra.x = Mathf.Max(0f, extra.x);
							extra.y = Mathf.Max(0f, extra.y);
							// The range is updated after the position has been applied, so a range
							// change takes effect from the next frame.
							posMvbl.Range.RangeBottom = -extra;
							posMvbl.Range.RangeTop = extra;

							return ret;
						}

						/// <summary>
						/// The horizontal rotation input is mirrored.
						/// </summary>
						protected override Vector3 rotScaling(Vector3 src) {
							src.x = -src.x;
							return src;
						}

						/// <summary>
						/// While dragging, the scaled delta moves the position. With no delta, the
						/// mover is stepped with the snap flag set.
						/// </summary>
						protected override void updatePosMovable(float dt, Vector2? dPos)
						{
							if(dPos.HasValue) {
								posMvbl.update(dt, dPos.Value * posSpd, false);
							} else {
								posMvbl.update(dt, Vector2.zero, true);
							}
						}
					}
				#endregion

				[SerializeField]Camera body_;
				[SerializeField]Transform rotTrans_;

				public Camera Body {get{return body_;}}
				Transform bodyTrans_;
				public Transform BodyTrans {get{return bodyTrans_;}}

				public PMath.SmoothLimitedRange<Vector3> Range {get{return ctrlCore_.rotMvbl.Range;}}

				public Vector3 WPos {get; private set;}
				public Quaternion WRot {get; private set;}
				public Vector3 LRot {get {
					return ctrlCore_.rotMvbl.pos;
				}}

				public float MoveGlitchPow {get{return moveGlitch_.FixedVal;}}
				public float Fov {get{return ctrlCore_.Fov;}}

				[SerializeField]float rotSpd_ = 0.043f;
				[SerializeField]float rotHL_ = 0.2f;
				[SerializeField]float rotSnapTL_ = 1f;
				[SerializeField]float posSpd_ = 1f * 0.08f;
				[SerializeField]float posSnapTL_ = 1f;
				[SerializeField]float fovMin_ = 40f;
				[SerializeField]float fovMax_ = 70f;
				[SerializeField]float fovOVLMMin_ = 5f;
				[SerializeField]float fovOVLMMax_ = 20f;
				[SerializeField]float pitchMin_ = -35f;
				[SerializeField]float pitchMax_ = 10f;
				[SerializeField]float pitchOVLM_ = 25f;
				[SerializeField]Vector2 posMovableSize_ = new Vector2(1f, 2f);
				[SerializeField]Vector2 posMovableOLM_ = new Vector2(1f, 1f);
				[SerializeField]float posYDef_ = 0f;
				[SerializeField]float posYShift_ = -0.2f;
				[SerializeField]float posShiftHL_ = 0.1f;
				[SerializeField]FadeInAnim fadeInAnim_;
				[SerializeField]MoveGlitchPrm moveGlitchPrm_ = new MoveGlitchPrm();
				CtrlCore ctrlCore_ = new CtrlCore();
				Func<Boolean> fingerIsInArea_;
				bool isFadeIn_ = true;
				float posYRate_ = 0f;
				MoveGlitch moveGlitch_;

				/// <summary>
				/// The pan fields must be set before begin, which reads posMovableOLM and
				/// posSnapTL. MoveGlitch must be created after that, since its constructor reads
				/// moveGlitchPrm_. The rotation speed is converted with Rad2Deg before it is passed
				/// on.
				/// </summary>
				public void setup(Func<Boolean> fingerIsInArea)
				{
					bodyTrans_ = body_.transform;
					fingerIsInArea_ = fingerIsInArea;

					ctrlCore_.setup(
						rotSpd_ * Mathf.Rad2Deg, rotHL_, rotSnapTL_,
						fovMin_, fovMax_,
						fovOVLMMin_, fovOVLMMax_,
						pitchMin_, pitchMax_, pitchOVLM_
					);
					ctrlCore_.posSpd = posSpd_;
					ctrlCore_.posSnapTL = posSnapTL_;
					ctrlCore_.posMovableSize = posMovableSize_;
					ctrlCore_.posMovableOLM = posMovableOLM_;

					// The camera distance used for the view-size calculation is the absolute local
					// Z of the camera.
					ctrlCore_.begin(body_, rotTrans_, Mathf.Abs(body_.transform.localPosition.z));

					moveGlitch_ = new MoveGlitch(this);
				}

				public void update(float dt, bool shiftY)
				{
					Vector3 rot = ctrlCore_.rotMvbl.pos;
					// Until the core reports true for the first time, the fade-in curve overrides
					// the Z component of the rotation every frame.
					if(isFadeIn_) {
						rot.z = CamCtrlCore.deg2Scale(fadeInAnim_.update(dt));
					}
					ctrlCore_.rotMvbl.pos = rot;
					if(ctrlCore_.update(dt, fingerIsInArea_())) {
						isFadeIn_ = false;
					}

					var tPos = bodyTrans_.localPosition;
					// Eases toward the shifted or default offset with half-life posShiftHL_, then
					// divides by the current Z value, so the applied Y offset depends on that
					// value.
					posYRate_ = PMath.NTweener.linear(shiftY ? posYShift_ : posYDef_, posYRate_,
						PMath.Statics.calcRateByHalfLife(posShiftHL_, dt)
					);
					tPos.y = posYRate_ / ctrlCore_.rotMvbl.pos.z;
					bodyTrans_.localPosition = tPos;

					moveGlitch_.update(dt);

					// The world pose is captured after every adjustment in this frame.
					WPos = bodyTrans_.position;
					WRot = bodyTrans_.rotation;
				}
			}
		}
	}
}
