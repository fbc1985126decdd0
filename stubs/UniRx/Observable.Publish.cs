// Stand-in for UniRx's UniRx.Observable (sharing): Publish/RefCount.
using System;

namespace UniRx
{
    public static partial class Observable
    {
        public static IConnectableObservable<T> Publish<T>(this IObservable<T> source)
        {
            return new ConnectableObservable<T>(source);
        }

        public static IObservable<T> RefCount<T>(this IConnectableObservable<T> source)
        {
            var gate = new object();
            int count = 0;
            IDisposable connection = null;
            return Create<T>(o =>
            {
                var d = source.Subscribe(o);
                lock (gate) if (++count == 1) connection = source.Connect();
                return Disposable.Create(() =>
                {
                    d.Dispose();
                    lock (gate) if (--count == 0) { connection.Dispose(); connection = null; }
                });
            });
        }

        sealed class ConnectableObservable<T> : IConnectableObservable<T>
        {
            readonly IObservable<T> source;
            readonly Subject<T> subject = new Subject<T>();
            IDisposable connection;

            public ConnectableObservable(IObservable<T> source) { this.source = source; }

            public IDisposable Connect()
            {
                if (connection == null) connection = source.Subscribe(subject);
                return Disposable.Create(() => { var c = connection; connection = null; if (c != null) c.Dispose(); });
            }

            public IDisposable Subscribe(IObserver<T> observer) { return subject.Subscribe(observer); }
        }
    }
}
