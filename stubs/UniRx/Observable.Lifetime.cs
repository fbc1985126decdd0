// Stand-in for UniRx's UniRx.Observable (lifetime): TakeUntilDestroy ends a stream with a GameObject's OnDestroy.
using System;
using UnityEngine;
using UniRx.Triggers;

namespace UniRx
{
    public static partial class Observable
    {
        static IObservable<T> TakeUntil<T, U>(this IObservable<T> source, IObservable<U> other)
        {
            return Create<T>(o =>
            {
                var stop = other.Subscribe(_ => o.OnCompleted(), o.OnError, () => { });
                return new CompositeDisposable(stop, source.Subscribe(o));
            });
        }

        public static IObservable<T> TakeUntilDestroy<T>(this IObservable<T> source, GameObject target)
        {
            return source.TakeUntil(target.OnDestroyAsObservable());
        }

        public static IObservable<T> TakeUntilDestroy<T>(this IObservable<T> source, Component target)
        {
            return source.TakeUntil(target.OnDestroyAsObservable());
        }
    }
}
