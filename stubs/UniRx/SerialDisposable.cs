// Stand-in for UniRx's UniRx.SerialDisposable: assigning a new disposable disposes the previous one.
using System;

namespace UniRx
{
    public sealed class SerialDisposable : ICancelable
    {
        readonly object gate = new object();
        IDisposable current;

        public bool IsDisposed { get; private set; }

        public IDisposable Disposable
        {
            get { return current; }
            set
            {
                IDisposable old = null;
                bool dispose;
                lock (gate)
                {
                    dispose = IsDisposed;
                    if (!dispose) { old = current; current = value; }
                }
                if (old != null) old.Dispose();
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
