// Stand-in for UniRx's UniRx.Observable (operators): Select, SelectMany, Where, First, Take, TakeWhile,
// SkipWhile, Do, Finally, Repeat, DistinctUntilChanged, Buffer, Single, Catch. An exception thrown
// by a caller's delegate becomes OnError. Single gives the one value of the source once it completes (an empty
// source, or a second value, is an error); on an error of type TException, Catch's handler's stream takes over.
using System;
using System.Collections.Generic;

namespace UniRx
{
    public static partial class Observable
    {
        public static IObservable<R> Select<T, R>(this IObservable<T> source, Func<T, R> selector)
        {
            return Create<R>(o => source.Subscribe(x =>
            {
                R r;
                try { r = selector(x); } catch (Exception e) { o.OnError(e); return; }
                o.OnNext(r);
            }, o.OnError, o.OnCompleted));
        }

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return Create<T>(o => source.Subscribe(x =>
            {
                bool pass;
                try { pass = predicate(x); } catch (Exception e) { o.OnError(e); return; }
                if (pass) o.OnNext(x);
            }, o.OnError, o.OnCompleted));
        }

        public static IObservable<R> SelectMany<T, R>(this IObservable<T> source, Func<T, IObservable<R>> selector)
        {
            return SelectMany(source, selector, (x, y) => y);
        }

        public static IObservable<R> SelectMany<T, R>(this IObservable<T> source, IObservable<R> other)
        {
            return SelectMany(source, _ => other, (x, y) => y);
        }

        public static IObservable<R> SelectMany<T, C, R>(this IObservable<T> source, Func<T, IObservable<C>> selector, Func<T, C, R> resultSelector)
        {
            return Create<R>(o =>
            {
                var gate = new object();
                var group = new CompositeDisposable();
                int active = 1;
                Action done = () => { if (--active == 0) o.OnCompleted(); };
                var outer = new SingleAssignmentDisposable();
                group.Add(outer);
                outer.Disposable = source.Subscribe(x =>
                {
                    IObservable<C> inner;
                    try { inner = selector(x); } catch (Exception e) { lock (gate) o.OnError(e); return; }
                    active++;
                    var d = new SingleAssignmentDisposable();
                    group.Add(d);
                    d.Disposable = inner.Subscribe(y =>
                    {
                        R r;
                        try { r = resultSelector(x, y); } catch (Exception e) { lock (gate) o.OnError(e); return; }
                        lock (gate) o.OnNext(r);
                    }, e => { lock (gate) o.OnError(e); }, () => { lock (gate) done(); group.Remove(d); });
                }, e => { lock (gate) o.OnError(e); }, () => { lock (gate) done(); });
                return group;
            });
        }

        public static IObservable<T> First<T>(this IObservable<T> source)
        {
            // Published before the value goes on: a source completed by the observer's own reaction to it is not empty.
            return Create<T>(o =>
            {
                var published = false;
                return source.Subscribe(x => { if (published) return; published = true; o.OnNext(x); o.OnCompleted(); }, o.OnError,
                    () => { if (!published) o.OnError(new InvalidOperationException("sequence is empty")); });
            });
        }

        public static IObservable<T> First<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return source.Where(predicate).First();
        }

        public static IObservable<T> Take<T>(this IObservable<T> source, int count)
        {
            // A negative count is taken here as no values, and the stream ends only when the
            // source completes; UniRx throws ArgumentOutOfRangeException for it.
            if (count == 0) return Empty<T>();
            return Create<T>(o =>
            {
                int left = count;
                return source.Subscribe(x =>
                {
                    if (left <= 0) return;
                    left--;
                    o.OnNext(x);
                    if (left == 0) o.OnCompleted();
                }, o.OnError, o.OnCompleted);
            });
        }

        public static IObservable<T> TakeWhile<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return Create<T>(o => source.Subscribe(x =>
            {
                bool pass;
                try { pass = predicate(x); } catch (Exception e) { o.OnError(e); return; }
                if (pass) o.OnNext(x); else o.OnCompleted();
            }, o.OnError, o.OnCompleted));
        }

        public static IObservable<T> SkipWhile<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return Create<T>(o =>
            {
                bool open = false;
                return source.Subscribe(x =>
                {
                    if (!open)
                    {
                        try { open = !predicate(x); } catch (Exception e) { o.OnError(e); return; }
                    }
                    if (open) o.OnNext(x);
                }, o.OnError, o.OnCompleted);
            });
        }

        public static IObservable<T> Do<T>(this IObservable<T> source, Action<T> onNext)
        {
            return Create<T>(o => source.Subscribe(x =>
            {
                try { onNext(x); } catch (Exception e) { o.OnError(e); return; }
                o.OnNext(x);
            }, o.OnError, o.OnCompleted));
        }

        public static IObservable<T> Finally<T>(this IObservable<T> source, Action finallyAction)
        {
            return Create<T>(o =>
            {
                IDisposable d;
                try { d = source.Subscribe(o); }
                catch { finallyAction(); throw; }
                return Disposable.Create(() => { try { d.Dispose(); } finally { finallyAction(); } });
            });
        }

        // Subscribes again each time the source completes.
        public static IObservable<T> Repeat<T>(this IObservable<T> source)
        {
            return Create<T>(o =>
            {
                var serial = new SerialDisposable();
                Action run = null;
                run = () =>
                {
                    if (serial.IsDisposed) return;
                    var d = new SingleAssignmentDisposable();
                    serial.Disposable = d;
                    d.Disposable = source.Subscribe(o.OnNext, o.OnError, () => run());
                };
                run();
                return serial;
            });
        }

        public static IObservable<T> DistinctUntilChanged<T>(this IObservable<T> source)
        {
            return Create<T>(o =>
            {
                bool has = false;
                T last = default(T);
                return source.Subscribe(x =>
                {
                    if (has && EqualityComparer<T>.Default.Equals(last, x)) return;
                    has = true;
                    last = x;
                    o.OnNext(x);
                }, o.OnError, o.OnCompleted);
            });
        }

        public static IObservable<IList<T>> Buffer<T>(this IObservable<T> source, int count, int skip)
        {
            return Create<IList<T>>(o =>
            {
                var windows = new List<List<T>>();
                int index = 0;
                return source.Subscribe(x =>
                {
                    // A skip of 0 throws DivideByZeroException here at the first value, and a
                    // count of 0 never fills a window, so windows are only sent at completion;
                    // UniRx throws ArgumentOutOfRangeException at the call for a count or skip
                    // under 1.
                    if (index++ % skip == 0) windows.Add(new List<T>(count));
                    foreach (var w in windows) w.Add(x);
                    if (windows.Count > 0 && windows[0].Count == count)
                    {
                        var full = windows[0];
                        windows.RemoveAt(0);
                        o.OnNext(full);
                    }
                }, o.OnError, () =>
                {
                    foreach (var w in windows) if (w.Count > 0) o.OnNext(w);
                    o.OnCompleted();
                });
            });
        }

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

        public static IObservable<T> Catch<T, TException>(this IObservable<T> source, Func<TException, IObservable<T>> errorHandler)
            where TException : Exception
        {
            return Create<T>(o =>
            {
                var serial = new SerialDisposable();
                var first = new SingleAssignmentDisposable();
                serial.Disposable = first;
                first.Disposable = source.Subscribe(o.OnNext, e =>
                {
                    var error = e as TException;
                    if (error == null) { o.OnError(e); return; }
                    IObservable<T> next;
                    try { next = errorHandler(error); } catch (Exception ex) { o.OnError(ex); return; }
                    serial.Disposable = next.Subscribe(o);
                }, o.OnCompleted);
                return serial;
            });
        }
    }
}
