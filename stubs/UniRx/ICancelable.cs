// Stand-in for UniRx's UniRx.ICancelable: a disposable that tells whether it was disposed.
namespace UniRx
{
    public interface ICancelable : System.IDisposable
    {
        bool IsDisposed { get; }
    }
}
