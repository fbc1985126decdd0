/*
 * Read-only IArray over an array filled from the source when constructed. Derived types may use
 * the protected constructor and assign array_ themselves. While array_ is null, Count is 0,
 * contains is false, toArray is empty and enumeration yields nothing.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ParameterTable
{
	/// <summary>
	/// IArray over a plain C# array; the source is copied once when constructed.
	/// </summary>
	public class CSharpArray<T> : IArray<T>
	{
		protected T[] array_;

		public CSharpArray(IEnumerable<T> source)
		{
			this.array_ = source.ToArray();
		}

		protected CSharpArray()
		{
		}

		public T this[int i] { get { return this.array_[i]; } }

		public int Count { get { return this.array_ == null ? 0 : this.array_.Length; } }

		public bool contains(T key)
		{
			return this.array_ != null && System.Array.IndexOf(this.array_, key) >= 0;
		}

		public T[] toArray()
		{
			// Returns a clone, so callers cannot change the stored array through the result.
			return this.array_ == null ? new T[0] : (T[])this.array_.Clone();
		}

		public IEnumerator<T> GetEnumerator()
		{
			return ((IEnumerable<T>)(this.array_ ?? new T[0])).GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
