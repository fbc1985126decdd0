// Stand-in for UniRx's UniRx.ObservableYieldInstruction<T>: subscribes at once and, yielded from a coroutine,
// waits until the stream ends; holds the last value or the error. Disposing it (or the token) cancels the wait.
using System;
using System.Collections;

namespace UniRx
{
    /// <summary>
    /// MoveNext keeps the coroutine waiting while the stream runs, disposes the subscription on a
    /// cancel request, and at the end returns false, throwing the error first when throwOnError is
    /// set.
    /// </summary>
    public class ObservableYieldInstruction<T> : IEnumerator, IDisposable
    {
        readonly bool throwOnError;
        readonly CancellationToken cancel;
        readonly IDisposable subscription;
        volatile bool done;
        T result;

        public ObservableYieldInstruction(IObservable<T> source, bool throwOnError, CancellationToken cancel)
        {
            this.throwOnError = throwOnError;
            this.cancel = cancel;
            subscription = source.Subscribe(x => { HasResult = true; result = x; },
                e => { Error = e; done = true; }, () => done = true);
        }

        public bool HasError { get { return Error != null; } }
        public bool HasResult { get; private set; }
        public bool IsCanceled { get; private set; }
        public bool IsDone { get { return done || IsCanceled; } }
        public T Result { get { return result; } }
        public Exception Error { get; private set; }

        public bool MoveNext()
        {
            if (!done && cancel.IsCancellationRequested) Dispose();
            if (IsCanceled) return false;
            if (!done) return true;
            if (HasError && throwOnError) throw Error;
            return false;
        }

        public object Current { get { return null; } }

        public void Reset() { throw new NotSupportedException(); }

        public void Dispose()
        {
            if (done || IsCanceled) return;
            IsCanceled = true;
            subscription.Dispose();
        }
    }
}
