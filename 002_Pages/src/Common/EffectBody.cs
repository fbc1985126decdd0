using System;
using UnityEngine;

namespace Common
{
	/// <summary>
	/// One pooled effect (a particle prefab). EffectManager places it, updates it each frame and
	/// gets it back through the callback given to setup once it has finished.
	/// </summary>
	public class EffectBody : MonoBehaviourEx
	{
		private Action<EffectBody> onFinish_;
		private ParticleSystem[] particles_;
		private bool isInit_;
		private Vector3 initLocalPosition_;
		private Quaternion initLocalRotation_;
		private Vector3 initLocalScale_;

		private bool isPlaying_;
		private bool isLoop_;
		private float delay_;
		private bool isPause_;

		/// <summary>Set on the prefab when its Animator fades the effect through alpha.</summary>
		[SerializeField]
		private bool isAnimatorUseAlpha_ = false;
		public bool IsAnimatorUseAlpha { get { return isAnimatorUseAlpha_; } }

		private void init()
		{
			if (isInit_) {
				return;
			}
			isInit_ = true;
			particles_ = GetComponentsInChildren<ParticleSystem>(true);
			initLocalPosition_ = transform.localPosition;
			initLocalRotation_ = transform.localRotation;
			initLocalScale_ = transform.localScale;
		}

		/// <summary>A prefab with particles can go to a pool that grows and shrinks.</summary>
		public bool HasParticleSystem {
			get { return 0 < GetComponentsInChildren<ParticleSystem>(true).Length; }
		}

		public Vector3 InitLocalPosition { get { init(); return initLocalPosition_; } }
		public Quaternion InitLocalRotation { get { init(); return initLocalRotation_; } }
		public Vector3 InitLocalScale { get { init(); return initLocalScale_; } }

		public Transform Parent {
			get { return transform.parent; }
			set { transform.SetParent(value, false); }
		}
		public Vector3 LocalPosition {
			get { return transform.localPosition; }
			set { transform.localPosition = value; }
		}
		public Quaternion LocalRotation {
			get { return transform.localRotation; }
			set { transform.localRotation = value; }
		}
		public Vector3 LocalScale {
			get { return transform.localScale; }
			set { transform.localScale = value; }
		}

		/// <summary>onFinish returns the body to its pool.</summary>
		public void setup(Action<EffectBody> onFinish)
		{
			init();
			onFinish_ = onFinish;
		}

		public void reset()
		{
			init();
			isPlaying_ = false;
			isLoop_ = false;
			delay_ = 0.0f;
			foreach (var p in particles_) {
				p.Stop(false);
				p.Clear(false);
			}
			transform.localPosition = initLocalPosition_;
			transform.localRotation = initLocalRotation_;
			transform.localScale = initLocalScale_;
		}

		/// <summary>Plays once after delay seconds and goes back to the pool when done.</summary>
		public void playOneShot(float delay = 0.0f)
		{
			isLoop_ = false;
			start(delay);
		}

		/// <summary>Plays until stop is called.</summary>
		public void play()
		{
			isLoop_ = true;
			start(0.0f);
		}

		/// <summary>Stops emitting; the body goes back to the pool when its particles are gone.</summary>
		public void stop()
		{
			isLoop_ = false;
			foreach (var p in particles_) {
				p.Stop(false);
			}
		}

		/// <summary>Holds the particles where they are until the pause is lifted.</summary>
		public void setPause(bool isPause)
		{
			if (isPause_ == isPause) {
				return;
			}
			init();
			isPause_ = isPause;
			foreach (var p in particles_) {
				if (isPause) { p.Pause(false); }
				else if (isPlaying_ && delay_ <= 0.0f) { p.Play(false); }
			}
		}

		/// <summary>A copy of this body beside it, outside the pool; the caller updates it.</summary>
		public EffectBody cloneInstantiate()
		{
			var clone = Instantiate(this, transform.parent, false);
			clone.setup(null);
			clone.reset();
			clone.gameObject.SetActive(false);
			return clone;
		}

		/// <summary>Stops at once and goes back to the pool.</summary>
		public void release()
		{
			reset();
			if (null != onFinish_) {
				onFinish_(this);
			}
		}

		private void start(float delay)
		{
			init();
			gameObject.SetActive(true);
			isPlaying_ = true;
			delay_ = delay;
			if (delay_ <= 0.0f) {
				emit();
			}
		}

		private void emit()
		{
			foreach (var p in particles_) {
				p.Play(false);
			}
		}

		public void update(float deltaTime)
		{
			if (!isPlaying_ || isPause_) {
				return;
			}
			if (0.0f < delay_) {
				delay_ -= deltaTime;
				if (delay_ <= 0.0f) {
					emit();
				}
				return;
			}
			if (isLoop_) {
				return;
			}
			foreach (var p in particles_) {
				if (p.IsAlive(false)) {
					return;
				}
			}
			isPlaying_ = false;
			if (null != onFinish_) {
				onFinish_(this);
			}
		}
	}
}
