using System;
using System.Collections.Generic;

namespace PLinQ
{
	/// <summary>
	/// Chained helpers: Do runs an action on each element at once; wrap keeps a value in min..max as on a circle.
	/// </summary>
	public static class Extensions
	{
		public static void Do<T>(this IEnumerable<T> source, Action<T> action)
		{
			foreach (var x in source) action(x);
		}

		public static float wrap(this float v, float min, float max)
		{
			return PMath.Statics.wrap(v, min, max);
		}
	}
}
