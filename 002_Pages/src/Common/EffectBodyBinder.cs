using System;
using UnityEngine;

namespace Common
{
	/// <summary>
	/// A pooled object that wears an EffectBody as its look (a funnel): play and stop drive the body,
	/// and stop hands the object back through the callback given to setup.
	/// </summary>
	public class EffectBodyBinder : MonoBehaviourEx
	{
		private EffectBody body_;
		private Action<EffectBodyBinder> onFinish_;

		public EffectBody Body { get { return body_; } }

		protected void Awake()
		{
			if (body_ == null) {
				body_ = GetComponentInChildren<EffectBody>(true);
			}
		}

		/// <summary>onFinish returns the object to its pool.</summary>
		public void setup(EffectBody body, Action<EffectBodyBinder> onFinish)
		{
			body_ = body;
			onFinish_ = onFinish;
		}

		public void play()
		{
			gameObject.SetActive(true);
			if (body_ != null) {
				body_.play();
			}
		}

		public void stop()
		{
			if (body_ != null) {
				body_.stop();
			}
			gameObject.SetActive(false);
			if (onFinish_ != null) {
				onFinish_(this);
			}
		}
	}
}
