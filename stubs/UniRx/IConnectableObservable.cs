// Stand-in for UniRx's UniRx.IConnectableObservable<T>: a shared stream that starts on Connect.
namespace UniRx
{
    public interface IConnectableObservable<T> : IObservable<T>
    {
        System.IDisposable Connect();
    }
}
