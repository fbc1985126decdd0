/*
 * Reads scenario rows: an id and several text fields as strings, plus a festa id, an index and a
 * tips value as numbers. The constructor forwards the ".json" file name, the bare table name and
 * the resources flag to reset. Every getter then asks the inherited get for a row by string key or
 * uint key hash and, when a Map comes back, reads one field by its numeric key.
 */
namespace MsgPackTable
{
	using ParameterTable;

	public class Festa_ScenarioTableAccessorBase : MsgPackTableAccessorBase
	{
		public Festa_ScenarioTableAccessorBase(string tableName, bool isResources = false)
		{
			this.reset(tableName + ".json", tableName, isResources);
		}
		/// <summary>
		/// Unlike the numeric ids of the Festa facility, product and resource tables, this id is
		/// read by direct string cast, so a missing row gives string.Empty.
		/// </summary>
		public string getId(string key)
		{
			var data = this.get(key) as Map;
			if(data == null)
			{
				return string.Empty;
			}
			return (string)data[(uint)3208210256u];
		}
		public uint getFestaId(string key)
		{
			var data = this.get(key) as Map;
			if(data == null)
			{
				return default(uint);
			}
			return PMath.NumericalConvert.ToUInt32(data[(uint)1433232774u]);
		}
		/// <summary>
		/// The index is signed, and a missing row gives 0, so a real index of 0 and a miss look the
		/// same to the caller.
		/// </summary>
		public int getIndex(string key)
		{
			var data = this.get(key) as Map;
			if(data == null)
			{
				return default(int);
			}
			return PMath.NumericalConvert.ToInt32(data[(uint)2155046657u]);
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
		public string getScenarioScript(string key)
		{
			var data = this.get(key) as Map;
			if(data == null)
			{
				return string.Empty;
			}
			return (string)data[(uint)3189432257u];
		}
		public string getButton(string key)
		{
			var data = this.get(key) as Map;
			if(data == null)
			{
				return string.Empty;
			}
			return (string)data[(uint)973515837u];
		}
		/// <summary>
		/// Tips is read as a uint through ToUInt32, not as text, and a miss gives 0.
		/// </summary>
		public uint getTips(string key)
		{
			var data = this.get(key) as Map;
			if(data == null)
			{
				return default(uint);
			}
			return PMath.NumericalConvert.ToUInt32(data[(uint)1680621832u]);
		}
		/// <summary>
		/// The uint key hash overloads follow, reading the same fields with the same conversions as
		/// the string-key ones.
		/// </summary>
		public string getId(uint keyHash)
		{
			var data = this.get(keyHash) as Map;
			if(data == null)
			{
				return string.Empty;
			}
			return (string)data[(uint)3208210256u];
		}
		public uint getFestaId(uint keyHash)
		{
			var data = this.get(keyHash) as Map;
			if(data == null)
			{
				return default(uint);
			}
			return PMath.NumericalConvert.ToUInt32(data[(uint)1433232774u]);
		}
		public int getIndex(uint keyHash)
		{
			var data = this.get(keyHash) as Map;
			if(data == null)
			{
				return default(int);
			}
			return PMath.NumericalConvert.ToInt32(data[(uint)2155046657u]);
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
		public string getScenarioScript(uint keyHash)
		{
			var data = this.get(keyHash) as Map;
			if(data == null)
			{
				return string.Empty;
			}
			return (string)data[(uint)3189432257u];
		}
		public string getButton(uint keyHash)
		{
			var data = this.get(keyHash) as Map;
			if(data == null)
			{
				return string.Empty;
			}
			return (string)data[(uint)973515837u];
		}
		public uint getTips(uint keyHash)
		{
			var data = this.get(keyHash) as Map;
			if(data == null)
			{
				return default(uint);
			}
			return PMath.NumericalConvert.ToUInt32(data[(uint)1680621832u]);
		}
	}
}
