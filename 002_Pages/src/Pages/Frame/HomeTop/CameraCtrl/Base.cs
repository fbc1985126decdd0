/*
 * Zooms the stage camera for each actress. The first call saves the original field of view, which
 * is restored when the actress has no positive first camera zoom value.
 */
using PageCommon;
using UnityEngine;

namespace Pages.Frame.HomeTop.CameraCtrl
{
	/// <summary>
	/// ホームのステージカメラ：フォーカスのアクトレスに合わせて寄る（actress テーブルの camera_zoom、視野角）.
	/// </summary>
	public class Base : TheaterStageCameraCtrl
	{
		private float defaultFov_ = -1f;

		public void setFocusAvatar(uint actressId)
		{
			if (null == Camera) return;
			if (defaultFov_ < 0f) defaultFov_ = Camera.fieldOfView;
			var zoom = ActressTableAccessor.Instance.getCameraZoom(actressId);
			Camera.fieldOfView = (null != zoom && 0 < zoom.Count && 0 < zoom[0]) ? zoom[0] : defaultFov_;
		}
	}
}
