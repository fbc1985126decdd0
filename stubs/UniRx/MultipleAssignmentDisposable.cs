// Stand-in for UniRx's UniRx.MultipleAssignmentDisposable: a replaceable holder that does not dispose the
// previous value on assignment.
using System;

namespace UniRx
{
    public sealed class MultipleAssignmentDisposable : ICancelable
    {
        readonly DisposableSlot slot = new DisposableSlot();

        public bool IsDisposed { get { return slot.IsDisposed; } }

        public IDisposable Disposable
        {
            get { return slot.Current; }
            set { slot.Swap(value); }
        }

        public void Dispose() { slot.Dispose(); }
    }
}
