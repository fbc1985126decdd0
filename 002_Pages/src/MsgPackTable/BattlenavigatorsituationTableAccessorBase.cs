/*
 * Reads battle navigator situation rows through the base table accessor, one getter per field. The
 * constructor hands reset the table name with ".json" appended, plus the bare name and the
 * isResources flag, so the table is set up before any getter runs. Each getter fetches a row Map
 * with @get, by string key or by a precomputed uint key hash. It then indexes the row with a fixed
 * numeric field key and converts the value to the return type. When @get returns null, getters
 * give string.Empty, zero or null for arrays instead of throwing.
 */
namespace MsgPackTable
{
	using ParameterTable;

	public class BattlenavigatorsituationTableAccessorBase : MsgPackTableAccessorBase
	{
		/// <summary>
		/// Example: tableName "Battlenavigatorsituation" passes "Battlenavigatorsituation.json" as
		/// the first reset argument and "Battlenavigatorsituation" as the second. isResources
		/// defaults to false.
		/// </summary>
		public BattlenavigatorsituationTableAccessorBase(string tableName, bool isResources = false)
		{
			this.reset(tableName + ".json", tableName, isResources);
		}

		/// <summary>
		/// The string-key overloads here and the uint-hash overloads further down read the same
		/// field constants. Changing a constant in one group but not the other makes the two
		/// lookups return different fields.
		/// </summary>
		public string getId (string key)
		{
			Map result = this.@get(key);
			if (result == null)
				return string.Empty;
			return (string)result[3208210256u];
		}

		public uint getSituationType (string key)
		{
			Map result = this.@get(key);
			if (result == null)
				return 0;
			return PMath.NumericalConvert.ToUInt32(result[1276002287u]);
		}

		public int getFirstPriority (string key)
		{
			Map result = this.@get(key);
			if (result == null)
				return 0;
			return PMath.NumericalConvert.ToInt32(result[4229182448u]);
		}

		/// <summary>
		/// The stored value is narrowed to byte by NumericalConvert.ToByte; the null-row fallback
		/// is also 0.
		/// </summary>
		public byte getCategory (string key)
		{
			Map result = this.@get(key);
			if (result == null)
				return 0;
			return PMath.NumericalConvert.ToByte(result[105650625u]);
		}

		public int getSecondPriority (string key)
		{
			Map result = this.@get(key);
			if (result == null)
				return 0;
			return PMath.NumericalConvert.ToInt32(result[4175093601u]);
		}

		/// <summary>
		/// Both float getters return 0f for a null row, the same as a stored zero.
		/// </summary>
		public float getIgnoreTime (string key)
		{
			Map result = this.@get(key);
			if (result == null)
				return 0f;
			return PMath.NumericalConvert.ToSingle(result[3074398644u]);
		}

		public float getPlayRatio (string key)
		{
			Map result = this.@get(key);
			if (result == null)
				return 0f;
			return PMath.NumericalConvert.ToSingle(result[1803622833u]);
		}

		/// <summary>
		/// Each call wraps the row's array in a new MsgPackArray&lt;uint&gt;. A null row returns
		/// null, so callers must check before iterating.
		/// </summary>
		public IArray<uint> getVoiceIds (string key)
		{
			Map result = this.@get(key);
			if (result == null)
				return null;
			Array result2 = (Array)result[950277926u];
			return new MsgPackArray<uint>(result2);
		}

		public IArray<uint> getCombinations (string key)
		{
			Map result = this.@get(key);
			if (result == null)
				return null;
			Array result2 = (Array)result[1572436072u];
			return new MsgPackArray<uint>(result2);
		}

		public IArray<uint> getOverrideTypes (string key)
		{
			Map result = this.@get(key);
			if (result == null)
				return null;
			Array result2 = (Array)result[1448998359u];
			return new MsgPackArray<uint>(result2);
		}

		/// <summary>
		/// Hash-keyed twin of getId(string), with the same field key and the same empty-string
		/// fallback.
		/// </summary>
		public string getId (uint keyHash)
		{
			Map result = this.@get(keyHash);
			if (result == null)
				return string.Empty;
			return (string)result[3208210256u];
		}

		public uint getSituationType (uint keyHash)
		{
			Map result = this.@get(keyHash);
			if (result == null)
				return 0;
			return PMath.NumericalConvert.ToUInt32(result[1276002287u]);
		}

		public int getFirstPriority (uint keyHash)
		{
			Map result = this.@get(keyHash);
			if (result == null)
				return 0;
			return PMath.NumericalConvert.ToInt32(result[4229182448u]);
		}

		public byte getCategory (uint keyHash)
		{
			Map result = this.@get(keyHash);
			if (result == null)
				return 0;
			return PMath.NumericalConvert.ToByte(result[105650625u]);
		}

		public int getSecondPriority (uint keyHash)
		{
			Map result = this.@get(keyHash);
			if (result == null)
				return 0;
			return PMath.NumericalConvert.ToInt32(result[4175093601u]);
		}

		public float getIgnoreTime (uint keyHash)
		{
			Map result = this.@get(keyHash);
			if (result == null)
				return 0f;
			return PMath.NumericalConvert.ToSingle(result[3074398644u]);
		}

		public float getPlayRatio (uint keyHash)
		{
			Map result = this.@get(keyHash);
			if (result == null)
				return 0f;
			return PMath.NumericalConvert.ToSingle(result[1803622833u]);
		}

		public IArray<uint> getVoiceIds (uint keyHash)
		{
			Map result = this.@get(keyHash);
			if (result == null)
				return null;
			Array result2 = (Array)result[950277926u];
			return new MsgPackArray<uint>(result2);
		}

		public IArray<uint> getCombinations (uint keyHash)
		{
			Map result = this.@get(keyHash);
			if (result == null)
				return null;
			Array result2 = (Array)result[1572436072u];
			return new MsgPackArray<uint>(result2);
		}

		public IArray<uint> getOverrideTypes (uint keyHash)
		{
			Map result = this.@get(keyHash);
			if (result == null)
				return null;
			Array result2 = (Array)result[1448998359u];
			return new MsgPackArray<uint>(result2);
		}
	}
}
