/*
 * Animates the number shown by the sibling Root component. setTargetValue records a start value
 * and a target, and Update moves the value linearly toward the target, pushing each step through
 * Root.setValue.
 */
using UnityEngine;

namespace UI.NumericText
{
	/// <summary>
	/// Root の表示値を目標値まで countSec_ 秒かけて数え上げる。
	/// playOnAwake に値があると、有効化のたびにその値から数え直す。
	/// </summary>
	[RequireComponent(typeof(Root))]
	[AddComponentMenu("UI/NumericText/CountUpFx")]
	public class CountUpFx : MonoBehaviourEx
	{
		[SerializeField]
		private float countSec_ = 0.5f;

		public long? playOnAwake = null;

		private Root root_;
		private long? current_;
		private long? target_;
		private long from_;
		private float elapsed_;
		private bool isRestart_;

		public long? CurrentValue
		{
			get { return current_; }
		}

		public long? TargetValue
		{
			get { return target_; }
		}

		private Root Root
		{
			get
			{
				if (root_ == null) root_ = GetComponent<Root>();
				return root_;
			}
		}

		public void setColor(Color color)
		{
			Root.color = color;
		}

		/// <summary>目標値を設定する。isImmediate なら数えずにすぐ表示する。同じ目標値なら数え上げを続ける。</summary>
		public void setTargetValue(long? value, bool isImmediate = false)
		{
			// Setting the same target again while counting does not restart the count.
			if (!isImmediate && value == target_) return;
			target_ = value;
			// A null target is shown at once because there is nothing to count toward.
			if (isImmediate || !value.HasValue)
			{
				current_ = value;
				draw();
				return;
			}
			// Counting starts from the value currently shown, or from 0 if none is shown.
			from_ = current_ ?? 0;
			elapsed_ = 0f;
		}

		private void OnEnable()
		{
			isRestart_ = playOnAwake.HasValue;
		}

		private void Update()
		{
			if (isRestart_)
			{
				isRestart_ = false;
				// The restart flag is consumed even without a target, so enabling the component
				// before any target is set does not replay.
				if (target_.HasValue)
				{
					current_ = playOnAwake;
					from_ = playOnAwake.Value;
					elapsed_ = 0f;
					draw();
				}
			}
			if (current_ == target_) return;

			elapsed_ += Timer.Statics.unscaledFixedDeltaT();
			var rate = (countSec_ <= 0f) ? 1f : Mathf.Clamp01(elapsed_ / countSec_);
			// From 100 toward 200 with countSec_ 0.5 and elapsed 0.2, rate is 0.4 and the value
			// shown is 140. At rate 1 the exact target is assigned, so the equality check above
			// ends the count.
			current_ = (rate >= 1f) ? target_.Value : from_ + (long)((target_.Value - from_) * (double)rate);
			draw();
		}

		private void draw()
		{
			Root.setValue(current_);
		}
	}
}
