// Stand-in for the IEnumerable helpers that the code reaches through `using UniRx;`: Do runs the action on each
// element at once; AsSafeEnumerable reads a missing (null) sequence as an empty one.
using System;
using System.Collections.Generic;

namespace UniRx
{
    public static class EnumerableExtensions
    {
        public static void Do<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var x in source) action(x);
        }

        public static IEnumerable<T> AsSafeEnumerable<T>(this IEnumerable<T> source)
        {
            if (source == null) yield break;
            foreach (var x in source) yield return x;
        }
    }
}
