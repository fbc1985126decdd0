/*
 * Drives the hangar camera from finger input. setup builds the limited, smoothed vector of pitch,
 * yaw and zoom scale. begin binds the camera and resets input. Each update turns a drag into
 * rotation or a pinch into zoom, then writes rotation and FOV to the camera.
 */
using System;
using UnityEngine;
using InputSystem;

namespace Pages.Frame.Hanger
{
	/// <summary>
	/// 格納庫カメラの操作部. rotMvbl.pos は (ピッチ度, ヨー度, ズーム倍率); ドラッグで回し、ピンチで寄る.
	/// </summary>
	public abstract class CamCtrlCore
	{
		public readonly FingerInput fInput = new FingerInput(false);
		public PMath.SmoothLimitedRangeMovableVector3 rotMvbl;

		protected Camera cam;
		protected Transform camTrans;
		protected float camPosZ;

		float rotSpd_;

		/// <summary>画角 (度).</summary>
		public float Fov { get { return 2f * Mathf.Atan(1f / rotMvbl.pos.z) * Mathf.Rad2Deg; } }

		/// <summary>画角 (度) をズーム倍率に (画角が狭いほど大きい).</summary>
		public static float deg2Scale(float fov)
		{
			// This is the inverse of Fov. Example: 90° gives 1/tan45° = 1, and Fov at scale 1 is
			// 2·atan(1) = 90°. 60° gives about 1.732.
			return 1f / Mathf.Tan(fov / 2f * Mathf.Deg2Rad);
		}

		public void setup(float rotSpd, float rotHL, float rotSnapTL, float fovMin, float fovMax, float fovOVLMMin, float fovOVLMMax, float pitchMin, float pitchMax, float pitchOVLM)
		{
			rotSpd_ = rotSpd;
			// A wider FOV gives a smaller scale, so fovMax sets the lower z bound and fovMin the
			// upper one.
			float zBtm = deg2Scale(fovMax), zTop = deg2Scale(fovMin);
			const float yawRange = 1e5f;
			// Yaw has a ±1e5 range and zero overrun, so in effect it is unbounded. Zoom overrun is
			// the scale gap reached by pushing the FOV a further fovOVLMMax past the widest or
			// fovOVLMMin past the narrowest.
			rotMvbl = new PMath.SmoothLimitedRangeMovableVector3(
				new Vector3(pitchMin, -yawRange, zBtm), new Vector3(pitchMax, yawRange, zTop),
				new Vector3(pitchOVLM, 0f, zBtm - deg2Scale(fovMax + fovOVLMMax)), new Vector3(pitchOVLM, 0f, deg2Scale(fovMin - fovOVLMMin) - zTop),
				rotHL, rotSnapTL);
			// Starts level, facing yaw 0, at the widest view.
			rotMvbl.pos = new Vector3(0f, 0f, zBtm);
		}

		public virtual void begin(Camera cam, Transform camTrans, float camPosZ)
		{
			this.cam = cam;
			this.camTrans = camTrans;
			this.camPosZ = camPosZ;
			fInput.reset();
		}

		/// <summary>入力があった時 true.</summary>
		public virtual bool update(float dt, bool fingerIsInArea)
		{
			fInput.update(fingerIsInArea);
			Vector3 shift = Vector3.zero;
			Vector2? dPos = null;
			if (fInput.IsLastPinched)
			{
				var p = fInput.LastPinchedParam;
				// The shift makes the scale multiply: with z = 2 and a pinch of 1.1 the shift is
				// 0.2, so z becomes 2.2. The pinch centre's movement goes to updatePosMovable.
				shift.z = rotMvbl.pos.z * (p.scale - 1f);
				dPos = p.dstPos - p.srcPos;
			}
			else if (fInput.IsLastDragged)
			{
				var d = fInput.LastDraggedParam.dstPos - fInput.LastDraggedParam.srcPos;
				// Vertical drag drives pitch and horizontal drag drives yaw. Subclasses may
				// reshape the delta through rotScaling before rotSpd_ is applied.
				shift = rotScaling(new Vector3(d.y, d.x, 0f)) * rotSpd_;
			}

			bool isInput = fInput.IsLastPinched || fInput.IsLastDragged;
			if (isInput)
			{
				rotMvbl.update(dt, shift, false);
				// When dt is 0 the speed is left unchanged, so no division by zero occurs.
				if (0f < dt)
				{
					rotMvbl.Speed = shift / dt;
				}
			}
			else
			{
				// With no input the vector is updated with no shift and the flag set, unlike the
				// input path.
				rotMvbl.update(dt, Vector3.zero, true);
			}
			updatePosMovable(dt, dPos);

			camTrans.localRotation = Quaternion.Euler(rotMvbl.pos.x, rotMvbl.pos.y, 0f);
			cam.fieldOfView = Fov;
			return isInput;
		}

		protected virtual Vector3 rotScaling(Vector3 src)
		{
			return src;
		}

		protected abstract void updatePosMovable(float dt, Vector2? dPos);
	}
}
