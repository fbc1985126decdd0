/*
 * Animates a progress amount from 0 toward `limit_` and reports it as a 0..1 fraction. Callers
 * move `target_` with `update`, `updateNext` or `updateLimit`. `start` resets the current amount
 * to 0 and returns an observable driven by a UniRx micro coroutine. Each frame that coroutine
 * moves `current_` linearly toward `target_`, so the target is reached when `leftTime_` runs out.
 * It writes the fraction to `ValueProperty`, passes it to the subscriber, and completes once
 * `current_` equals `limit_`. Until then it keeps emitting every frame, even with the target below
 * the limit, unless the subscription is cancelled.
 */
using System.Collections;
using System.Diagnostics;
using System;
namespace Timer
{
	using UnityEngine;
	using UniRx;
	using System;

	public sealed class ProgressValue
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ReactiveProperty<double> valueProperty_ = new ReactiveProperty<double>();

		private double limit_;
		private double current_;
		private double target_;
		private double leftTime_;
		/// <summary>
		/// Combined with the constructor argument through `Math.Min`, so the effective speed is
		/// never above 0.01.
		/// </summary>
		private double minSpeed_ = 0.01;
		/// <summary>
		/// Upper bound in seconds on any movement. With `minSpeed_` at 0.01, any change of 0.004 or
		/// more takes exactly this long.
		/// </summary>
		private double timeLength_ = 0.4;

		//----------------------------------------------------------------
		// ■ ctor
		//----------------------------------------------------------------
		public ProgressValue(double limit, double minSpeed = Double.MaxValue)
		{
			// A zero or negative limit becomes the smallest positive double, so the division in
			// `Value` never divides by zero.
			limit_ = Math.Max(limit, double.Epsilon);
			target_ = current_ = 0;
			minSpeed_ = Math.Min(minSpeed, minSpeed_);
		}

		/// <summary>
		/// 小さければmin、大きくてもmaxにとどまる値を返す
		/// </summary>
		public static T clamp<T>(T value, T min, T max) where T : IComparable<T>
		{
			T ret = value;
			// `min` is tested last, so if `min` exceeds `max` the result is `min`.
			if (value.CompareTo(max) > 0)
			{
				ret = max;
			}

			if (value.CompareTo(min) < 0)
			{
				ret = min;
			}

			return ret;
		}

		public ReactiveProperty<double> ValueProperty { get { return valueProperty_; } }

		// 0 ~ 1
		public double Value
		{
			get
			{
				return clamp(current_ / limit_, 0.0, 1.0);
			}
		}

		//----------------------------------------------------------------
		// ■ public
		//----------------------------------------------------------------
		//
		//	内部値を変更するのみ
		//
		public void update(double additive, bool isImmediate = false)
		{
			// Adds to the previous target rather than the current amount, so repeated calls
			// accumulate before the animation catches up.
			target_ = clamp(target_ + additive, 0, limit_);
			if (isImmediate)
			{
				current_ = target_;
			}
			else
			{
				// Example: `current_` 2, new `target_` 5, giving 3/0.01 = 300, capped to 0.4
				// seconds of animation.
				leftTime_ = Math.Min(Math.Abs(target_ - current_) / minSpeed_, timeLength_);
			}
		}
		//
		//	渡された値を目標として現在値に設定
		public void updateNext(double nextTarget)
		{
			target_ = clamp(nextTarget, 0, limit_);
			leftTime_ = Math.Min(Math.Abs(target_ - current_) / minSpeed_, timeLength_);
		}
		//
		//	値を最大に
		public void updateLimit(bool isImmediate = false)
		{
			// Adding the full limit and clamping always lands on `limit_`, whatever the previous
			// target.
			target_ = clamp(target_ + limit_, 0, limit_);
			if (isImmediate)
			{
				current_ = target_;
			}
			else
			{
				leftTime_ = Math.Min(Math.Abs(target_ - current_) / minSpeed_, timeLength_);
			}
		}

		//
		//	値の変更を、通知するobservableを返す
		//
		public IObservable<double> start()
		{
			// The reset happens when `start` is called, not when the observable is subscribed.
			current_ = 0;
		    return Observable.Create<double>(obs => 
                Observable.FromMicroCoroutine<double>((obs2, cancel) => process(obs2, cancel)).Subscribe(obs) );
		}

		//----------------------------------------------------------------
		// ■ private
		//----------------------------------------------------------------
		private void updateValue()
		{
			var dt = Statics.unscaledFixedDeltaT();
			if (0 < leftTime_)
			{
				if (dt < leftTime_)
				{
					// Linear step: with `current_` 0, `target_` 10, `leftTime_` 0.4 and `dt` 0.1
					// this gives 2.5 and then 5, reaching 10 as `leftTime_` hits 0.
					current_ = current_ + (target_ - current_) * (dt / leftTime_);
				}
				else
				{
					current_ = target_;
				}
				leftTime_ = leftTime_ - dt;
			}
			else
			{
				// With no time left, jumps straight to the target, e.g. after an immediate update.
				current_ = target_;
			}
			current_ = clamp(current_, 0, limit_);
		}

		private IEnumerator process(IObserver<double> obs, CancellationToken cancel)
		{
			// Loops until the amount reaches the limit. A target below the limit keeps it running
			// until cancelled.
			while (Math.Abs(current_ - limit_) > double.Epsilon)
			{
				if (cancel.IsCancellationRequested)
				{
					yield break;
				}
				updateValue();
				ValueProperty.Value = Value;
				obs.OnNext(Value);
				yield return null;
			}

			// Snaps exactly to the limit so the final emitted fraction is 1.
			current_ = limit_;
			obs.OnNext(Value);
			obs.OnCompleted();
		}
	}
}
