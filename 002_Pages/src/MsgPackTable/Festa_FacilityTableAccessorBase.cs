/*
 * Reads typed fields out of the rows of one table. The constructor hands the inherited reset the
 * table name with ".json" appended, the bare name and the resources flag. After that, each getter
 * fetches a row through the inherited get, by string key or by uint key hash, and picks one field
 * from it by a fixed numeric key. Every getter exists as a pair whose two overloads read the same
 * field with the same conversion, so a change to one must be copied to the other. A row that is
 * missing or is not a Map yields a default value instead of a field.
 */
namespace MsgPackTable
{
	using ParameterTable;

	public class Festa_FacilityTableAccessorBase : MsgPackTableAccessorBase
	{
		/// <summary>
		/// tableName is used twice, so passing "T" gives reset the arguments "T.json" and "T".
		/// isResources is forwarded as given and is false when the caller leaves it out.
		/// </summary>
		public Festa_FacilityTableAccessorBase(string tableName, bool isResources = false)
		{
			this.reset(tableName + ".json", tableName, isResources);
		}
		public uint getId(string key)
		{
			// The as cast turns both an absent row and a row of another type into null, which the
			// guard then maps to 0, the default of uint.
			var data = this.get(key) as Map;
			if(data == null)
			{
				return default(uint);
			}
			// Numeric fields go through NumericalConvert.ToUInt32 rather than an unboxing cast,
			// which would need the stored object to be exactly a boxed uint.
			return PMath.NumericalConvert.ToUInt32(data[(uint)3208210256u]);
		}
		public string getName(string key)
		{
			var data = this.get(key) as Map;
			if(data == null)
			{
				return string.Empty;
			}
			// String fields use a plain cast: a missing row gives string.Empty, but an entry that
			// holds null gives null, so a non-null result is not promised.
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
		public string getPrefabName(string key)
		{
			var data = this.get(key) as Map;
			if(data == null)
			{
				return string.Empty;
			}
			return (string)data[(uint)1156851531u];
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
		public uint getInvestCondition(string key)
		{
			var data = this.get(key) as Map;
			if(data == null)
			{
				return default(uint);
			}
			return PMath.NumericalConvert.ToUInt32(data[(uint)1333083357u]);
		}
		public uint getFacilityNumber(string key)
		{
			var data = this.get(key) as Map;
			if(data == null)
			{
				return default(uint);
			}
			return PMath.NumericalConvert.ToUInt32(data[(uint)1218169492u]);
		}
		public uint getLevel(string key)
		{
			var data = this.get(key) as Map;
			if(data == null)
			{
				return default(uint);
			}
			return PMath.NumericalConvert.ToUInt32(data[(uint)2599078931u]);
		}
		/// <summary>
		/// Array getters return null, the default of an interface type, when the row is missing,
		/// unlike the string getters, so check the result before reading elements.
		/// </summary>
		public IArray<uint> getNeedResourceIds(string key)
		{
			var data = this.get(key) as Map;
			if(data == null)
			{
				return default(IArray<uint>);
			}
			// A new MsgPackArray is built around the cast Array on every call, so keep the result
			// when reading it more than once.
			var array = (Array)data[(uint)43451993u];
			return new MsgPackArray<uint>(array);
		}
		/// <summary>
		/// Amounts come out as long while the ids from getNeedResourceIds come out as uint; they
		/// are read from separate fields and nothing here ties their lengths together.
		/// </summary>
		public IArray<long> getNeedResourceAmounts(string key)
		{
			var data = this.get(key) as Map;
			if(data == null)
			{
				return default(IArray<long>);
			}
			var array = (Array)data[(uint)1858458027u];
			return new MsgPackArray<long>(array);
		}
		public IArray<uint> getCatalogIds(string key)
		{
			var data = this.get(key) as Map;
			if(data == null)
			{
				return default(IArray<uint>);
			}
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
		/// <summary>
		/// The keyHash overloads differ only in calling the uint form of get; field keys and
		/// conversions match the string-key versions above.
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
		public string getPrefabName(uint keyHash)
		{
			var data = this.get(keyHash) as Map;
			if(data == null)
			{
				return string.Empty;
			}
			return (string)data[(uint)1156851531u];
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
		public uint getInvestCondition(uint keyHash)
		{
			var data = this.get(keyHash) as Map;
			if(data == null)
			{
				return default(uint);
			}
			return PMath.NumericalConvert.ToUInt32(data[(uint)1333083357u]);
		}
		public uint getFacilityNumber(uint keyHash)
		{
			var data = this.get(keyHash) as Map;
			if(data == null)
			{
				return default(uint);
			}
			return PMath.NumericalConvert.ToUInt32(data[(uint)1218169492u]);
		}
		public uint getLevel(uint keyHash)
		{
			var data = this.get(keyHash) as Map;
			if(data == null)
			{
				return default(uint);
			}
			return PMath.NumericalConvert.ToUInt32(data[(uint)2599078931u]);
		}
		public IArray<uint> getNeedResourceIds(uint keyHash)
		{
			var data = this.get(keyHash) as Map;
			if(data == null)
			{
				return default(IArray<uint>);
			}
			var array = (Array)data[(uint)43451993u];
			return new MsgPackArray<uint>(array);
		}
		public IArray<long> getNeedResourceAmounts(uint keyHash)
		{
			var data = this.get(keyHash) as Map;
			if(data == null)
			{
				return default(IArray<long>);
			}
			var array = (Array)data[(uint)1858458027u];
			return new MsgPackArray<long>(array);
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
	}
}
