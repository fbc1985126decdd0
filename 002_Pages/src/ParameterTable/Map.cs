using System.Collections.Generic;

namespace ParameterTable
{
	/// <summary>
	/// One MessagePack map of a table: columns are keyed by the uint CRC32 of their name, other keys
	/// (string names, row ids) as they were packed. A key that is not there throws
	/// KeyNotFoundException.
	/// </summary>
	public class Map : Dictionary<object, object>
	{
		public Map()
		{
		}

		public Map(int capacity)
			: base(capacity)
		{
		}
	}
}
