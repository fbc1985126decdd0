using System;
using UnityEngine;

namespace Scenario.MiniGame.TapAction.DrivingContest
{
	/// <summary>
	/// The range with its camera and the ball. launch flies the ball under gravity, drag and a side
	/// wind until lifeTime passes or it lands, then reports where it was lost.
	/// </summary>
	public class Stage : PageCommon.NodeManager
	{
		[SerializeField] private Camera camera_ = null;
		[SerializeField] private Transform ball_ = null;
		[SerializeField] private GameObject[] rankEffects_ = null;	// ランク毎の軌跡

		private static readonly Vector3 GRAVITY = new Vector3(0f, -9.81f, 0f);

		private Vector3 startPos_;
		private Vector3 velocity_;
		private Vector3 wind_;
		private float drag_;
		private float lifeTime_;
		private bool isFlying_;
		private Action<Vector3> onLost_;

		public Camera Camera { get { return camera_; } }

		public void setup(Body body, Action<Vector3> onLost)
		{
			onLost_ = onLost;
			startPos_ = ball_.localPosition;
		}

		public void delete()
		{
			isFlying_ = false;
			onLost_ = null;
		}

		public void reset()
		{
			isFlying_ = false;
			ball_.localPosition = startPos_;
			setEffect(-1);
		}

		public void setBallVisible(bool b)
		{
			ball_.gameObject.SetActive(b);
		}

		/// <summary>
		/// angle: x the elevation, y the azimuth (degrees); windDir in radians, 0 straight ahead, + to the right.
		/// </summary>
		public void launch(Vector3 angle, float initialVelocity, float drag, float windPower, float windDir, float lifeTime, int rank)
		{
			ball_.localPosition = startPos_;
			velocity_ = Quaternion.Euler(-angle.x, angle.y, 0f) * Vector3.forward * initialVelocity;
			wind_ = new Vector3(Mathf.Sin(windDir), 0f, Mathf.Cos(windDir)) * windPower;
			drag_ = drag;
			lifeTime_ = lifeTime;
			isFlying_ = true;
			setEffect(rank);
		}

		private void Update()
		{
			if (!isFlying_) { return; }
			float dt = Time.deltaTime;
			velocity_ += (GRAVITY + wind_ - velocity_ * drag_) * dt;
			ball_.localPosition += velocity_ * dt;
			lifeTime_ -= dt;
			if (lifeTime_ <= 0f || ball_.localPosition.y < startPos_.y)
			{
				isFlying_ = false;
				if (null != onLost_) { onLost_(ball_.position); }
			}
		}

		private void setEffect(int rank)
		{
			if (null == rankEffects_) { return; }
			for (int i = 0; i < rankEffects_.Length; ++i)
			{
				rankEffects_[i].SetActive(i == rank);
			}
		}
	}
}
