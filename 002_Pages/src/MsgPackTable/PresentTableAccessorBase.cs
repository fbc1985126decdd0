/*
 * Reads fields from the rows of the table loaded under tableName, using the shared
 * MsgPackTableAccessorBase lookup. The constructor hands reset the table's JSON file name. Each
 * getter then calls the base get with a text key or a uint key, reads one field of the returned
 * ParameterTable.Map by a fixed numeric field key, and returns it as the declared type. A missing
 * row never throws here; the getter returns string.Empty, 0 or 0f instead.
 */
namespace MsgPackTable
{
	public class PresentTableAccessorBase : MsgPackTableAccessorBase
	{
		/// <summary>
		/// The file name is tableName with ".json" appended, so tableName "Shop" gives
		/// reset("Shop.json", "Shop", isResources). isResources defaults to false and is passed on
		/// unchanged.
		/// </summary>
		public PresentTableAccessorBase(string tableName, bool isResources = false)
		{
			reset(tableName + ".json", tableName, isResources);
		}

		public string getId(string key)
		{
			// get returns null when no row matches key, and the ternary turns that into
			// string.Empty. The field itself is read with a direct cast, so a null stored value
			// comes back as null, not string.Empty.
			ParameterTable.Map r = get(key);
			return r == null ? string.Empty : (string)r[(uint)3208210256u];
		}

		public ushort getCategory(string key)
		{
			ParameterTable.Map r = get(key);
			// Numeric fields go through PMath.NumericalConvert rather than a direct cast. A
			// missing row and a row whose stored value is 0 both give 0, so callers can't tell
			// them apart from the result alone.
			return r == null ? (ushort)0 : PMath.NumericalConvert.ToUInt16(r[(uint)105650625u]);
		}

		public int getEffect(string key)
		{
			ParameterTable.Map r = get(key);
			return r == null ? 0 : PMath.NumericalConvert.ToInt32(r[(uint)3059782130u]);
		}

		public int getLikeEffect(string key)
		{
			ParameterTable.Map r = get(key);
			return r == null ? 0 : PMath.NumericalConvert.ToInt32(r[(uint)2358268351u]);
		}

		public int getDislikeEffect(string key)
		{
			ParameterTable.Map r = get(key);
			return r == null ? 0 : PMath.NumericalConvert.ToInt32(r[(uint)2082450920u]);
		}

		public float getPrice(string key)
		{
			ParameterTable.Map r = get(key);
			// Price is read as float, with 0f as the default for a missing row.
			return r == null ? 0f : PMath.NumericalConvert.ToSingle(r[(uint)3402113753u]);
		}

		public string getName(string key)
		{
			ParameterTable.Map r = get(key);
			return r == null ? string.Empty : (string)r[(uint)1579384326u];
		}

		public string getDesc(string key)
		{
			ParameterTable.Map r = get(key);
			return r == null ? string.Empty : (string)r[(uint)196455508u];
		}

		public string getShortDesc(string key)
		{
			ParameterTable.Map r = get(key);
			return r == null ? string.Empty : (string)r[(uint)2443991567u];
		}

		public string getReading(string key)
		{
			ParameterTable.Map r = get(key);
			return r == null ? string.Empty : (string)r[(uint)3239771201u];
		}

		public string getResourceIcon(string key)
		{
			ParameterTable.Map r = get(key);
			return r == null ? string.Empty : (string)r[(uint)2828276054u];
		}

		/// <summary>
		/// Each getter from here on repeats a text-key getter above, with the same numeric field
		/// key and default, but finds the row by a uint key instead.
		/// </summary>
		public string getId(uint keyHash)
		{
			ParameterTable.Map r = get(keyHash);
			return r == null ? string.Empty : (string)r[(uint)3208210256u];
		}

		public ushort getCategory(uint keyHash)
		{
			ParameterTable.Map r = get(keyHash);
			return r == null ? (ushort)0 : PMath.NumericalConvert.ToUInt16(r[(uint)105650625u]);
		}

		public int getEffect(uint keyHash)
		{
			ParameterTable.Map r = get(keyHash);
			return r == null ? 0 : PMath.NumericalConvert.ToInt32(r[(uint)3059782130u]);
		}

		public int getLikeEffect(uint keyHash)
		{
			ParameterTable.Map r = get(keyHash);
			return r == null ? 0 : PMath.NumericalConvert.ToInt32(r[(uint)2358268351u]);
		}

		public int getDislikeEffect(uint keyHash)
		{
			ParameterTable.Map r = get(keyHash);
			return r == null ? 0 : PMath.NumericalConvert.ToInt32(r[(uint)2082450920u]);
		}

		public float getPrice(uint keyHash)
		{
			ParameterTable.Map r = get(keyHash);
			return r == null ? 0f : PMath.NumericalConvert.ToSingle(r[(uint)3402113753u]);
		}

		public string getName(uint keyHash)
		{
			ParameterTable.Map r = get(keyHash);
			return r == null ? string.Empty : (string)r[(uint)1579384326u];
		}

		public string getDesc(uint keyHash)
		{
			ParameterTable.Map r = get(keyHash);
			return r == null ? string.Empty : (string)r[(uint)196455508u];
		}

		public string getShortDesc(uint keyHash)
		{
			ParameterTable.Map r = get(keyHash);
			return r == null ? string.Empty : (string)r[(uint)2443991567u];
		}

		public string getReading(uint keyHash)
		{
			ParameterTable.Map r = get(keyHash);
			return r == null ? string.Empty : (string)r[(uint)3239771201u];
		}

		public string getResourceIcon(uint keyHash)
		{
			ParameterTable.Map r = get(keyHash);
			return r == null ? string.Empty : (string)r[(uint)2828276054u];
		}
	}
}
