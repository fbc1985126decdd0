/*
 * setVisible records the target state and either applies it at once or starts the timer. Each
 * update then reports the progress to the fade-in or fade-out callback until the progress reaches
 * 1 and the matching end callback fires.
 */
using System;

namespace Sub.UI
{
	/// <summary>
	/// 表示・非表示を時間をかけて切り替える. 進み具合 (0..1) と目標の表示状態を渡す関数で表示を変え、
	/// update で時間を進める.
	/// </summary>
	public class FaderBase
	{
		const float DEFAULT_FADE_TIME = 0.25f;

		readonly Action<bool> onSet_;
		readonly Action<float, bool> onFadeOut_;
		readonly Action<float, bool> onFadeIn_;
		readonly Action onFadeOutEnd_;
		readonly Action onFadeInEnd_;
		readonly float fadeTime_;

		bool isVisible_;
		bool isFading_;
		float time_;

		/// <param name="onSet">時間をかけずに表示状態を決める</param>
		/// <param name="onFadeOut">消えていく途中 (進み具合, 目標の表示状態)</param>
		/// <param name="onFadeIn">現れていく途中 (進み具合, 目標の表示状態)</param>
		/// <param name="onFadeOutEnd">消えきった</param>
		/// <param name="onFadeInEnd">現れきった</param>
		public FaderBase(Action<bool> onSet, Action<float, bool> onFadeOut, Action<float, bool> onFadeIn, Action onFadeOutEnd, Action onFadeInEnd, float fadeTime = DEFAULT_FADE_TIME)
		{
			onSet_ = onSet;
			onFadeOut_ = onFadeOut;
			onFadeIn_ = onFadeIn;
			onFadeOutEnd_ = onFadeOutEnd;
			onFadeInEnd_ = onFadeInEnd;
			fadeTime_ = fadeTime;
		}

		/// <summary>
		/// 表示状態を変える. isImmediate でなければ update で時間をかけて変わる.
		/// </summary>
		public void setVisible(bool visible, bool isImmediate = false)
		{
			isVisible_ = visible;
			// A fade time of zero or less also takes this path, which keeps update from dividing
			// by it.
			if (isImmediate || fadeTime_ <= 0f)
			{
				isFading_ = false;
				onSet_(visible);
				(visible ? onFadeInEnd_ : onFadeOutEnd_)();
				return;
			}
			isFading_ = true;
			// Calling this during a fade restarts from 0 toward the new target; the progress made
			// so far is not carried over.
			time_ = 0f;
		}

		public void update(float deltaTime)
		{
			if (!isFading_)
			{
				return;
			}
			time_ += deltaTime;
			// With fadeTime_ 0.25 and steps of 0.1, the rates are 0.4, then 0.8, then 1 (clamped
			// from 1.2), and the end callback fires on that last step.
			var rate = Math.Min(time_ / fadeTime_, 1f);
			(isVisible_ ? onFadeIn_ : onFadeOut_)(rate, isVisible_);
			if (rate >= 1f)
			{
				isFading_ = false;
				(isVisible_ ? onFadeInEnd_ : onFadeOutEnd_)();
			}
		}
	}
}
