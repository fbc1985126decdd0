// Stand-in for UniRx's UniRx.Observable (threads): Start on a scheduler (a pool thread by default) and ObserveOnMainThread.
using System;

namespace UniRx
{
    public static partial class Observable
    {
        public static IObservable<Unit> Start(Action action) { return Start(action, Scheduler.ThreadPool); }

        public static IObservable<T> Start<T>(Func<T> function) { return Start(function, Scheduler.ThreadPool); }

        public static IObservable<Unit> Start(Action action, IScheduler scheduler)
        {
            return Start(() => { action(); return Unit.Default; }, scheduler);
        }

        public static IObservable<T> Start<T>(Func<T> function, IScheduler scheduler)
        {
            return Create<T>(o => scheduler.Schedule(() =>
            {
                T result;
                try { result = function(); } catch (Exception e) { o.OnError(e); return; }
                o.OnNext(result);
                o.OnCompleted();
            }));
        }

        // Every notification is passed on at the next frame of the main loop.
        public static IObservable<T> ObserveOnMainThread<T>(this IObservable<T> source)
        {
            return Create<T>(o =>
            {
                var cancel = new BooleanDisposable();
                Action<Action> post = a => UnityEngine.EngineLoop.Post(() => { if (!cancel.IsDisposed) a(); });
                var d = source.Subscribe(x => post(() => o.OnNext(x)), e => post(() => o.OnError(e)), () => post(o.OnCompleted));
                return new CompositeDisposable(cancel, d);
            });
        }
    }
}
