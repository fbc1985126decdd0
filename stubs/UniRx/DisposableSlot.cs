// Part of the UniRx stand-in (no UniRx type): the guarded slot behind the assignable disposables.
using System;

namespace UniRx
{
    internal sealed class DisposableSlot
    {
        readonly object gate = new object();
        IDisposable current;

        public bool IsDisposed { get; private set; }
        public IDisposable Current { get { return current; } }

        // Puts value in the slot and returns what it held; once the slot is disposed, disposes value at once.
        public IDisposable Swap(IDisposable value)
        {
            lock (gate)
            {
                if (!IsDisposed) { var old = current; current = value; return old; }
            }
            if (value != null) value.Dispose();
            return null;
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
