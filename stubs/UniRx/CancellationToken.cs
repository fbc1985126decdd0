// Stand-in for UniRx's UniRx.CancellationToken: reports cancellation once its ICancelable is disposed.
namespace UniRx
{
    public struct CancellationToken
    {
        readonly ICancelable source;

        public CancellationToken(ICancelable source) { this.source = source; }

        public bool IsCancellationRequested { get { return source != null && source.IsDisposed; } }
    }
}
