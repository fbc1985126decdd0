// Stand-in for UniRx's UniRx.Observable (combining): WhenAll, Zip, CombineLatest, Concat, Merge, Amb.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UniRx
{
    public static partial class Observable
    {
        // Subscribes to every source; onValue(index, value) and onEnd(index) run under one lock.
        static IDisposable SubscribeAll<T>(IObservable<T>[] sources, IObserver<IList<T>> o, Action<int, T> onValue, Action<int> onEnd)
        {
            var gate = new object();
            var group = new CompositeDisposable();
            for (int i = 0; i < sources.Length; i++)
            {
                int index = i;
                group.Add(sources[i].Subscribe(x => { lock (gate) onValue(index, x); },
                    e => { lock (gate) o.OnError(e); }, () => { lock (gate) onEnd(index); }));
            }
            return group;
        }

        public static IObservable<T[]> WhenAll<T>(params IObservable<T>[] sources)
        {
            if (sources.Length == 0) return Return(new T[0]);
            return Create<T[]>(o =>
            {
                var values = new T[sources.Length];
                var done = new bool[sources.Length];
                int left = sources.Length;
                var list = Observer.Create<IList<T>>(_ => { }, o.OnError, Observer.Nop);
                return SubscribeAll(sources, list, (i, x) => values[i] = x, i =>
                {
                    if (done[i]) return;
                    done[i] = true;
                    if (--left == 0) { o.OnNext(values); o.OnCompleted(); }
                });
            });
        }

        public static IObservable<T[]> WhenAll<T>(this IEnumerable<IObservable<T>> sources) { return WhenAll(sources.ToArray()); }

        public static IObservable<Unit> WhenAll(params IObservable<Unit>[] sources)
        {
            return WhenAll<Unit>(sources).Select(_ => Unit.Default);
        }

        public static IObservable<Unit> WhenAll(this IEnumerable<IObservable<Unit>> sources) { return WhenAll(sources.ToArray()); }

        public static IObservable<IList<T>> Zip<T>(params IObservable<T>[] sources)
        {
            return Create<IList<T>>(o =>
            {
                var queues = sources.Select(_ => new Queue<T>()).ToArray();
                var ended = new bool[sources.Length];
                return SubscribeAll(sources, o, (i, x) =>
                {
                    queues[i].Enqueue(x);
                    if (queues.All(q => q.Count > 0)) o.OnNext(queues.Select(q => q.Dequeue()).ToList());
                    if (Enumerable.Range(0, queues.Length).Any(k => ended[k] && queues[k].Count == 0)) o.OnCompleted();
                }, i =>
                {
                    ended[i] = true;
                    if (queues[i].Count == 0) o.OnCompleted();
                });
            });
        }

        public static IObservable<R> Zip<L, M, R>(this IObservable<L> left, IObservable<M> right, Func<L, M, R> selector)
        {
            return Zip(left.Select(x => (object)x), right.Select(x => (object)x)).Select(l => selector((L)l[0], (M)l[1]));
        }

        public static IObservable<R> Zip<A, B, C, R>(this IObservable<A> a, IObservable<B> b, IObservable<C> c, Func<A, B, C, R> selector)
        {
            return Zip(a.Select(x => (object)x), b.Select(x => (object)x), c.Select(x => (object)x))
                .Select(l => selector((A)l[0], (B)l[1], (C)l[2]));
        }

        public static IObservable<IList<T>> CombineLatest<T>(params IObservable<T>[] sources)
        {
            return Create<IList<T>>(o =>
            {
                var values = new T[sources.Length];
                var has = new bool[sources.Length];
                var ended = new bool[sources.Length];
                return SubscribeAll(sources, o, (i, x) =>
                {
                    values[i] = x;
                    has[i] = true;
                    if (has.All(h => h)) o.OnNext(values.ToList());
                }, i =>
                {
                    ended[i] = true;
                    if (!has[i] || ended.All(e => e)) o.OnCompleted();
                });
            });
        }

        public static IObservable<IList<T>> CombineLatest<T>(this IEnumerable<IObservable<T>> sources) { return CombineLatest(sources.ToArray()); }

        public static IObservable<R> CombineLatest<A, B, C, D, R>(this IObservable<A> a, IObservable<B> b, IObservable<C> c, IObservable<D> d,
            Func<A, B, C, D, R> selector)
        {
            return CombineLatest(a.Select(x => (object)x), b.Select(x => (object)x), c.Select(x => (object)x), d.Select(x => (object)x))
                .Select(l => selector((A)l[0], (B)l[1], (C)l[2], (D)l[3]));
        }

        public static IObservable<T> Concat<T>(this IObservable<T> first, params IObservable<T>[] seconds)
        {
            return Enumerable.Concat(new[] { first }, seconds).ToObservable().Concat();
        }

        // Subscribes to each inner stream once the one before it has completed.
        public static IObservable<T> Concat<T>(this IObservable<IObservable<T>> sources)
        {
            return Create<T>(o =>
            {
                var gate = new object();
                var queue = new Queue<IObservable<T>>();
                var inner = new SerialDisposable();
                bool running = false, outerDone = false;
                Action next = null;
                next = () =>
                {
                    if (queue.Count == 0) { running = false; if (outerDone) o.OnCompleted(); return; }
                    running = true;
                    var d = new SingleAssignmentDisposable();
                    inner.Disposable = d;
                    d.Disposable = queue.Dequeue().Subscribe(o.OnNext, o.OnError, () => { lock (gate) next(); });
                };
                var outer = sources.Subscribe(x => { lock (gate) { queue.Enqueue(x); if (!running) next(); } }, o.OnError,
                    () => { lock (gate) { outerDone = true; if (!running) o.OnCompleted(); } });
                return new CompositeDisposable(outer, inner);
            });
        }

        public static IObservable<T> Merge<T>(this IEnumerable<IObservable<T>> sources) { return sources.ToObservable().SelectMany(x => x); }

        public static IObservable<T> Merge<T>(this IObservable<IObservable<T>> sources) { return sources.SelectMany(x => x); }

        public static IObservable<T> Amb<T>(this IEnumerable<IObservable<T>> sources)
        {
            return Create<T>(o =>
            {
                var gate = new object();
                var all = sources.ToArray();
                var subscriptions = new SingleAssignmentDisposable[all.Length];
                int winner = -1;
                Func<int, bool> wins = i =>
                {
                    lock (gate)
                    {
                        if (winner == -1)
                        {
                            winner = i;
                            for (int k = 0; k < subscriptions.Length; k++) if (k != i) subscriptions[k].Dispose();
                        }
                        return winner == i;
                    }
                };
                for (int i = 0; i < all.Length; i++) subscriptions[i] = new SingleAssignmentDisposable();
                for (int i = 0; i < all.Length; i++)
                {
                    int index = i;
                    subscriptions[i].Disposable = all[i].Subscribe(x => { if (wins(index)) o.OnNext(x); },
                        e => { if (wins(index)) o.OnError(e); }, () => { if (wins(index)) o.OnCompleted(); });
                }
                return new CompositeDisposable(subscriptions);
            });
        }
    }
}
