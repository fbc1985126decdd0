// Stand-in for the IEnumerable Do that the code reaches through `using UniRx;`: runs the action on each element at once.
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
    }
}
