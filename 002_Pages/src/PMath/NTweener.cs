/*
 * Static easing functions that share one signature: each maps a rate to a progress fraction and
 * passes it to linear, which interpolates from start to end. The In-Out variants run the In curve
 * on the first half and the Out curve on the second, each scaled to half the range, so they meet
 * at the midpoint.
 */
using System;

namespace PMath
{
	/// <summary>
	/// Easing curves: each gives the value between start and end at rate value (0..1). The
	/// Quad..Expo, Sine, Circ, Back, Bounce and Elastic curves are the usual Penner equations; the
	/// Powered ones take the power as a parameter.
	/// </summary>
	public static class NTweener
	{
		public delegate float TweenerFunc(float start, float end, float value);

		const float PI = (float)Math.PI;

		static float pow(float x, float p) { return (float)Math.Pow(x, p); }

		/// <summary>
		/// Does not clamp value, so rates outside 0..1 extrapolate; for example, start 0, end 10
		/// and value 1.5 give 15.
		/// </summary>
		public static float linear(float start, float end, float value) { return start + (end - start) * value; }

		/// <summary> Linear along the shorter way round a circle of degrees. </summary>
		public static float clerp(float start, float end, float value)
		{
			float diff = Statics.normalizeDegree(end - start);
			return start + diff * value;
		}

		public static float spring(float start, float end, float value)
		{
			// Unlike most curves here, this one clamps its rate first. The result is 1 exactly at
			// value 1, because the sine term is multiplied by (1-value)^2.2 and the outer factor
			// becomes 1.
			value = Math.Max(0f, Math.Min(1f, value));
			value = ((float)Math.Sin(value * PI * (0.2f + 2.5f * value * value * value)) * pow(1f - value, 2.2f) + value) * (1f + (1.2f * (1f - value)));
			return start + (end - start) * value;
		}

		/// <summary>
		/// The plain easeIn, easeOut and easeInOut are aliases of the quadratic curves.
		/// </summary>
		public static float easeIn(float start, float end, float value) { return easeInQuad(start, end, value); }
		public static float easeOut(float start, float end, float value) { return easeOutQuad(start, end, value); }
		public static float easeInOut(float start, float end, float value) { return easeInOutQuad(start, end, value); }

		public static float easeInQuad(float start, float end, float value) { return inOf(start, end, value, 2f); }
		public static float easeOutQuad(float start, float end, float value) { return outOf(start, end, value, 2f); }
		public static float easeInOutQuad(float start, float end, float value) { return inOutOf(start, end, value, 2f); }
		public static float easeInCubic(float start, float end, float value) { return inOf(start, end, value, 3f); }
		public static float easeOutCubic(float start, float end, float value) { return outOf(start, end, value, 3f); }
		public static float easeInOutCubic(float start, float end, float value) { return inOutOf(start, end, value, 3f); }
		public static float easeInQuart(float start, float end, float value) { return inOf(start, end, value, 4f); }
		public static float easeOutQuart(float start, float end, float value) { return outOf(start, end, value, 4f); }
		public static float easeInOutQuart(float start, float end, float value) { return inOutOf(start, end, value, 4f); }
		public static float easeInQuint(float start, float end, float value) { return inOf(start, end, value, 5f); }
		public static float easeOutQuint(float start, float end, float value) { return outOf(start, end, value, 5f); }
		public static float easeInOutQuint(float start, float end, float value) { return inOutOf(start, end, value, 5f); }

		/// <summary>
		/// power can be any exponent; for example, easeInPoweredX(0, 10, 0.5, 3) gives 10·0.125 =
		/// 1.25.
		/// </summary>
		public static float easeInPoweredX(float start, float end, float value, float power) { return inOf(start, end, value, power); }
		public static float easeOutPoweredX(float start, float end, float value, float power) { return outOf(start, end, value, power); }
		public static float easeInOutPoweredX(float start, float end, float value, float power) { return inOutOf(start, end, value, power); }

		/// <summary> power raised to the linear rate, scaled to 0..1: (power^v - 1) / (power - 1). </summary>
		public static float easeInPoweredLinear(float start, float end, float value, float power)
		{
			return linear(start, end, poweredLinear(value, power));
		}

		public static float easeOutPoweredLinear(float start, float end, float value, float power)
		{
			// Mirrors the In curve as progress 1 - f(1 - value).
			return linear(start, end, 1f - poweredLinear(1f - value, power));
		}

		public static float easeInOutPoweredLinear(float start, float end, float value, float power)
		{
			return value < 0.5f
				? linear(start, end, poweredLinear(value * 2f, power) * 0.5f)
				: linear(start, end, 1f - poweredLinear((1f - value) * 2f, power) * 0.5f);
		}

		public static float easeInSine(float start, float end, float value) { return linear(start, end, 1f - (float)Math.Cos(value * PI / 2f)); }
		public static float easeOutSine(float start, float end, float value) { return linear(start, end, (float)Math.Sin(value * PI / 2f)); }
		public static float easeInOutSine(float start, float end, float value) { return linear(start, end, -0.5f * ((float)Math.Cos(PI * value) - 1f)); }

		/// <summary>
		/// The value &lt;= 0 guard pins the start to exactly 0; the raw formula would give 2^-10 ≈
		/// 0.001 there.
		/// </summary>
		public static float easeInExpo(float start, float end, float value) { return linear(start, end, value <= 0f ? 0f : pow(2f, 10f * (value - 1f))); }
		/// <summary>
		/// In the same way, pins 1 at value &gt;= 1, where the formula would stop at 1 - 2^-10.
		/// </summary>
		public static float easeOutExpo(float start, float end, float value) { return linear(start, end, value >= 1f ? 1f : 1f - pow(2f, -10f * value)); }
		public static float easeInOutExpo(float start, float end, float value)
		{
			// Each half calls the single curve over 0..0.5, and the second half adds a 0.5 offset.
			return value < 0.5f ? linear(start, end, easeInExpo(0f, 0.5f, value * 2f)) : linear(start, end, 0.5f + easeOutExpo(0f, 0.5f, value * 2f - 1f));
		}

		/// <summary>
		/// Max(0, ...) keeps the square root defined for rates past 1.
		/// </summary>
		public static float easeInCirc(float start, float end, float value) { return linear(start, end, 1f - (float)Math.Sqrt(Math.Max(0f, 1f - value * value))); }
		/// <summary>
		/// Shifts value into -1..0 so the circle is traced from its other end.
		/// </summary>
		public static float easeOutCirc(float start, float end, float value) { value -= 1f; return linear(start, end, (float)Math.Sqrt(Math.Max(0f, 1f - value * value))); }
		public static float easeInOutCirc(float start, float end, float value)
		{
			return value < 0.5f ? linear(start, end, easeInCirc(0f, 0.5f, value * 2f)) : linear(start, end, 0.5f + easeOutCirc(0f, 0.5f, value * 2f - 1f));
		}

		/// <summary>
		/// The overshoot constant: easeInBack dips to about 10% of the range below start, near
		/// value 0.42.
		/// </summary>
		const float BACK = 1.70158f;
		public static float easeInBack(float start, float end, float value) { return linear(start, end, value * value * ((BACK + 1f) * value - BACK)); }
		public static float easeOutBack(float start, float end, float value) { value -= 1f; return linear(start, end, value * value * ((BACK + 1f) * value + BACK) + 1f); }
		public static float easeInOutBack(float start, float end, float value)
		{
			return value < 0.5f ? linear(start, end, easeInBack(0f, 0.5f, value * 2f)) : linear(start, end, 0.5f + easeOutBack(0f, 0.5f, value * 2f - 1f));
		}

		/// <summary>
		/// Out is the base bounce; In mirrors it as 1 - bounce(1 - value).
		/// </summary>
		public static float easeOutBounce(float start, float end, float value) { return linear(start, end, bounce(value)); }
		public static float easeInBounce(float start, float end, float value) { return linear(start, end, 1f - bounce(1f - value)); }
		public static float easeInOutBounce(float start, float end, float value)
		{
			return value < 0.5f ? linear(start, end, (1f - bounce(1f - value * 2f)) * 0.5f) : linear(start, end, bounce(value * 2f - 1f) * 0.5f + 0.5f);
		}

		/// <summary> amplitude scales the overshoot (at least 1), period the length of a swing. </summary>
		public static float easeInElastic(float start, float end, float value, float amplitude, float period)
		{
			return linear(start, end, 1f - elastic(1f - value, amplitude, period));
		}

		public static float easeOutElastic(float start, float end, float value, float amplitude, float period)
		{
			return linear(start, end, elastic(value, amplitude, period));
		}

		public static float easeInOutElastic(float start, float end, float value, float amplitude, float period)
		{
			return value < 0.5f
				? linear(start, end, (1f - elastic(1f - value * 2f, amplitude, period)) * 0.5f)
				: linear(start, end, elastic(value * 2f - 1f, amplitude, period) * 0.5f + 0.5f);
		}

		/// <summary>
		/// Negative rates are clamped to zero before the power, so fractional powers never get a
		/// negative base, which Math.Pow would turn into NaN.
		/// </summary>
		static float inOf(float start, float end, float value, float p) { return linear(start, end, pow(Math.Max(0f, value), p)); }
		static float outOf(float start, float end, float value, float p) { return linear(start, end, 1f - pow(Math.Max(0f, 1f - value), p)); }
		static float inOutOf(float start, float end, float value, float p)
		{
			// For example, power 2 at value 0.25 gives 0.5^2·0.5 = 0.125; at value 0.75 the mirror
			// gives 1 - 0.125 = 0.875.
			return value < 0.5f ? linear(start, end, pow(value * 2f, p) * 0.5f) : linear(start, end, 1f - pow(Math.Max(0f, (1f - value) * 2f), p) * 0.5f);
		}

		static float poweredLinear(float v, float power)
		{
			// Power 1 would divide by zero, so it falls back to the identity. For example, power
			// 10 with v 0.5 gives (3.162 - 1) / 9 ≈ 0.24.
			return power == 1f ? v : (pow(power, v) - 1f) / (power - 1f);
		}

		static float bounce(float v)
		{
			// The first piece rises from 0 to 1 at v = 1/2.75. Each later parabola starts and ends
			// at 1 and sinks only to 0.75, 0.9375 and 0.984375, so the rebounds shrink; the last
			// piece ends at exactly 1 when v = 1.
			if (v < 1f / 2.75f) return 7.5625f * v * v;
			if (v < 2f / 2.75f) { v -= 1.5f / 2.75f; return 7.5625f * v * v + 0.75f; }
			if (v < 2.5f / 2.75f) { v -= 2.25f / 2.75f; return 7.5625f * v * v + 0.9375f; }
			v -= 2.625f / 2.75f;
			return 7.5625f * v * v + 0.984375f;
		}

		// 1 - 2^(-10v) damped sine; period 1 gives the usual 0.3 swing.
		static float elastic(float v, float amplitude, float period)
		{
			// The ends are pinned so the curve starts at exactly 0 and finishes at exactly 1.
			if (v <= 0f) return 0f;
			if (v >= 1f) return 1f;
			float p = 0.3f * period;
			// Amplitudes below 1 are raised to 1 so that Asin(1/a) stays defined.
			float a = Math.Max(1f, amplitude);
			// The phase shift makes the raw formula also 0 at v = 0, since a·sin(-asin(1/a)) = -1.
			float s = p / (2f * PI) * (float)Math.Asin(1f / a);
			return a * pow(2f, -10f * v) * (float)Math.Sin((v - s) * (2f * PI) / p) + 1f;
		}
	}
}
