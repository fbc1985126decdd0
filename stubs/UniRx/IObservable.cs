// Stand-in for UniRx's UniRx.IObservable<T> (the .NET 3.5 profile's own push-stream interface).
namespace UniRx
{
    public interface IObservable<T>
    {
        System.IDisposable Subscribe(IObserver<T> observer);
    }
}
