// Stand-in for UniRx's UniRx.Observable (coroutines): FromCoroutine runs an IEnumerator as a Unity coroutine
// on the MainThreadDispatcher; FromMicroCoroutine steps it once a frame from the frame loop; both stop when
// the subscription is disposed (the CancellationToken then reports it). ToObservable and SelectMany take
// coroutines the same way; ToYieldInstruction and StartAsCoroutine wait for a stream in a coroutine, or for another
// coroutine run on the MainThreadDispatcher (Login.cs waits so for its account check).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UniRx
{
    public static partial class Observable
    {
        // Coroutine of Unity's stand-in: inner's yields pass through; stops when cancel is disposed.
        static IEnumerator Guard(IEnumerator inner, ICancelable cancel, Action<Exception> onError, Action onYield, Action onEnd)
        {
            while (!cancel.IsDisposed)
            {
                bool has;
                try { has = inner.MoveNext(); } catch (Exception e) { onError(e); yield break; }
                if (!has) break;
                if (onYield != null) onYield();
                yield return inner.Current;
            }
            if (!cancel.IsDisposed && onEnd != null) onEnd();
        }

        static IObservable<T> RunCoroutine<T>(Func<IObserver<T>, CancellationToken, IEnumerator> coroutine, Action<IObserver<T>> onYield, Action<IObserver<T>> onEnd)
        {
            return Create<T>(o =>
            {
                var cancel = new BooleanDisposable();
                var handle = MainThreadDispatcher.Run(Guard(coroutine(o, new CancellationToken(cancel)), cancel, o.OnError,
                    onYield == null ? null : (Action)(() => onYield(o)), onEnd == null ? null : (Action)(() => onEnd(o))));
                // The coroutine may be the caller (it ended the stream), so it is stopped outside its own step.
                return Disposable.Create(() => { cancel.Dispose(); UnityEngine.EngineLoop.Post(() => MainThreadDispatcher.Stop(handle)); });
            });
        }

        static IObservable<Unit> RunCoroutine(Func<CancellationToken, IEnumerator> coroutine, bool publishEveryYield)
        {
            Action<IObserver<Unit>> next = o => o.OnNext(Unit.Default);
            return RunCoroutine<Unit>((o, cancel) => coroutine(cancel), publishEveryYield ? next : null,
                o => { if (!publishEveryYield) o.OnNext(Unit.Default); o.OnCompleted(); });
        }

        public static IObservable<Unit> FromCoroutine(Func<IEnumerator> coroutine, bool publishEveryYield = false)
        {
            return RunCoroutine(cancel => coroutine(), publishEveryYield);
        }

        public static IObservable<Unit> FromCoroutine(Func<CancellationToken, IEnumerator> coroutine, bool publishEveryYield = false)
        {
            return RunCoroutine(coroutine, publishEveryYield);
        }

        public static IObservable<Unit> FromCoroutine<T>(Func<CancellationToken, IEnumerator> coroutine, bool publishEveryYield = false)
        {
            return RunCoroutine(coroutine, publishEveryYield);
        }

        public static IObservable<T> FromCoroutine<T>(Func<IObserver<T>, IEnumerator> coroutine)
        {
            return RunCoroutine<T>((o, cancel) => coroutine(o), null, null);
        }

        public static IObservable<T> FromCoroutine<T>(Func<IObserver<T>, CancellationToken, IEnumerator> coroutine)
        {
            return RunCoroutine(coroutine, null, null);
        }

        public static IObservable<Unit> ToObservable(this IEnumerator coroutine)
        {
            return FromCoroutine(() => coroutine);
        }

        public static IObservable<Unit> SelectMany<T>(this IObservable<T> source, IEnumerator coroutine)
        {
            return source.SelectMany(FromCoroutine(() => coroutine));
        }

        public static IObservable<Unit> SelectMany<T>(this IObservable<T> source, Func<IEnumerator> selector)
        {
            return source.SelectMany(FromCoroutine(selector));
        }

        public static IObservable<Unit> SelectMany<T>(this IObservable<T> source, Func<T, IEnumerator> selector, bool publishEveryYield)
        {
            return source.SelectMany(x => FromCoroutine(() => selector(x), publishEveryYield));
        }

        // Steps the routine at once and then at every tick; a yielded IEnumerator is stepped in place until it ends.
        static IObservable<T> RunMicroCoroutine<T>(Func<IObserver<T>, CancellationToken, IEnumerator> coroutine, FrameCountType type, bool publishUnitAtEnd)
        {
            return Create<T>(o =>
            {
                var cancel = new BooleanDisposable();
                var stack = new Stack<IEnumerator>();
                stack.Push(coroutine(o, new CancellationToken(cancel)));
                var tick = new SingleAssignmentDisposable();
                Action step = () =>
                {
                    while (!cancel.IsDisposed && stack.Count > 0)
                    {
                        var top = stack.Peek();
                        bool has;
                        try { has = top.MoveNext(); } catch (Exception e) { tick.Dispose(); o.OnError(e); return; }
                        if (!has) { stack.Pop(); continue; }
                        var nested = top.Current as IEnumerator;
                        if (nested != null) { stack.Push(nested); continue; }
                        return;
                    }
                    tick.Dispose();
                    if (!cancel.IsDisposed && publishUnitAtEnd)
                    {
                        o.OnNext((T)(object)Unit.Default);
                        o.OnCompleted();
                    }
                };
                step();
                if (stack.Count > 0 && !cancel.IsDisposed) tick.Disposable = OnTick(type, step);
                return new CompositeDisposable(cancel, tick);
            });
        }

        public static IObservable<Unit> FromMicroCoroutine(Func<IEnumerator> coroutine, FrameCountType frameCountType = FrameCountType.Update)
        {
            return RunMicroCoroutine<Unit>((o, cancel) => coroutine(), frameCountType, true);
        }

        public static IObservable<Unit> FromMicroCoroutine(Func<CancellationToken, IEnumerator> coroutine, FrameCountType frameCountType = FrameCountType.Update)
        {
            return RunMicroCoroutine<Unit>((o, cancel) => coroutine(cancel), frameCountType, true);
        }

        public static IObservable<Unit> FromMicroCoroutine(Func<IObserver<Unit>, CancellationToken, IEnumerator> coroutine, FrameCountType frameCountType = FrameCountType.Update)
        {
            return RunMicroCoroutine(coroutine, frameCountType, false);
        }

        public static IObservable<T> FromMicroCoroutine<T>(Func<IObserver<T>, IEnumerator> coroutine, FrameCountType frameCountType = FrameCountType.Update)
        {
            return RunMicroCoroutine<T>((o, cancel) => coroutine(o), frameCountType, false);
        }

        public static IObservable<T> FromMicroCoroutine<T>(Func<IObserver<T>, CancellationToken, IEnumerator> coroutine, FrameCountType frameCountType = FrameCountType.Update)
        {
            return RunMicroCoroutine(coroutine, frameCountType, false);
        }

        public static ObservableYieldInstruction<T> ToYieldInstruction<T>(this IObservable<T> source)
        {
            return new ObservableYieldInstruction<T>(source, true, default(CancellationToken));
        }

        public static ObservableYieldInstruction<T> ToYieldInstruction<T>(this IObservable<T> source, CancellationToken cancel)
        {
            return new ObservableYieldInstruction<T>(source, true, cancel);
        }

        public static ObservableYieldInstruction<T> ToYieldInstruction<T>(this IObservable<T> source, bool throwOnError)
        {
            return new ObservableYieldInstruction<T>(source, throwOnError, default(CancellationToken));
        }

        public static ObservableYieldInstruction<T> ToYieldInstruction<T>(this IObservable<T> source, bool throwOnError, CancellationToken cancel)
        {
            return new ObservableYieldInstruction<T>(source, throwOnError, cancel);
        }

        public static IEnumerator StartAsCoroutine<T>(this IObservable<T> source, CancellationToken cancel = default(CancellationToken))
        {
            return StartAsCoroutine(source, null, null, cancel);
        }

        public static IEnumerator StartAsCoroutine<T>(this IObservable<T> source, Action<T> onResult, CancellationToken cancel = default(CancellationToken))
        {
            return StartAsCoroutine(source, onResult, null, cancel);
        }

        public static IEnumerator ToCoroutine<T>(this IObservable<T> source) { return StartAsCoroutine(source); }

        // Waits a frame at a time for the last value; an error goes to onError, or is thrown when there is none.
        public static IEnumerator StartAsCoroutine<T>(this IObservable<T> source, Action<T> onResult, Action<Exception> onError, CancellationToken cancel = default(CancellationToken))
        {
            var wait = new ObservableYieldInstruction<T>(source, false, cancel);
            while (wait.MoveNext()) yield return null;
            if (wait.HasError)
            {
                if (onError == null) throw wait.Error;
                onError(wait.Error);
            }
            else if (wait.HasResult && onResult != null) onResult(wait.Result);
        }

        public static ObservableYieldInstruction<Unit> ToYieldInstruction(this IEnumerator coroutine)
        {
            return coroutine.ToObservable().ToYieldInstruction();
        }
    }
}
