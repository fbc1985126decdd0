using UnityEngine;

namespace PMath
{
	/// <summary>
	/// Bezier curve through all the given control points (degree = count - 1), by de Casteljau.
	/// </summary>
	public static class BezierCurve
	{
		/// <summary>The point at t (0: the first control point, 1: the last); none: zero.</summary>
		public static Vector3 evaluate(Vector3[] points, float t)
		{
			if (points == null || points.Length == 0) return Vector3.zero;
			var work = (Vector3[])points.Clone();
			for (int n = work.Length - 1; n > 0; --n)
			{
				for (int i = 0; i < n; ++i)
				{
					work[i] = Vector3.LerpUnclamped(work[i], work[i + 1], t);
				}
			}
			return work[0];
		}
	}
}
