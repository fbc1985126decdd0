using System.Collections;
using System.Collections.Generic;

namespace ParameterTable
{
	/// <summary>
	/// A MessagePack array column as unpacked; elements are read as Value and converted on access.
	/// </summary>
	public class Array : IEnumerable
	{
		readonly List<object> items_;

		public Array(List<object> items)
		{
			items_ = items;
		}

		public Value this[int i] { get { return new Value(items_[i]); } }

		public int Count { get { return items_.Count; } }

		/// <summary>
		/// Each element is converted to the key's type before comparing, so a uint key finds an
		/// element that was packed as a smaller integer.
		/// </summary>
		public bool Contains(object key)
		{
			if (key == null)
			{
				return items_.Contains(null);
			}
			var type = key.GetType();
			for (int i = 0; i < items_.Count; ++i)
			{
				if (key.Equals(new Value(items_[i]).convert(type)))
				{
					return true;
				}
			}
			return false;
		}

		public object[] ToArray(System.Type type)
		{
			var result = new object[items_.Count];
			for (int i = 0; i < result.Length; ++i)
			{
				result[i] = new Value(items_[i]).convert(type);
			}
			return result;
		}

		public IEnumerator GetEnumerator()
		{
			for (int i = 0; i < items_.Count; ++i)
			{
				yield return this[i];
			}
		}
	}
}
