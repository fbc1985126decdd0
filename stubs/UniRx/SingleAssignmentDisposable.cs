// Stand-in for UniRx's UniRx.SingleAssignmentDisposable: holds one disposable, set once; disposing first
// makes the later assignment dispose at once.
using System;

namespace UniRx
{
    public sealed class SingleAssignmentDisposable : ICancelable
    {
        readonly DisposableSlot slot = new DisposableSlot();
        bool assigned;

        public bool IsDisposed { get { return slot.IsDisposed; } }

        public IDisposable Disposable
        {
            get { return slot.Current; }
            set
            {
                lock (slot)
                {
                    if (assigned) throw new InvalidOperationException("Disposable is already assigned.");
                    assigned = true;
                }
                slot.Swap(value);
            }
        }

        public void Dispose() { slot.Dispose(); }
    }
}
