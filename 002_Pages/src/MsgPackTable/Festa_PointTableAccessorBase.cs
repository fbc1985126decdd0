/*
 * Reads the text fields of rows in another table, set up the same way: the constructor gives reset
 * the table name with ".json" appended, the name itself and the resources flag, and each getter
 * looks a row up by string key or uint key hash. Apart from the id, which is converted to uint,
 * every field comes back as a string by direct cast.
 */
namespace MsgPackTable
{
	using ParameterTable;

	public class Festa_PointTableAccessorBase : MsgPackTableAccessorBase
	{
		public Festa_PointTableAccessorBase(string tableName, bool isResources = false)
		{
			this.reset(tableName + ".json", tableName, isResources);
		}
		public uint getId(string key)
		{
			// A row that is missing or is not a Map gives 0 from getId and string.Empty from every
			// string getter.
			var data = this.get(key) as Map;
			if(data == null)
			{
				return default(uint);
			}
			return PMath.NumericalConvert.ToUInt32(data[(uint)3208210256u]);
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
			// The numeric keys for the short description, reading and resource icon are the same
			// values Festa_ResourceTableAccessorBase uses for its getters of the same names.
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
		/// This keyHash overload of getId reads the same field with the same conversion as the
		/// string version, found through the uint form of the inherited get.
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
