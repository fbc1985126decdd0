// Stand-in for UniRx's UniRx.IObserver<T> (the .NET 3.5 profile's own observer interface).
namespace UniRx
{
    public interface IObserver<T>
    {
        void OnNext(T value);
        void OnError(System.Exception error);
        void OnCompleted();
    }
}
