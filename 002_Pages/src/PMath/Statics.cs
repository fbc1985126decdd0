using System;

namespace PMath
{
	/// <summary>
	/// Small numeric helpers: half-life decay, angle normalising, wrapping and safe division.
	/// </summary>
	public static class Statics
	{
		/// <summary>
		/// Share that remains after dt of a decay with the given half-life: 0.5^(dt/halfLife). A
		/// half-life of 0 or less gives 0, a jump to the target.
		/// </summary>
		public static float calcRateByHalfLife(float halfLife, float dt)
		{
			return halfLife <= 0f ? 0f : (float)Math.Pow(0.5, dt / halfLife);
		}

		/// <summary>
		/// Integral of the remaining share over 0..dt, so a velocity that decays over the frame
		/// moves the right distance.
		/// </summary>
		public static float calcRateIntegralByHalfLife(float halfLife, float dt)
		{
			return halfLife <= 0f ? 0f : (float)(halfLife / Math.Log(2.0) * (1.0 - Math.Pow(0.5, dt / halfLife)));
		}

		/// <summary> Angle in degrees brought into -180..180. </summary>
		public static float normalizeDegree(float degree)
		{
			return wrap(degree, -180f, 180f);
		}

		/// <summary> Angle in radians brought into -PI..PI. </summary>
		public static float normalizeRadian(float radian)
		{
			return wrap(radian, -(float)Math.PI, (float)Math.PI);
		}

		/// <summary> min &lt;= v &lt;= max. </summary>
		public static bool isIn(float v, float min, float max)
		{
			return min <= v && v <= max;
		}

		/// <summary> min &lt;= v &lt; max (an index against a count). </summary>
		public static bool isIn(this int v, int min, int max)
		{
			return min <= v && v < max;
		}

		/// <summary>
		/// Wraps v into min..max as on a circle, so max + 1 comes back as min + 1.
		/// </summary>
		public static float wrap(float v, float min, float max)
		{
			float width = max - min;
			if (width <= 0f)
			{
				return min;
			}
			float r = (v - min) % width;
			return (r < 0f ? r + width : r) + min;
		}

		/// <summary>
		/// Wraps v into min..max, both included, so max + 1 gives min.
		/// </summary>
		public static int wrap(int v, int min, int max)
		{
			int width = max - min + 1;
			if (width <= 0)
			{
				return min;
			}
			int r = (v - min) % width;
			return (r < 0 ? r + width : r) + min;
		}

		/// <summary> a / b, or valueOnZero when b is 0. </summary>
		public static float divSafe(float a, float b, float valueOnZero = 0f)
		{
			return b == 0f ? valueOnZero : a / b;
		}
	}
}
