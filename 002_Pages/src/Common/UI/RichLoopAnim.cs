/*
 * Replays an Animator state on layer 0 from its start whenever loopSec_ seconds pass while the
 * component is enabled. Enabling it calls play; stop freezes the animator and disables the
 * component, so Update no longer runs.
 */
using UnityEngine;

namespace Common.UI
{
	/// <summary>
	/// 有効な間、アニメーターのステートを頭から繰り返す. 有効にする（または play）と始まり、stop で止まる.
	/// </summary>
	[AddComponentMenu("Common/UI/RichLoopAnim")]
	public sealed class RichLoopAnim : MonoBehaviourEx
	{
		[SerializeField] private Animator anim_ = null;
		[SerializeField] private string stateName_ = "Loop";
		[SerializeField] private float loopSec_ = 1f;

		private float time_;

		public void play()
		{
			enabled = true;
			time_ = 0f;
			anim_.speed = 1f;
			anim_.Play(stateName_, 0, 0f);
		}

		public void stop()
		{
			anim_.speed = 0f;
			enabled = false;
		}

		private void OnEnable()
		{
			play();
		}

		private void Update()
		{
			time_ += Time.deltaTime;
			if (loopSec_ <= 0f || time_ < loopSec_) return;
			// The overshoot is kept: with loopSec_ 1 and time_ 1.03, the replay starts at
			// normalized time 0.03.
			time_ %= loopSec_;
			anim_.Play(stateName_, 0, time_ / loopSec_);
		}
	}
}
