// Stand-in for UniRx's Observable.Single: the one value of the source once it completes; an empty source,
// or a second value, is an error.
using System;

namespace UniRx
{
    public static partial class Observable
    {
        public static IObservable<T> Single<T>(this IObservable<T> source)
        {
            return Create<T>(o =>
            {
                var has = false;
                var value = default(T);
                return source.Subscribe(x =>
                {
                    if (has) { o.OnError(new InvalidOperationException("sequence contains more than one element")); return; }
                    has = true;
                    value = x;
                }, o.OnError, () =>
                {
                    if (!has) { o.OnError(new InvalidOperationException("sequence is empty")); return; }
                    o.OnNext(value);
                    o.OnCompleted();
                });
            });
        }
    }
}
