using System.Collections.Generic;

namespace ParameterTable
{
	/// <summary>
	/// One MessagePack map of a table: columns are keyed by the uint CRC32 of their name, other keys
	/// (string names, row ids) as they were packed. A key that is not there throws
	/// KeyNotFoundException. Integer keys match by value, so a column read with an int literal finds its uint key.
	/// </summary>
	public class Map : Dictionary<object, object>
	{
		public Map()
			: base(KeyComparer.Instance)
		{
		}

		public Map(int capacity)
			: base(capacity, KeyComparer.Instance)
		{
		}

		sealed class KeyComparer : IEqualityComparer<object>
		{
			public static readonly KeyComparer Instance = new KeyComparer();

			static bool isInteger(object o)
			{
				return o is int || o is uint || o is long || o is short || o is ushort || o is byte || o is sbyte;
			}

			public new bool Equals(object a, object b)
			{
				return isInteger(a) && isInteger(b) ? System.Convert.ToInt64(a) == System.Convert.ToInt64(b) : object.Equals(a, b);
			}

			public int GetHashCode(object o)
			{
				return o == null ? 0 : isInteger(o) ? System.Convert.ToInt64(o).GetHashCode() : o.GetHashCode();
			}
		}
	}
}
