/*
 * Wraps a Dictionary behind the generic and non-generic dictionary interfaces. Every read is
 * forwarded to it, and every member that would change it throws NotSupportedException. The source
 * is referenced, not copied, so changes made through the original Dictionary are visible here.
 * Public members return the Dictionary's own key, value and enumerator types, while explicit
 * interface members cast the source to the matching interface and delegate.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Container
{
    public class ReadOnlyDictionary<TKey, TValue> : ICollection<KeyValuePair<TKey, TValue>>, IDictionary<TKey, TValue>,
        IEnumerable<KeyValuePair<TKey, TValue>>, IDictionary, ICollection, IEnumerable
    {
        /// <summary>
        /// Must be non-null, because every member dereferences it.
        /// </summary>
        private readonly Dictionary<TKey, TValue> _src;

        public ReadOnlyDictionary(Dictionary<TKey, TValue> dictionary)
        {
            _src = dictionary;
        }

        public int Count { get { return _src.Count; } }
        public bool IsReadOnly { get { return true; } }

        /// <summary>
        /// A missing key throws KeyNotFoundException, as the Dictionary indexer does; TryGetValue
        /// is the non-throwing lookup.
        /// </summary>
        public TValue this[TKey key] { get { return _src[key]; } }

        public IEqualityComparer<TKey> Comparer { get { return _src.Comparer; } }
        public Dictionary<TKey, TValue>.KeyCollection Keys { get { return _src.Keys; } }
        public Dictionary<TKey, TValue>.ValueCollection Values { get { return _src.Values; } }

        public bool ContainsKey(TKey key)
        {
            return _src.ContainsKey(key);
        }

        public bool ContainsValue(TValue value)
        {
            return _src.ContainsValue(value);
        }

        /// <summary>
        /// Returning the Dictionary's struct enumerator lets foreach over the wrapper avoid boxing.
        /// Changing the source during enumeration makes the enumerator throw.
        /// </summary>
        public Dictionary<TKey, TValue>.Enumerator GetEnumerator()
        {
            return _src.GetEnumerator();
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            return _src.TryGetValue(key, out value);
        }

        /// <summary>
        /// Reachable only through an IDictionary&lt;TKey, TValue&gt; reference: reads forward to
        /// the source and writes throw.
        /// </summary>
        TValue IDictionary<TKey, TValue>.this[TKey key]
        {
            get { return _src[key]; }
            set { throw new NotSupportedException("This is read only."); }
        }

        object IDictionary.this[object key]
        {
            // Non-generic lookup by object key, answered by the source's IDictionary
            // implementation.
            get { return ((IDictionary)_src)[key]; }
            set { throw new NotSupportedException("This is read only."); }
        }

        bool IDictionary.IsFixedSize { get { return ((IDictionary)_src).IsFixedSize; } }

        object ICollection.SyncRoot { get { return ((ICollection)_src).SyncRoot; } }
        bool ICollection.IsSynchronized { get { return ((ICollection)_src).IsSynchronized; } }

        ICollection<TKey> IDictionary<TKey, TValue>.Keys { get { return ((IDictionary<TKey, TValue>)_src).Keys; } }
        ICollection IDictionary.Keys { get { return ((IDictionary)_src).Keys; } }

        ICollection<TValue> IDictionary<TKey, TValue>.Values { get { return ((IDictionary<TKey, TValue>)_src).Values; } }
        ICollection IDictionary.Values { get { return ((IDictionary)_src).Values; } }

        /// <summary>
        /// Every member from here through IDictionary.Remove would mutate and throws instead, so
        /// holders of any implemented interface cannot change the source.
        /// </summary>
        void ICollection<KeyValuePair<TKey, TValue>>.Clear()
        {
            throw new NotSupportedException("This is read only");
        }

        void IDictionary.Clear()
        {
            throw new NotSupportedException("This is read only.");
        }

        void ICollection<KeyValuePair<TKey, TValue>>.Add(KeyValuePair<TKey, TValue> item)
        {
            throw new NotSupportedException("This is read only");
        }

        void IDictionary<TKey, TValue>.Add(TKey key, TValue value)
        {
            throw new NotSupportedException("This is read only.");
        }

        void IDictionary.Add(object key, object value)
        {
            throw new NotSupportedException("This is read only.");
        }

        bool ICollection<KeyValuePair<TKey, TValue>>.Remove(KeyValuePair<TKey, TValue> item)
        {
            throw new NotSupportedException("This is read only");
        }

        bool IDictionary<TKey, TValue>.Remove(TKey key)
        {
            throw new NotSupportedException("This is read only");
        }

        void IDictionary.Remove(object key)
        {
            throw new NotSupportedException("This is read only.");
        }

        IEnumerator<KeyValuePair<TKey, TValue>> IEnumerable<KeyValuePair<TKey, TValue>>.GetEnumerator()
        {
            return _src.GetEnumerator();
        }

        IDictionaryEnumerator IDictionary.GetEnumerator()
        {
            return ((IDictionary)_src).GetEnumerator();
        }

        /// <summary>
        /// Interface enumeration returns the same struct enumerator, boxed by the interface return
        /// type.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return _src.GetEnumerator();
        }

        /// <summary>
        /// Compares both key and value, unlike IDictionary.Contains below, which checks the key
        /// only.
        /// </summary>
        bool ICollection<KeyValuePair<TKey, TValue>>.Contains(KeyValuePair<TKey, TValue> item)
        {
            return ((ICollection<KeyValuePair<TKey, TValue>>)_src).Contains(item);
        }

        bool IDictionary.Contains(object key)
        {
            return ((IDictionary)_src).Contains(key);
        }

        /// <summary>
        /// Copying follows the source's own CopyTo, including its bounds checks on array and index.
        /// </summary>
        void ICollection<KeyValuePair<TKey, TValue>>.CopyTo(KeyValuePair<TKey, TValue>[] array, int index)
        {
            ((ICollection<KeyValuePair<TKey, TValue>>)_src).CopyTo(array, index);
        }

        void ICollection.CopyTo(Array array, int index)
        {
            ((ICollection)_src).CopyTo(array, index);
        }
    }
}
