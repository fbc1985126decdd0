/*
 * Orbits the battle camera around CenterPos in response to mouse drags. Callers run begin(), then
 * update(dt) each frame, then end(). begin saves the camera's own pose and restores any cached
 * orbit pose. end caches the orbit pose and puts the original back, so the next begin resumes
 * where the user left off.
 */
using UnityEngine;


namespace BattleSnapMode
{
	/// <summary>
	/// Free camera of the snap mode: drags orbit the battle camera around a centre point. The pose
	/// is kept between shows until clearCache(); end() puts the battle camera back.
	/// </summary>
	public sealed class CameraCtrl : MonoBehaviourEx
	{
		public sealed class Source
		{
			public Camera		CamBody		{ get; private set; }
			public Transform	CamTrans	{ get; private set; }
			public Source(Camera cam) { CamBody = cam; CamTrans = cam.transform; }
		}

		//定数
		private const float CENTER_DIST		= 5f;
		private const float ROT_PER_PIXEL	= 0.2f;
		private const float DAMPING			= 8f;
		private const float PITCH_LIMIT		= 80f;

		//状態
		private Vector3		orgPos_;
		private Quaternion	orgRot_;
		private bool		hasCache_;
		private Vector3		cachePos_;
		private Quaternion	cacheRot_;
		private Vector3		cacheCenter_;
		private Vector2		rotVel_;
		private Vector3		lastMousePos_;

		//プロパティ
		public Source	SrcCam			{ get; private set; }
		public Vector3	CenterPos		{ get; private set; }
		public bool		IsControlling	{ get; private set; }


		//メソッド
		public void setup()
		{
			hasCache_ = false;
		}

		public void begin()
		{
			SrcCam = new Source(BattleCameraCtrl.Instance.getCameraComponent());
			var t = SrcCam.CamTrans;
			orgPos_ = t.position;
			orgRot_ = t.rotation;
			if( hasCache_ ) {
				t.position = cachePos_;
				t.rotation = cacheRot_;
				CenterPos = cacheCenter_;
			} else {
				CenterPos = t.position + t.forward * CENTER_DIST;
			}
			stopMovement();
		}

		public void end()
		{
			var t = SrcCam.CamTrans;
			hasCache_ = true;
			cachePos_ = t.position;
			cacheRot_ = t.rotation;
			cacheCenter_ = CenterPos;
			t.position = orgPos_;
			t.rotation = orgRot_;
			stopMovement();
		}

		public void clearCache()
		{
			hasCache_ = false;
		}

		public void stopMovement()
		{
			rotVel_ = Vector2.zero;
			IsControlling = false;
		}

		public void update(float dt)
		{
			var mouse = Input.mousePosition;
			bool ctrl = Input.GetMouseButton(0);
			// Velocity is taken only from the second pressed frame onward, because on the first
			// frame lastMousePos_ is stale. For example, a drag of 10 px right in 0.02 s gives 10
			// × 0.2 / 0.02, which is 100 degrees per second of yaw.
			if( ctrl && IsControlling ) {
				var d = mouse - lastMousePos_;
				rotVel_ = new Vector2(d.x, -d.y) * ROT_PER_PIXEL / Mathf.Max(dt, 1e-4f);
			}
			IsControlling = ctrl;
			lastMousePos_ = mouse;
			if( !ctrl ) {
				// Each released frame scales velocity by 1 − 8·dt. At dt 0.02 that keeps 84%, and
				// at a dt of 0.125 or more the velocity drops straight to zero.
				rotVel_ *= Mathf.Max(0f, 1f - DAMPING * dt);
			}

			//注視点を中心に回す
			var t = SrcCam.CamTrans;
			var ofs = t.position - CenterPos;
			var euler = t.rotation.eulerAngles;
			// DeltaAngle maps the 0–360 pitch into −180..180 so the ±80 clamp works on both sides;
			// roll is always dropped.
			float pitch = Mathf.Clamp(Mathf.DeltaAngle(0f, euler.x) + rotVel_.y * dt, -PITCH_LIMIT, PITCH_LIMIT);
			var rot = Quaternion.Euler(pitch, euler.y + rotVel_.x * dt, 0f);
			t.position = CenterPos + rot * Vector3.back * ofs.magnitude;
			t.rotation = rot;
		}
	}
}
