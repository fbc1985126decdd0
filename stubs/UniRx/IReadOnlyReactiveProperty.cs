// Stand-in for UniRx's UniRx.IReadOnlyReactiveProperty<T>: a current value that is also a stream of its changes.
namespace UniRx
{
    public interface IReadOnlyReactiveProperty<T> : IObservable<T>
    {
        T Value { get; }
    }
}
