/*
 * Gives typed access to a costume table's rows. The constructor calls reset with tableName +
 * ".json" and the bare name, and each getter looks a row up with @get, by string key or by uint
 * keyHash, and reads one fixed uint column key. Text columns are cast with (string), numeric
 * columns go through PMath.NumericalConvert, and the accessories column is wrapped as a uint
 * array. A missing row yields string.Empty, 0, 0f or null according to the return type. The id and
 * name column constants are the same ones the company and daily-mission accessors use.
 */
namespace MsgPackTable
{
	public class Costume_BaseTableAccessorBase : MsgPackTableAccessorBase
	{
		/// <summary>
		/// Example: tableName "costume" loads "costume.json" with "costume" as the second argument.
		/// isResources defaults to false.
		/// </summary>
		public Costume_BaseTableAccessorBase(string tableName, bool isResources = false)
		{
			reset(tableName + ".json", tableName, isResources);
		}

		/// <summary>
		/// A missing row gives string.Empty. Every text getter in this class follows the same rule.
		/// </summary>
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

		public string getDesc(string key)
		{
			var value = @get(key);
			if (value == null) {
				return string.Empty;
			}

			return (string)value[196455508U];
		}

		public string getShortDesc(string key)
		{
			var value = @get(key);
			if (value == null) {
				return string.Empty;
			}

			return (string)value[2443991567U];
		}

		public string getReading(string key)
		{
			var value = @get(key);
			if (value == null) {
				return string.Empty;
			}

			return (string)value[3239771201U];
		}

		/// <summary>
		/// Converted with ToInt32. A missing row gives 0, which cannot be told apart from a stored
		/// 0.
		/// </summary>
		public int getCostumeNumber(string key)
		{
			var value = @get(key);
			if (value == null) {
				return 0;
			}

			return PMath.NumericalConvert.ToInt32(value[1984166152U]);
		}

		/// <summary>
		/// Returned as uint through ToUInt32, not int. A missing row gives 0.
		/// </summary>
		public uint getActressId(string key)
		{
			var value = @get(key);
			if (value == null) {
				return 0;
			}

			return PMath.NumericalConvert.ToUInt32(value[3090353832U]);
		}

		/// <summary>
		/// Float through ToSingle. Both this and getPantyPitchB give 0f for a missing row.
		/// </summary>
		public float getPantyPitchF(string key)
		{
			var value = @get(key);
			if (value == null) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle(value[1781565062U]);
		}

		public float getPantyPitchB(string key)
		{
			var value = @get(key);
			if (value == null) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle(value[1834828447U]);
		}

		/// <summary>
		/// Returns null for a missing row, not an empty array. Callers must check before iterating.
		/// </summary>
		public ParameterTable.IArray<uint> getDefaultAccessories(string key)
		{
			var value = @get(key);
			if (value == null) {
				return null;
			}

			// Casts the column to ParameterTable.Array and wraps it in a new MsgPackArray<uint> on
			// each call.
			var array = (ParameterTable.Array)value[2365459852U];
			return new ParameterTable.MsgPackArray<uint>(array);
		}

		public string getHairId(string key)
		{
			var value = @get(key);
			if (value == null) {
				return string.Empty;
			}

			return (string)value[2332567507U];
		}

		public string getFaceId(string key)
		{
			var value = @get(key);
			if (value == null) {
				return string.Empty;
			}

			return (string)value[3352695602U];
		}

		public string getResourceIcon(string key)
		{
			var value = @get(key);
			if (value == null) {
				return string.Empty;
			}

			return (string)value[2828276054U];
		}

		/// <summary>
		/// Unsigned like getActressId, through ToUInt32. A missing row gives 0.
		/// </summary>
		public uint getCompany(string key)
		{
			var value = @get(key);
			if (value == null) {
				return 0;
			}

			return PMath.NumericalConvert.ToUInt32(value[1337919823U]);
		}

		/// <summary>
		/// The uint-key overloads start here and read exactly the same column constants as the
		/// string-key getters. A constant changed in one half must be changed in the other.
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

		public string getDesc(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return string.Empty;
			}

			return (string)value[196455508U];
		}

		public string getShortDesc(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return string.Empty;
			}

			return (string)value[2443991567U];
		}

		public string getReading(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return string.Empty;
			}

			return (string)value[3239771201U];
		}

		public int getCostumeNumber(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return 0;
			}

			return PMath.NumericalConvert.ToInt32(value[1984166152U]);
		}

		public uint getActressId(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return 0;
			}

			return PMath.NumericalConvert.ToUInt32(value[3090353832U]);
		}

		public float getPantyPitchF(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle(value[1781565062U]);
		}

		public float getPantyPitchB(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle(value[1834828447U]);
		}

		/// <summary>
		/// A missing row gives null. Otherwise a new uint array wrapper is returned, as in the
		/// string-key overload.
		/// </summary>
		public ParameterTable.IArray<uint> getDefaultAccessories(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return null;
			}

			var array = (ParameterTable.Array)value[2365459852U];
			return new ParameterTable.MsgPackArray<uint>(array);
		}

		public string getHairId(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return string.Empty;
			}

			return (string)value[2332567507U];
		}

		public string getFaceId(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return string.Empty;
			}

			return (string)value[3352695602U];
		}

		public string getResourceIcon(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return string.Empty;
			}

			return (string)value[2828276054U];
		}

		public uint getCompany(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return 0;
			}

			return PMath.NumericalConvert.ToUInt32(value[1337919823U]);
		}
	}
}
