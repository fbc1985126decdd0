/*
 * Reads rows of a resource table: an id converted to uint and six text fields taken by direct
 * string cast. The constructor forwards to reset the name with ".json" appended, the bare table
 * name and the resources flag. Each getter looks its row up by string key or uint key hash before
 * picking a field by numeric key.
 */
namespace MsgPackTable
{
	using ParameterTable;

	public class Festa_ResourceTableAccessorBase : MsgPackTableAccessorBase
	{
		public Festa_ResourceTableAccessorBase(string tableName, bool isResources = false)
		{
			this.reset(tableName + ".json", tableName, isResources);
		}
		public uint getId(string key)
		{
			// Missing or non-Map rows give 0 for the id and string.Empty for every text field.
			var data = this.get(key) as Map;
			if(data == null)
			{
				return default(uint);
			}
			return PMath.NumericalConvert.ToUInt32(data[(uint)3208210256u]);
		}
		/// <summary>
		/// The festa id is cast straight to string here, whereas the other Festa tables convert the
		/// same numeric key with ToUInt32. The stored object must therefore be a string or null, or
		/// the cast throws InvalidCastException.
		/// </summary>
		public string getFestaId(string key)
		{
			var data = this.get(key) as Map;
			if(data == null)
			{
				return string.Empty;
			}
			return (string)data[(uint)1433232774u];
		}
		public string getName(string key)
		{
			var data = this.get(key) as Map;
			if(data == null)
			{
				return string.Empty;
			}
			return (string)data[(uint)1579384326u];
		}
		public string getDesc(string key)
		{
			var data = this.get(key) as Map;
			if(data == null)
			{
				return string.Empty;
			}
			return (string)data[(uint)196455508u];
		}
		public string getShortDesc(string key)
		{
			var data = this.get(key) as Map;
			if(data == null)
			{
				return string.Empty;
			}
			return (string)data[(uint)2443991567u];
		}
		public string getReading(string key)
		{
			var data = this.get(key) as Map;
			if(data == null)
			{
				return string.Empty;
			}
			return (string)data[(uint)3239771201u];
		}
		public string getResourceIcon(string key)
		{
			var data = this.get(key) as Map;
			if(data == null)
			{
				return string.Empty;
			}
			return (string)data[(uint)2828276054u];
		}
		/// <summary>
		/// Overloads taking a uint key hash mirror the string-key ones field for field, reading the
		/// same numeric keys with the same casts.
		/// </summary>
		public uint getId(uint keyHash)
		{
			var data = this.get(keyHash) as Map;
			if(data == null)
			{
				return default(uint);
			}
			return PMath.NumericalConvert.ToUInt32(data[(uint)3208210256u]);
		}
		public string getFestaId(uint keyHash)
		{
			var data = this.get(keyHash) as Map;
			if(data == null)
			{
				return string.Empty;
			}
			return (string)data[(uint)1433232774u];
		}
		public string getName(uint keyHash)
		{
			var data = this.get(keyHash) as Map;
			if(data == null)
			{
				return string.Empty;
			}
			return (string)data[(uint)1579384326u];
		}
		public string getDesc(uint keyHash)
		{
			var data = this.get(keyHash) as Map;
			if(data == null)
			{
				return string.Empty;
			}
			return (string)data[(uint)196455508u];
		}
		public string getShortDesc(uint keyHash)
		{
			var data = this.get(keyHash) as Map;
			if(data == null)
			{
				return string.Empty;
			}
			return (string)data[(uint)2443991567u];
		}
		public string getReading(uint keyHash)
		{
			var data = this.get(keyHash) as Map;
			if(data == null)
			{
				return string.Empty;
			}
			return (string)data[(uint)3239771201u];
		}
		public string getResourceIcon(uint keyHash)
		{
			var data = this.get(keyHash) as Map;
			if(data == null)
			{
				return string.Empty;
			}
			return (string)data[(uint)2828276054u];
		}
	}
}
