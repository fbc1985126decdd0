// Stand-in for UniRx's UniRx.Subject<T>: passes what it receives to every current observer; after
// OnError/OnCompleted, late subscribers get that end at once.
using System;
using System.Collections.Generic;

namespace UniRx
{
    public sealed class Subject<T> : IObservable<T>, IObserver<T>, IDisposable
    {
        readonly object gate = new object();
        List<IObserver<T>> observers = new List<IObserver<T>>();
        bool stopped;
        Exception error;

        IObserver<T>[] Snapshot() { lock (gate) return observers.ToArray(); }

        public void OnNext(T value)
        {
            if (stopped) return;
            foreach (var o in Snapshot()) o.OnNext(value);
        }

        public void OnError(Exception e)
        {
            IObserver<T>[] list;
            lock (gate)
            {
                if (stopped) return;
                stopped = true;
                error = e;
                list = observers.ToArray();
                observers.Clear();
            }
            foreach (var o in list) o.OnError(e);
        }

        public void OnCompleted()
        {
            IObserver<T>[] list;
            lock (gate)
            {
                if (stopped) return;
                stopped = true;
                list = observers.ToArray();
                observers.Clear();
            }
            foreach (var o in list) o.OnCompleted();
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            lock (gate)
            {
                if (!stopped)
                {
                    observers.Add(observer);
                    return Disposable.Create(() => { lock (gate) observers.Remove(observer); });
                }
            }
            if (error != null) observer.OnError(error); else observer.OnCompleted();
            return Disposable.Empty;
        }

        /// <summary>
        /// Unlike UniRx, where a Subscribe after Dispose throws ObjectDisposedException, this
        /// stub's Dispose only stops the subject, so a later subscriber gets OnCompleted at once.
        /// </summary>
        public void Dispose()
        {
            lock (gate) { stopped = true; observers.Clear(); }
        }
    }
}
