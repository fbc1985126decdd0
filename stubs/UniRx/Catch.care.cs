// Stand-in for UniRx's Observable.Catch: on an error of type TException the handler's stream takes over.
using System;

namespace UniRx
{
    public static partial class Observable
    {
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
