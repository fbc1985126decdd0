// Stand-in for UniRx's UniRx.BooleanDisposable: a flag that Dispose sets.
namespace UniRx
{
    public sealed class BooleanDisposable : ICancelable
    {
        public bool IsDisposed { get; private set; }
        public void Dispose() { IsDisposed = true; }
    }
}
