// Stand-in for UniRx's UniRx.MultipleAssignmentDisposable: replaceable holder that does not dispose the
// previous value on assignment.
using System;

namespace UniRx
{
    public sealed class MultipleAssignmentDisposable : ICancelable
    {
        readonly object gate = new object();
        IDisposable current;

        public bool IsDisposed { get; private set; }

        public IDisposable Disposable
        {
            get { return current; }
            set
            {
                bool dispose;
                lock (gate)
                {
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
