/*
 * Provides easing curves as Func<float, float> delegates that map a progress value t, nominally 0
 * to 1, to an eased value. A few primitive curves are private static methods. The other curves are
 * built from them with reverseFunc, which turns an ease-in into its ease-out mirror, and joinFunc,
 * which plays one curve over the first half of t and another over the second half. The derived
 * fields are static readonly initializers, and these run in declaration order. Each one must
 * therefore come after the fields it passes in, or it would see null and the guard would throw.
 */
using System;
using UnityEngine;


/// <summary>
/// アニメーションのイージング関数を提供する。
/// </summary>
public static class EasingFuncs {
	/// <summary>
	/// 2つのイージング関数を直列に連結する。
	/// </summary>
	/// <returns>A function that results from the concatenation.</returns>
	/// <param name="funcA">前半に使うイージング関数</param>
	/// <param name="funcB">後半に使うイージング関数</param>
	public static Func<float, float> joinFunc(Func<float, float> funcA, Func<float, float> funcB) {
		// These checks run once, when the joined delegate is built, not each time it is evaluated.
		if (funcA == null) { throw new System.ArgumentException("funcA is null"); }
		if (funcB == null) { throw new System.ArgumentException("funcB is null"); }

		return (t) => {
			// For t below 0.5, t is stretched to 0..1 for funcA and the result is halved; with
			// easeInQuad, t=0.25 gives 0.5^2*0.5=0.125. The second half maps t to (t-0.5)*2 and
			// adds 0.5; with easeOutQuad, t=0.75 gives 0.5+0.75*0.5=0.875. The curve is continuous
			// at 0.5 only if funcA(1)=1 and funcB(0)=0.
			if (t < 0.5f)
				return funcA(t * 2.0f) * 0.5f;
			else
				return 0.5f + funcB((t - 0.5f) * 2.0f) * 0.5f;
		};
	}

	/// <summary>
	/// イージング関数を反転させる。
	/// </summary>
	/// <returns>反転した関数</returns>
	/// <param name="func">反転元のイージング関数</param>
	public static Func<float, float> reverseFunc(Func<float, float> func) {
		if (func == null) { throw new System.ArgumentException("func is null"); }

		return (t) => {
			// This mirrors the curve through the point (0.5, 0.5). For example, easeOutQuad(0.25)
			// = 1-(0.75)^2 = 0.4375.
			return 1.0f - func(1.0f - t);
		};
	}

	/// <summary>
	/// 定数１を返す。
	/// </summary>
	/// <value>返り値１</value>
	public static readonly Func<float, float> easeOne_g = EasingCalcOne;
	/// <summary>
	/// 定数0を返す。
	/// </summary>
	/// <value>返り値0</value>
	public static readonly Func<float, float> easeZero_g = EasingCalcZero;
	/// <summary>
	/// 線形補間を返す。
	/// </summary>
	/// <value>t</value>
	public static readonly Func<float, float> easeLinear_g = EasingCalcLinear;
	/// <summary>
	/// 正弦波に沿って【減速】的な増加をする。
	/// </summary>
	public static readonly Func<float, float> easeOutSin_g = EasingCalcOutSin;
	/// <summary>
	/// 正弦波に沿って【加速】的な増加をする。
	/// </summary>
	public static readonly Func<float, float> easeInSin_g = reverseFunc(easeOutSin_g);
	/// <summary>
	/// easeInSinとeaseOutSinを連結したもの
	/// </summary>
	public static readonly Func<float, float> easeInOutSin_g = joinFunc(easeInSin_g, easeOutSin_g);
	/// <summary>
	/// 【加速】的な増加をする。
	/// </summary>
	public static readonly Func<float, float> easeInQuad_g = EasingCalcInQuad;
	/// <summary>
	/// 【減速】的な増加をする。
	/// </summary>
	public static readonly Func<float, float> easeOutQuad_g = reverseFunc(easeInQuad_g);
	/// <summary>
	/// easeInQuadとeaseOutQuadを連結したもの
	/// </summary>
	public static readonly Func<float, float> easeInOutQuad_g = joinFunc(easeInQuad_g, easeOutQuad_g);
	/// <summary>
	/// easeOutQuadとeaseInQuadを連結したもの
	/// </summary>
	public static readonly Func<float, float> easeOutInQuad_g = joinFunc(easeOutQuad_g, easeInQuad_g);
	/// <summary>
	/// 【加速】的な増加をする。
	/// </summary>
	public static readonly Func<float, float> easeInCubic_g = EasingCalcInCubic;
	/// <summary>
	/// 【減速】的な増加をする。
	/// </summary>
	public static readonly Func<float, float> easeOutCubic_g = reverseFunc(easeInCubic_g);
	/// <summary>
	/// easeInCubicとeaseOutCubicを連結したもの
	/// </summary>
	public static readonly Func<float, float> easeInOutCubic_g = joinFunc(easeInCubic_g, easeOutCubic_g);
	/// <summary>
	/// 指数関数的な【加速】をする。
	/// </summary>
	public static readonly Func<float, float> easeInExpo_g = EasingCalcInExpo;
	/// <summary>
	/// Both ends come out exact. At t=0 the value is 1-easeInExpo(1) = 1-2^0 = 0, and at t=1 it is
	/// 1 minus the guarded easeInExpo(0), which is 1.
	/// </summary>
	public static readonly Func<float, float> easeOutExpo_g = reverseFunc(easeInExpo_g);
	/// <summary>
	/// easeInExpoとeaseOutExpoを連結したもの
	/// </summary>
	public static readonly Func<float, float> easeInOutExpo_g = joinFunc(easeInExpo_g, easeOutExpo_g);
	/// <summary>
	/// 一度後退してから増加する。
	/// </summary>
	public static readonly Func<float, float> easeInBack_g = EasingCalcInBack;
	/// <summary>
	/// 目標を一度行き過ぎてから戻る。
	/// </summary>
	public static readonly Func<float, float> easeOutBack_g = reverseFunc(easeInBack_g);
	/// <summary>
	/// easeInBackとeaseOutBackを連結したもの
	/// </summary>
	public static readonly Func<float, float> easeInOutBack_g = joinFunc(easeInBack_g, easeOutBack_g);
	/// <summary>
	/// 振動しながら増加する。
	/// </summary>
	public static readonly Func<float, float> easeInElastic_g = EasingCalcInElastic;
	/// <summary>
	/// 行き過ぎて振動しながら収束する。
	/// </summary>
	public static readonly Func<float, float> easeOutElastic_g = reverseFunc(easeInElastic_g);
	/// <summary>
	/// The clamps in EasingCalcInElastic make easeInElastic(1)=1 and easeOutElastic(0)=0, so the
	/// join is continuous at t=0.5.
	/// </summary>
	public static readonly Func<float, float> easeInOutElastic_g = joinFunc(easeInElastic_g, easeOutElastic_g);

	/// <summary>
	/// easeOne_g and easeZero_g ignore t entirely and give a flat curve.
	/// </summary>
	static float EasingCalcOne(float t) {
		return 1.0f;
	}
	static float EasingCalcZero(float t) {
		return 0.0f;
	}
	static float EasingCalcLinear(float t) {
		return t;
	}
	static float EasingCalcOutSin(float t) {
		// This is a quarter sine wave: t=0 gives 0, t=0.5 gives about 0.707, and t=1 gives 1.
		return Mathf.Sin(t * Mathf.PI * 0.5f);
	}
	static float EasingCalcInQuad(float t) {
		// Inputs outside 0..1 are not clamped, so t=2 gives 4.
		return t * t;
	}
	static float EasingCalcInCubic(float t) {
		return t * t * t;
	}
	static float EasingCalcInExpo(float t) {
		// Without the guard, t=0 would give 2^-10, about 0.00098, so the curve would not start at
		// exactly 0. At t=1 the formula gives 2^0=1.
		return t <= 0.0f ? 0.0f : Mathf.Pow(2, 10 * (t - 1));
	}
	static float EasingCalcInBack(float value) {
		// At value=1 this gives 2.70158-1.70158=1. The result stays negative while value is below
		// about 0.63 (1.70158/2.70158), which produces the backward dip.
		return value * value * (2.70158f * value - 1.70158f);
	}
	static float EasingCalcInElastic(float t) {
		// Clamping both ends makes the curve hit 0 and 1 exactly. Between them the code runs a
		// sine with period 0.3 in t inside a 2^(10(t-1)) envelope.
		if (t <= 0.0f)
			return 0.0f;
		if (1.0f <= t)
			return 1.0f;

		float r = 2.0f;	//基数
		float p = 10.0f;//指数
		float c = t - 1.0f;
		// Overwriting t with c means the sine below also uses the shifted value.
		t = c;

		// As t nears 1, c nears 0 and the sine term tends to sin(-pi/2), so the value approaches 1
		// and meets the clamp.
		return -(Mathf.Pow(r, p * c) * Mathf.Sin((t * 1.0f - 0.075f) * (2.0f * Mathf.PI) / 0.3f));
	}
}
