// Stand-in for UniRx's UniRx.CompositeDisposable: a group of disposables disposed together.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UniRx
{
    public sealed class CompositeDisposable : ICollection<IDisposable>, ICancelable
    {
        readonly object gate = new object();
        readonly List<IDisposable> items;

        public CompositeDisposable() { items = new List<IDisposable>(); }
        public CompositeDisposable(params IDisposable[] disposables) { items = new List<IDisposable>(disposables); }
        public CompositeDisposable(IEnumerable<IDisposable> disposables) { items = new List<IDisposable>(disposables); }

        public bool IsDisposed { get; private set; }
        public int Count { get { lock (gate) return items.Count; } }
        public bool IsReadOnly { get { return false; } }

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

        public bool Contains(IDisposable item) { lock (gate) return items.Contains(item); }
        public void CopyTo(IDisposable[] array, int arrayIndex) { lock (gate) items.CopyTo(array, arrayIndex); }
        public IEnumerator<IDisposable> GetEnumerator() { lock (gate) return new List<IDisposable>(items).GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
