/*
 * Animates one trail puff over activeTime_ seconds. It drifts along the velocity passed to setup,
 * scaled by gainCurve_, grows linearly from firstScale_ to lastScale_ and blends its colour by the
 * curve value. Once the elapsed time passes activeTime_ it destroys itself.
 */
using UnityEngine;

namespace Defense
{
	public class Tail : MonoBehaviour
	{
		private Vector3 firstVec_;

		[SerializeField]
		private AnimationCurve gainCurve_;

		[SerializeField]
		private float	activeTime_ = 0.5f;
		[SerializeField]
		private float	firstScale_ = 10.0f;
		[SerializeField]
		private float	lastScale_  = 20.0f;
		[SerializeField]
		private Color	firstColor_  = Color.yellow;
		[SerializeField]
		private Color	lastColor_   = Color.white;

		private float rate_;

		private float nowTime_;

		private Material mat_;

		void Start()
		{
			// Reading Renderer.material gives this object its own copy of the material, which
			// OnDestroy releases.
			mat_	= GetComponent<Renderer>().material;
			nowTime_ = 0;
		}

		void OnDestroy()
		{
			if (mat_ != null)
			{
				Destroy(mat_);
			}
		}

		void Update()
		{
			nowTime_ += Defense.DeltaTime;
			rate_ = nowTime_ / activeTime_;
			if (rate_ > 1)
			{
				Destroy(gameObject);
				return;
			}
			var currentRate = gainCurve_.Evaluate(rate_);
			// The step is divided by a fixed 60 instead of being scaled by DeltaTime, so the drift
			// per Update is the same whatever the frame time.
			transform.localPosition	+= firstVec_ * currentRate / 60.0f;
			var sca		= Mathf.Lerp(firstScale_, lastScale_, rate_);
			transform.localScale	= new Vector3(sca,sca,sca);
			var colRate = 1.0f - currentRate;
			// A curve value of 1 shows firstColor_ and 0 shows lastColor_; with the defaults, the
			// scale at half the lifetime is 15.
			mat_.color				= Color.Lerp(firstColor_, lastColor_, colRate);
		}

		public void setup(Vector3 speed)
		{
			firstVec_  = speed;
			nowTime_ = 0;
		}
	}
}
