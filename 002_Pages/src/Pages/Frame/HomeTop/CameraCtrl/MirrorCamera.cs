/*
 * Before culling, rebuilds this camera's view matrix from its transform and premultiplies the
 * shifter's rotation matrix. With no shifter set, the camera renders normally.
 */
using Pages.Frame.GachaTop.SubPages.GachaView;
using UnityEngine;

namespace Pages.Frame.HomeTop.CameraCtrl
{
	/// <summary>
	/// 鏡に映す側のカメラ：ステージのカメラと同じずらし（CameraShifter）で、逆向きに回る.
	/// </summary>
	[RequireComponent(typeof(Camera))]
	public class MirrorCamera : MonoBehaviourEx
	{
		private CameraShifter shifter_;
		private Camera cam_;

		public void setCamShifter(CameraShifter shifter)
		{
			shifter_ = shifter;
		}

		private void OnPreCull()
		{
			if (null == shifter_) return;
			if (null == cam_) cam_ = GetComponent<Camera>();
			// Resetting first keeps the rotation from stacking on last frame's matrix.
			cam_.ResetWorldToCameraMatrix();
			cam_.worldToCameraMatrix = shifter_.getRotMatrix(true) * cam_.worldToCameraMatrix;
		}
	}
}
