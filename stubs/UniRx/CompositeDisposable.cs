// Stand-in for UniRx's UniRx.CompositeDisposable: a group of disposables (a collection initializer fills it)
// disposed together; one added after the group is disposed is disposed at once.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UniRx
{
    /// <summary>
    /// Unlike UniRx, whose CompositeDisposable is an ICollection&lt;IDisposable&gt; with Count,
    /// Contains and CopyTo, this stub offers only Add, Remove, Clear and enumeration.
    /// </summary>
    public sealed class CompositeDisposable : ICancelable, IEnumerable<IDisposable>
    {
        readonly object gate = new object();
        readonly List<IDisposable> items;

        public CompositeDisposable() { items = new List<IDisposable>(); }
        public CompositeDisposable(params IDisposable[] disposables) { items = new List<IDisposable>(disposables); }

        public bool IsDisposed { get; private set; }

        public void Add(IDisposable item)
        {
            bool dispose;
            lock (gate)
            {
                dispose = IsDisposed;
                if (!dispose) items.Add(item);
            }
            if (dispose) item.Dispose();
        }

        public bool Remove(IDisposable item)
        {
            bool removed;
            lock (gate) removed = items.Remove(item);
            if (removed) item.Dispose();
            return removed;
        }

        public void Clear()
        {
            IDisposable[] old;
            lock (gate) { old = items.ToArray(); items.Clear(); }
            foreach (var d in old) if (d != null) d.Dispose();
        }

        public void Dispose()
        {
            lock (gate)
            {
                if (IsDisposed) return;
                IsDisposed = true;
            }
            Clear();
        }

        public IEnumerator<IDisposable> GetEnumerator() { lock (gate) return new List<IDisposable>(items).GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
