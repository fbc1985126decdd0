// Stand-in for UniRx's UniRx.SingleAssignmentDisposable: holds one disposable, set once; disposing first
// makes the later assignment dispose at once.
using System;

namespace UniRx
{
    public sealed class SingleAssignmentDisposable : ICancelable
    {
        readonly object gate = new object();
        IDisposable current;
        bool assigned;

        public bool IsDisposed { get; private set; }

        public IDisposable Disposable
        {
            get { return current; }
            set
            {
                bool dispose;
                lock (gate)
                {
                    if (assigned) throw new InvalidOperationException("Disposable is already assigned.");
                    assigned = true;
                    dispose = IsDisposed;
                    if (!dispose) current = value;
                }
                if (dispose && value != null) value.Dispose();
            }
        }

        public void Dispose()
        {
            IDisposable old;
            lock (gate)
            {
                if (IsDisposed) return;
                IsDisposed = true;
                old = current;
                current = null;
            }
            if (old != null) old.Dispose();
        }
    }
}
