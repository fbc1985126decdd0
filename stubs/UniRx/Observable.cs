// Stand-in for UniRx's UniRx.Observable (creation): Create, Return, ReturnUnit, Empty, Throw, Never, Defer,
// ToObservable. Every stream is built on Create, whose observer stops and detaches at the first end.
using System;
using System.Collections.Generic;

namespace UniRx
{
    public static partial class Observable
    {
        public static IObservable<T> Create<T>(Func<IObserver<T>, IDisposable> subscribe)
        {
            return new AnonymousObservable<T>(subscribe);
        }

        public static IObservable<T> Return<T>(T value)
        {
            return Create<T>(o => { o.OnNext(value); o.OnCompleted(); return Disposable.Empty; });
        }

        public static IObservable<Unit> ReturnUnit() { return Return(Unit.Default); }

        public static IObservable<T> Empty<T>()
        {
            return Create<T>(o => { o.OnCompleted(); return Disposable.Empty; });
        }

        public static IObservable<T> Throw<T>(Exception error)
        {
            return Create<T>(o => { o.OnError(error); return Disposable.Empty; });
        }

        public static IObservable<T> Never<T>() { return Create<T>(o => Disposable.Empty); }

        public static IObservable<T> Defer<T>(Func<IObservable<T>> factory)
        {
            return Create<T>(o => factory().Subscribe(o));
        }

        public static IObservable<T> ToObservable<T>(this IEnumerable<T> source)
        {
            return Create<T>(o =>
            {
                var cancel = new BooleanDisposable();
                foreach (var x in source)
                {
                    if (cancel.IsDisposed) break;
                    o.OnNext(x);
                }
                o.OnCompleted();
                return cancel;
            });
        }

        sealed class AnonymousObservable<T> : IObservable<T>
        {
            readonly Func<IObserver<T>, IDisposable> subscribe;
            public AnonymousObservable(Func<IObserver<T>, IDisposable> subscribe) { this.subscribe = subscribe; }

            public IDisposable Subscribe(IObserver<T> observer)
            {
                var subscription = new SingleAssignmentDisposable();
                var detach = new AutoDetachObserver<T>(observer, subscription);
                IDisposable inner;
                try { inner = subscribe(detach); }
                catch (Exception e) { detach.OnError(e); inner = null; }
                subscription.Disposable = inner ?? Disposable.Empty;
                return subscription;
            }
        }

        sealed class AutoDetachObserver<T> : IObserver<T>
        {
            readonly IObserver<T> observer;
            readonly IDisposable subscription;
            volatile bool stopped;

            public AutoDetachObserver(IObserver<T> observer, IDisposable subscription)
            {
                this.observer = observer;
                this.subscription = subscription;
            }

            // An observer that throws on a value is detached before the exception goes on.
            public void OnNext(T value)
            {
                if (stopped) return;
                try { observer.OnNext(value); } catch { subscription.Dispose(); throw; }
            }

            public void OnError(Exception error)
            {
                if (stopped) return;
                stopped = true;
                try { observer.OnError(error); } finally { subscription.Dispose(); }
            }

            public void OnCompleted()
            {
                if (stopped) return;
                stopped = true;
                try { observer.OnCompleted(); } finally { subscription.Dispose(); }
            }
        }
    }
}
