/*
 * Presents a wrapped array as a read-only IArray<T>, converting elements with get<T> for indexing
 * and typed enumeration, while untyped enumeration yields the raw elements unconverted.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ParameterTable
{
	public class MsgPackArray<T> : IArray<T>
	{
		private Array array_;

		public MsgPackArray(Array ary) 
		{
			this.array_ = ary;
		}

		public T this[int i]
		{
			get
			{
				return this.array_ [i].get<T> ();
			}
		}

		public int Count
		{
			get
			{
				return this.array_.Count;
			}
		}

		public bool contains(T key)
		{
			return this.array_.Contains (key);
		}
		
		public T[] toArray()
		{
			// Converts through the wrapped array's ToArray using T's type, then casts each element
			// back to T.
			return (from object i in (object[])this.array_.ToArray(typeof(T)) select (T)i).ToArray<T>();
		}

		IEnumerator<T> IEnumerable<T>.GetEnumerator() 
		{
			// A null wrapped array yields an empty sequence instead of throwing.
			if(this.array_== null)
			{
				yield break;
			}

			var count = this.Count;
			for(int i = 0 ;i < count ;i++)
			{
				yield return this.array_[i].get<T>();
			}
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() 
		{
			if(this.array_== null)
			{
				yield break;
			}
			
			var count = this.Count;
			for(int i = 0 ;i < count ;i++)
			{
				yield return this.array_[i];
			}
		}	

	}
}
