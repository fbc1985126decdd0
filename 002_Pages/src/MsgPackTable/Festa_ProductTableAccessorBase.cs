/*
 * Reads rows of a table whose fields mix ids, a level, a point cost, arrays and display strings.
 * Construction passes reset the table name with and without ".json" plus the resources flag.
 * Afterwards each getter fetches a row by string key or uint key hash, returns the type default
 * when no Map comes back, and otherwise converts one field found by a fixed numeric key.
 */
namespace MsgPackTable
{
	using ParameterTable;

	public class Festa_ProductTableAccessorBase : MsgPackTableAccessorBase
	{
		public Festa_ProductTableAccessorBase(string tableName, bool isResources = false)
		{
			this.reset(tableName + ".json", tableName, isResources);
		}
		public uint getId(string key)
		{
			var data = this.get(key) as Map;
			if(data == null)
			{
				return default(uint);
			}
			return PMath.NumericalConvert.ToUInt32(data[(uint)3208210256u]);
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
		/// The level is narrowed to ushort here, while Festa_FacilityTableAccessorBase reads the
		/// same numeric key as uint; the return type only holds 0 to 65535.
		/// </summary>
		public ushort getLevel(string key)
		{
			var data = this.get(key) as Map;
			if(data == null)
			{
				return default(ushort);
			}
			return PMath.NumericalConvert.ToUInt16(data[(uint)2599078931u]);
		}
		/// <summary>
		/// The point value is read as a signed 64-bit long. A missing row gives 0, the same value
		/// an entry of 0 gives, so the result alone cannot tell the two apart.
		/// </summary>
		public long getNeedPoint(string key)
		{
			var data = this.get(key) as Map;
			if(data == null)
			{
				return default(long);
			}
			return PMath.NumericalConvert.ToInt64(data[(uint)269411700u]);
		}
		public IArray<uint> getCatalogIds(string key)
		{
			var data = this.get(key) as Map;
			if(data == null)
			{
				return default(IArray<uint>);
			}
			// Each array getter builds a fresh MsgPackArray over the cast Array on every call, and
			// returns null rather than an empty array when the row is missing.
			var array = (Array)data[(uint)3807003316u];
			return new MsgPackArray<uint>(array);
		}
		public IArray<long> getCounts(string key)
		{
			var data = this.get(key) as Map;
			if(data == null)
			{
				return default(IArray<long>);
			}
			var array = (Array)data[(uint)3090617915u];
			return new MsgPackArray<long>(array);
		}
		public IArray<uint> getScenarioIds(string key)
		{
			var data = this.get(key) as Map;
			if(data == null)
			{
				return default(IArray<uint>);
			}
			var array = (Array)data[(uint)3466096023u];
			return new MsgPackArray<uint>(array);
		}
		public string getBgName(string key)
		{
			var data = this.get(key) as Map;
			if(data == null)
			{
				return string.Empty;
			}
			return (string)data[(uint)12167819u];
		}
		/// <summary>
		/// The mob count is narrowed with ToUInt16 like getLevel, and a missing row gives 0.
		/// </summary>
		public ushort getMobCount(string key)
		{
			var data = this.get(key) as Map;
			if(data == null)
			{
				return default(ushort);
			}
			return PMath.NumericalConvert.ToUInt16(data[(uint)2486461477u]);
		}
		/// <summary>
		/// From here the getters repeat the set above for a uint key hash, with identical field
		/// keys and conversions, so both halves must change together.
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
		public uint getFestaId(uint keyHash)
		{
			var data = this.get(keyHash) as Map;
			if(data == null)
			{
				return default(uint);
			}
			return PMath.NumericalConvert.ToUInt32(data[(uint)1433232774u]);
		}
		public ushort getLevel(uint keyHash)
		{
			var data = this.get(keyHash) as Map;
			if(data == null)
			{
				return default(ushort);
			}
			return PMath.NumericalConvert.ToUInt16(data[(uint)2599078931u]);
		}
		public long getNeedPoint(uint keyHash)
		{
			var data = this.get(keyHash) as Map;
			if(data == null)
			{
				return default(long);
			}
			return PMath.NumericalConvert.ToInt64(data[(uint)269411700u]);
		}
		public IArray<uint> getCatalogIds(uint keyHash)
		{
			var data = this.get(keyHash) as Map;
			if(data == null)
			{
				return default(IArray<uint>);
			}
			var array = (Array)data[(uint)3807003316u];
			return new MsgPackArray<uint>(array);
		}
		public IArray<long> getCounts(uint keyHash)
		{
			var data = this.get(keyHash) as Map;
			if(data == null)
			{
				return default(IArray<long>);
			}
			var array = (Array)data[(uint)3090617915u];
			return new MsgPackArray<long>(array);
		}
		public IArray<uint> getScenarioIds(uint keyHash)
		{
			var data = this.get(keyHash) as Map;
			if(data == null)
			{
				return default(IArray<uint>);
			}
			var array = (Array)data[(uint)3466096023u];
			return new MsgPackArray<uint>(array);
		}
		public string getBgName(uint keyHash)
		{
			var data = this.get(keyHash) as Map;
			if(data == null)
			{
				return string.Empty;
			}
			return (string)data[(uint)12167819u];
		}
		public ushort getMobCount(uint keyHash)
		{
			var data = this.get(keyHash) as Map;
			if(data == null)
			{
				return default(ushort);
			}
			return PMath.NumericalConvert.ToUInt16(data[(uint)2486461477u]);
		}
	}
}
