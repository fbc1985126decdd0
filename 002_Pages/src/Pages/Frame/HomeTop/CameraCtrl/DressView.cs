/*
 * Moves the camera to avoidPos_'s local position and rotation; does nothing when avoidPos_ isn't
 * set.
 */
using UnityEngine;

namespace Pages.Frame.HomeTop.CameraCtrl
{
	/// <summary>
	/// ドレス編集のカメラ：アクトレスが出入りする間は入口を空ける位置に退く（resetCamera で元に戻る）.
	/// </summary>
	public class DressView : Base
	{
		[SerializeField] private Transform avoidPos_ = null;

		public void avoidEntrance()
		{
			if (null == avoidPos_) return;
			transform.localPosition = avoidPos_.localPosition;
			transform.localRotation = avoidPos_.localRotation;
		}
	}
}
