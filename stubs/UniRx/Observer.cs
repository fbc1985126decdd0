// Stand-in for UniRx's UniRx.Observer: observers made from delegates; stop after the first OnError/OnCompleted.
using System;

namespace UniRx
{
    public static class Observer
    {
        internal static readonly Action<Exception> Throw = e => { throw e; };
        internal static readonly Action Nop = () => { };

        public static IObserver<T> Create<T>(Action<T> onNext)
        {
            return new Anonymous<T>(onNext, Throw, Nop);
        }

        public static IObserver<T> Create<T>(Action<T> onNext, Action<Exception> onError, Action onCompleted)
        {
            return new Anonymous<T>(onNext, onError, onCompleted);
        }

        sealed class Anonymous<T> : IObserver<T>
        {
            readonly Action<T> onNext;
            readonly Action<Exception> onError;
            readonly Action onCompleted;
            bool stopped;

            public Anonymous(Action<T> onNext, Action<Exception> onError, Action onCompleted)
            {
                this.onNext = onNext;
                this.onError = onError;
                this.onCompleted = onCompleted;
            }

            public void OnNext(T value) { if (!stopped) onNext(value); }
            public void OnError(Exception error) { if (stopped) return; stopped = true; onError(error); }
            public void OnCompleted() { if (stopped) return; stopped = true; onCompleted(); }
        }
    }
}
