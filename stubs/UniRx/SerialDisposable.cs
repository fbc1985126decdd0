// Stand-in for UniRx's UniRx.SerialDisposable: assigning a new disposable disposes the previous one.
using System;

namespace UniRx
{
    public sealed class SerialDisposable : ICancelable
    {
        readonly DisposableSlot slot = new DisposableSlot();

        public bool IsDisposed { get { return slot.IsDisposed; } }

        public IDisposable Disposable
        {
            get { return slot.Current; }
            set
            {
                var old = slot.Swap(value);
                if (old != null) old.Dispose();
            }
        }

        public void Dispose() { slot.Dispose(); }
    }
}
