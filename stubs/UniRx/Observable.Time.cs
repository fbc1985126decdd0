// Stand-in for UniRx's UniRx.Observable (time): Timer, Delay, Throttle, ThrottleFirst, Timeout, measured in
// the Unity stand-in's game time (Time.time), checked at every Update of the frame loop.
using System;
using UnityEngine;

namespace UniRx
{
    public static partial class Observable
    {
        // Runs action once, at the first Update at which `delay` of game time has passed since now.
        internal static IDisposable AfterTime(TimeSpan delay, Action action)
        {
            float due = Time.time + (float)delay.TotalSeconds;
            var d = new SingleAssignmentDisposable();
            d.Disposable = OnTick(FrameCountType.Update, () =>
            {
                if (Time.time < due) return;
                d.Dispose();
                action();
            });
            return d;
        }

        public static IObservable<long> Timer(TimeSpan dueTime)
        {
            return Create<long>(o => AfterTime(dueTime, () => { o.OnNext(0); o.OnCompleted(); }));
        }

        public static IObservable<T> Delay<T>(this IObservable<T> source, TimeSpan dueTime)
        {
            return Create<T>(o =>
            {
                var group = new CompositeDisposable();
                group.Add(source.Subscribe(
                    x => group.Add(AfterTime(dueTime, () => o.OnNext(x))),
                    o.OnError,
                    () => group.Add(AfterTime(dueTime, o.OnCompleted))));
                return group;
            });
        }

        public static IObservable<T> Throttle<T>(this IObservable<T> source, TimeSpan dueTime)
        {
            return Debounce(source, action => AfterTime(dueTime, action));
        }

        public static IObservable<T> ThrottleFirst<T>(this IObservable<T> source, TimeSpan dueTime)
        {
            return Create<T>(o =>
            {
                float open = float.MinValue;
                return source.Subscribe(x =>
                {
                    if (Time.time < open) return;
                    open = Time.time + (float)dueTime.TotalSeconds;
                    o.OnNext(x);
                }, o.OnError, o.OnCompleted);
            });
        }

        // Fails with TimeoutException when no value arrives within dueTime of the subscription or of the last value.
        public static IObservable<T> Timeout<T>(this IObservable<T> source, TimeSpan dueTime)
        {
            return Create<T>(o =>
            {
                var timer = new SerialDisposable();
                var subscription = new SingleAssignmentDisposable();
                Action arm = () => timer.Disposable = AfterTime(dueTime, () =>
                {
                    subscription.Dispose();
                    o.OnError(new TimeoutException());
                });
                arm();
                subscription.Disposable = source.Subscribe(x => { arm(); o.OnNext(x); },
                    e => { timer.Dispose(); o.OnError(e); }, () => { timer.Dispose(); o.OnCompleted(); });
                return new CompositeDisposable(timer, subscription);
            });
        }
    }
}
