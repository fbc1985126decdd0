/*
 * Emits a smoke particle through a Root from this object's position whenever enough time has
 * accumulated or the object has moved far enough since the last emission, with a velocity derived
 * from that movement.
 */
using UnityEngine;

namespace Common.Fx.SmokePtcl
{
	/// <summary>
	/// 対象の移動軌跡に煙を出す。
	/// </summary>
	[AddComponentMenu("Common/Fx/SmokePtcl/Debugger")]
	public sealed class Debugger : MonoBehaviourEx
	{
		[SerializeField]
		private Root root_ = null;

		[SerializeField]
		private float size_ = 0.4f;

		[SerializeField]
		private int colorType_ = 0;

		[SerializeField]
		private float lifespan_ = 1.5f;

		[SerializeField]
		private float speed_ = 0.3f;

		[SerializeField]
		private float charge_ = 0.2f;

		[SerializeField]
		private float minPos_ = 0.2f;

		private float tCnt_;

		private Vector3 lastPos_;

		private void Start()
		{
			lastPos_ = transform.position;
		}

		private void Update()
		{
			float dt = Timer.Statics.fixedDeltaT(2f, false);

			tCnt_ += dt;

			var newPos = transform.position;
			var move = newPos - lastPos_;
			var distance = move.magnitude;
			// Either condition triggers a shot: with charge_ 0.2 and minPos_ 0.2, a still object
			// emits every 0.2 of accumulated dt, while a fast one emits as soon as it covers 0.2
			// units.
			if (charge_ < tCnt_ || minPos_ < distance)
			{
				// This is the average velocity over the interval, so a 0.1 move over 0.2 time
				// gives 0.5 before speed_ scales it.
				var v = move / tCnt_;
				root_.shot(transform.position, v * speed_, size_, colorType_, lifespan_);

				lastPos_ = newPos;
				tCnt_ = 0;
			}
		}
	}
}
