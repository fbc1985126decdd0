/*
 * Draws an immediate-mode progress control: a 0 to 100 slider with a text field, a % label and -/+
 * buttons beneath it. It reports the value as a rate through the callback on every onGUI call.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Sandbox.AliceViewer
{
  internal sealed class AnimatorFramePlayerGUI
	{
		public const float WIDHT = 500f;

		public const float HEIGHT = 60f;

		private float progress_;

		private Rect textFieldRect_ = Rect.zero;

		private Rect labelRect_ = Rect.zero;

		private Rect plusBtnRect_ = Rect.zero;

		private Rect minusBtnRect_ = Rect.zero;

		private Rect sliderRect_ = Rect.zero;

		private Action<float> rateCallback_;

		public AnimatorFramePlayerGUI(Vector2 basePos, Action<float> rateCallback)
		{

			var x = basePos.x;
			var y = basePos.y;

			sliderRect_ = new Rect(x, y + 20f, AnimatorFramePlayerGUI.WIDHT, 20f);
			textFieldRect_ = new Rect(x, y + 40f, 55f, 20f);
			labelRect_ = new Rect(x + 60f, y + 40f, 30f, 20f);
			minusBtnRect_ = new Rect(x + 100f, y + 40f, 20f, 20f);
			plusBtnRect_ = new Rect(x + 120f, y + 40f, 20f, 20f);

			// A null callback becomes a no-op, so onGUI can invoke it without a check.
			rateCallback_ = rateCallback ?? (_ => { });
		}

		public void onGUI()
		{

			// TryParse writes 0 on failure, so clearing or mistyping the field resets progress to
			// 0.
			float.TryParse(UnityEngine.GUI.TextField(textFieldRect_, progress_.ToString()), out progress_);
			UnityEngine.GUI.Label(labelRect_, "%");
			progress_ = UnityEngine.GUI.HorizontalSlider(sliderRect_, progress_, 0, 100f);

			// Keeps three decimals; for example, 12.34567 becomes 12.346.
			progress_ = (float)Math.Round(progress_, 3, MidpointRounding.ToEven);

			if (UnityEngine.GUI.Button(minusBtnRect_, "-"))
			{
				progress_ -= 1f;
			}
			if (UnityEngine.GUI.Button(plusBtnRect_, "+"))
			{
				progress_ += 1f;
			}
			// Only the top is capped: pressing + at 100 gives 101 and rate 1, while pressing - at
			// 0 gives -1 and rate -0.01.
			var rate = Mathf.Min(progress_ / 100f, 1f);
			rateCallback_.Invoke(rate);
		}
  }
}
