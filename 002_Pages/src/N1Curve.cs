/*
 * Shapes a value into 0..1. calc clamps x to 0..maxX, scales it to 0..1, applies the chosen curve
 * and lifts the result so it runs from n up to 1.
 */
using UnityEngine;

internal static class N1Curve
{
    public delegate float Func01( float x );

    private static Func01 lrp;

	public static float calc(float x, float maxX, float n, Func01 func)
	{
		n = Mathf.Clamp01(n);
		// With x 5, maxX 10 and n 0.2, line() gives 0.2 + 0.8 × 0.5 = 0.6.
		return (1f - n) * func(Mathf.Clamp(x, 0, maxX) / maxX ) + n;
	}
	public static Func01 power(float pow = 2f)
	{
		float p = Mathf.Clamp(pow, 1f, 100f);
		return delegate (float x) { return 1f - (float)Mathf.Pow(1f - x, p); };
	}
	public static Func01 line()
	{
		return delegate (float x) { return x; };
	}
	public static Func01 sphere(float pow = 1f)
	{
		float p = Mathf.Clamp(pow, 0.01f, 100f);
		return delegate (float x) { return (float)Mathf.Pow(Mathf.Sqrt(1f - (1f - x) * (1f - x)), p); };
	}
	public static Func01 cube(float pow = 1f)
	{
		float p = Mathf.Clamp(pow, 0.01f, 100f);
		return delegate (float x) { return (float)Mathf.Pow((x * x * (-2f * x + 3f)), p); };
	}

	static float clamp(float v, float min, float max)
	{
		if (v < min) return min;
		if (max < v) return max;
		return v;
	}
}
