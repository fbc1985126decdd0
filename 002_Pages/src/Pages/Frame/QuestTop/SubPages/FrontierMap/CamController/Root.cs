/*
 * Keeps a top-down map camera: a look point on the ground, a distance and an eased pitch become
 * CamData and, when a Camera is set, its transform. Call setup or reset first. begin turns on
 * finger input and keeps the look point on the mesh. focus eases toward a point until a drag
 * cancels it.
 */
using System;
using UnityEngine;
using InputSystem;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap.CamController
{
	/// <summary>
	/// The map camera: looks down on the ground plane (y = 0) at a fixed pitch, moves by drag and eases to a focused cell.
	/// </summary>
	[AddComponentMenu("Pages/Frame/QuestTop/SubPages/FrontierMap/CamController/Root")]
	public sealed class Root : MonoBehaviourEx
	{
		[SerializeField] Camera cam_;
		[SerializeField] float dist_ = 20.0f;
		[SerializeField] float pitch_ = 60.0f;
		[SerializeField] float eyeLvPitch_ = 40.0f;
		[SerializeField] float dragSpd_ = 1.0f;
		[SerializeField] float focusHL_ = 0.1f;

		FingerInput fInput_ = new FingerInput(false);
		Action<FingerInput.TappedParam> onTapped_;
		Vector3 lookPos_;
		Vector3? focusTgt_;
		Vector2 meshSize_;
		bool isBegun_;
		bool isEyeLv_;
		float curPitch_;

		public CamData Data { get; private set; }

		public void setup(Vector3 lookPos, Action<FingerInput.TappedParam> onTapped)
		{
			onTapped_ = onTapped;
			reset(lookPos);
		}

		public void reset(Vector3 lookPos)
		{
			lookPos_ = lookPos;
			focusTgt_ = null;
			curPitch_ = pitch_;
			// Ends any easing so the view jumps at once, and stops input until begin is called
			// again.
			isBegun_ = false;
			apply();
		}

		/// <summary>Input is taken from here on; the look position stays on the ground mesh.</summary>
		public void begin(Vector2 meshSize)
		{
			meshSize_ = meshSize;
			isBegun_ = true;
		}

		public void focus(Vector3 gndPos)
		{
			focusTgt_ = gndPos;
		}

		public void setEyeLvMode(bool isEyeLv)
		{
			isEyeLv_ = isEyeLv;
		}

		public void update(float dt)
		{
			if (isBegun_) {
				fInput_.update();
				if (fInput_.IsLastDragged) {
					var prm = fInput_.LastDraggedParam;
					// Pixels over screen height times dist_: with dist_ 20, dragSpd_ 1 and height
					// 1080, a 540-pixel drag moves the look point 10 units, opposite to the
					// finger.
					var dlt = (prm.dstPos - prm.srcPos) / Screen.height * dist_ * dragSpd_;
					lookPos_ -= new Vector3(dlt.x, 0.0f, dlt.y);
					focusTgt_ = null;
				} else if (fInput_.IsLastTapped && fInput_.LastTappedParam.isShortTap && onTapped_ != null) {
					onTapped_(fInput_.LastTappedParam);
				}
				lookPos_.x = Mathf.Clamp(lookPos_.x, 0.0f, meshSize_.x);
				lookPos_.z = Mathf.Clamp(lookPos_.z, 0.0f, meshSize_.y);
			}
			// rate is the share of the current value kept; Lerp with rate 1 leaves it unchanged.
			var rate = PMath.Statics.calcRateByHalfLife(focusHL_, dt);
			if (focusTgt_.HasValue) {
				lookPos_ = Vector3.Lerp(focusTgt_.Value, lookPos_, rate);
			}
			curPitch_ = Mathf.Lerp(isEyeLv_ ? eyeLvPitch_ : pitch_, curPitch_, rate);
			apply();
		}

		void apply()
		{
			var rot = Quaternion.Euler(curPitch_, 0.0f, 0.0f);
			// The camera sits dist_ back along its view; with no Camera, 60° and the screen aspect
			// keep Data usable.
			Data = new CamData {
				Pos = lookPos_ - rot * new Vector3(0.0f, 0.0f, dist_),
				Rot = rot,
				Fov = cam_ != null ? cam_.fieldOfView : 60.0f,
				Aspect = cam_ != null ? cam_.aspect : (float)Screen.width / Screen.height,
			};
			if (cam_ != null) {
				cam_.transform.position = Data.Pos;
				cam_.transform.rotation = Data.Rot;
			}
		}
	}
}
