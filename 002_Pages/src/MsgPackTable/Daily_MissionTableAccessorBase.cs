/*
 * Gives typed access to a daily-mission table. The constructor loads tableName + ".json" through
 * reset. Each getter fetches a row with @get, by string key or uint keyHash, and reads one fixed
 * uint column key. Text columns are cast with (string), and numeric columns are converted with
 * NumericalConvert into int, sbyte or ushort. Three array columns are wrapped in new MsgPackArray
 * instances. A missing row yields string.Empty, 0 or null depending on the return type.
 */
namespace MsgPackTable
{
	public class Daily_MissionTableAccessorBase : MsgPackTableAccessorBase
	{
		public Daily_MissionTableAccessorBase(string tableName, bool isResources = false)
		{
			reset(tableName + ".json", tableName, isResources);
		}

		public string getId(string key)
		{
			var value = @get(key);
			if (value == null) {
				return string.Empty;
			}

			return (string)value[3208210256U];
		}

		public string getName(string key)
		{
			var value = @get(key);
			if (value == null) {
				return string.Empty;
			}

			return (string)value[1579384326U];
		}

		/// <summary>
		/// Array of strings. A missing row gives null, so callers must check before iterating.
		/// </summary>
		public ParameterTable.IArray<string> getValue1(string key)
		{
			var value = @get(key);
			if (value == null) {
				return null;
			}

			var array = (ParameterTable.Array)value[2725604442U];
			return new ParameterTable.MsgPackArray<string>(array);
		}

		/// <summary>
		/// Narrowed to sbyte with ToSByte, so it is signed, unlike the other small integer column,
		/// getSortPriority. A missing row gives 0.
		/// </summary>
		public sbyte getValue2(string key)
		{
			var value = @get(key);
			if (value == null) {
				return 0;
			}

			return PMath.NumericalConvert.ToSByte(value[997998048U]);
		}

		/// <summary>
		/// The catalog ids and getRewardAmounts are read from two separate columns. Any pairing of
		/// their entries by index is left to the caller.
		/// </summary>
		public ParameterTable.IArray<string> getRewardCatalogIds(string key)
		{
			var value = @get(key);
			if (value == null) {
				return null;
			}

			var array = (ParameterTable.Array)value[4282576858U];
			return new ParameterTable.MsgPackArray<string>(array);
		}

		/// <summary>
		/// Unsigned amounts wrapped as MsgPackArray&lt;uint&gt;. A missing row gives null.
		/// </summary>
		public ParameterTable.IArray<uint> getRewardAmounts(string key)
		{
			var value = @get(key);
			if (value == null) {
				return null;
			}

			var array = (ParameterTable.Array)value[3613806940U];
			return new ParameterTable.MsgPackArray<uint>(array);
		}

		/// <summary>
		/// Category and group are both ints through ToInt32. A missing row gives 0 for each, the
		/// same as a stored 0.
		/// </summary>
		public int getCategory(string key)
		{
			var value = @get(key);
			if (value == null) {
				return 0;
			}

			return PMath.NumericalConvert.ToInt32(value[105650625U]);
		}

		public int getGroup(string key)
		{
			var value = @get(key);
			if (value == null) {
				return 0;
			}

			return PMath.NumericalConvert.ToInt32(value[1841317061U]);
		}

		/// <summary>
		/// Unsigned 16-bit value through ToUInt16. A missing row gives 0.
		/// </summary>
		public ushort getSortPriority(string key)
		{
			var value = @get(key);
			if (value == null) {
				return 0;
			}

			return PMath.NumericalConvert.ToUInt16(value[1244418545U]);
		}

		/// <summary>
		/// The uint-key overloads start here and read the same column constants as the string-key
		/// getters. Edit both halves together.
		/// </summary>
		public string getId(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return string.Empty;
			}

			return (string)value[3208210256U];
		}

		public string getName(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return string.Empty;
			}

			return (string)value[1579384326U];
		}

		public ParameterTable.IArray<string> getValue1(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return null;
			}

			var array = (ParameterTable.Array)value[2725604442U];
			return new ParameterTable.MsgPackArray<string>(array);
		}

		public sbyte getValue2(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return 0;
			}

			return PMath.NumericalConvert.ToSByte(value[997998048U]);
		}

		public ParameterTable.IArray<string> getRewardCatalogIds(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return null;
			}

			var array = (ParameterTable.Array)value[4282576858U];
			return new ParameterTable.MsgPackArray<string>(array);
		}

		/// <summary>
		/// Mirrors the string-key getRewardAmounts: null for a missing row, otherwise a new uint
		/// array wrapper.
		/// </summary>
		public ParameterTable.IArray<uint> getRewardAmounts(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return null;
			}

			var array = (ParameterTable.Array)value[3613806940U];
			return new ParameterTable.MsgPackArray<uint>(array);
		}

		public int getCategory(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return 0;
			}

			return PMath.NumericalConvert.ToInt32(value[105650625U]);
		}

		public int getGroup(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return 0;
			}

			return PMath.NumericalConvert.ToInt32(value[1841317061U]);
		}

		/// <summary>
		/// Same ushort conversion and 0 default as the string-key overload.
		/// </summary>
		public ushort getSortPriority(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return 0;
			}

			return PMath.NumericalConvert.ToUInt16(value[1244418545U]);
		}
	}
}
