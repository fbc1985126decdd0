/*
 * Reads ten columns of a table row by string key or by uint key: strings, string and uint arrays,
 * an sbyte and several ints. Each getter fetches the row through the inherited get and, if the row
 * is absent, returns string.Empty, 0 or null according to the return type. Otherwise it reads one
 * column by a numeric constant. Scalar numbers pass through PMath.NumericalConvert; arrays are
 * cast to ParameterTable.Array and handed to a new MsgPackArray of the element type. The uint-key
 * overloads repeat the string-key ones column for column.
 */
namespace MsgPackTable
{
	/// <summary>
	/// TableReader から Offerboard_Mission テーブルを扱いやすい Collection に上げるためのキャッシュ繰り返し projectScript で上書きするとカスタムロジックだけ残して他は最新で上書きされるファイルの作り方
	/// </summary>
	public class Offerboard_MissionTableAccessorBase : MsgPackTableAccessorBase
	{
		/// <summary>
		/// Appends ".json" to tableName for the first reset argument, so a tableName of "T" gives
		/// reset("T.json", "T", isResources).
		/// </summary>
		public Offerboard_MissionTableAccessorBase(string tableName, bool isResources = false)
		{
			reset(tableName + ".json", tableName, isResources);
		}
		public string getId(string key)
		{
			var m = get (key);
			if (m == null){
				return string.Empty;
			}
			return (string)m[3208210256U];
		}
		public string getName(string key)
		{
			var m = get (key);
			if (m == null){
				return string.Empty;
			}
			return (string)m[1579384326U];
		}
		public ParameterTable.IArray<string> getValue1(string key)
		{
			var m = get (key);
			if (m == null){
				return null;
			}
			// A missing row returns null rather than an empty array, so callers must check before
			// reading elements.
			var a = (ParameterTable.Array)(m[2725604442U]);
			return new ParameterTable.MsgPackArray<string>(a);
		}
		public sbyte getValue2(string key)
		{
			var m = get (key);
			if (m == null){
				return 0;
			}
			// The value is narrowed to sbyte, whose range is -128 to 127. A missing row and a
			// stored 0 both come back as 0.
			return (sbyte)PMath.NumericalConvert.ToSByte((object)(m[997998048U]));
		}
		public ParameterTable.IArray<string> getRewardCatalogIds(string key)
		{
			var m = get (key);
			if (m == null){
				return null;
			}
			var a = (ParameterTable.Array)(m[4282576858U]);
			return new ParameterTable.MsgPackArray<string>(a);
		}
		public ParameterTable.IArray<uint> getRewardAmounts(string key)
		{
			var m = get (key);
			if (m == null){
				return null;
			}
			var a = (ParameterTable.Array)(m[3613806940U]);
			// This array is read separately from getRewardCatalogIds, and these getters do not
			// check that the two have the same length.
			return new ParameterTable.MsgPackArray<uint>(a);
		}
		public int getPlayerExp(string key)
		{
			var m = get (key);
			if (m == null){
				return 0;
			}
			// The int getters from here on (player exp, gold, energy, category, group) return 0
			// for a missing row, the same as a stored zero.
			return (int)PMath.NumericalConvert.ToInt32((object)(m[3243516948U]));
		}
		public int getGold(string key)
		{
			var m = get (key);
			if (m == null){
				return 0;
			}
			return (int)PMath.NumericalConvert.ToInt32((object)(m[1202265425U]));
		}
		public int getEnergy(string key)
		{
			var m = get (key);
			if (m == null){
				return 0;
			}
			return (int)PMath.NumericalConvert.ToInt32((object)(m[2534504849U]));
		}
		public int getCategory(string key)
		{
			var m = get (key);
			if (m == null){
				return 0;
			}
			return (int)PMath.NumericalConvert.ToInt32((object)(m[105650625U]));
		}
		public int getGroup(string key)
		{
			var m = get (key);
			if (m == null){
				return 0;
			}
			return (int)PMath.NumericalConvert.ToInt32((object)(m[1841317061U]));
		}

		/// <summary>
		/// Uint-key twins of the getters above, using identical column constants and defaults.
		/// </summary>
		public string getId(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return string.Empty;
			}
			return (string)m[3208210256U];
		}
		public string getName(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return string.Empty;
			}
			return (string)m[1579384326U];
		}
		public ParameterTable.IArray<string> getValue1(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return null;
			}
			var a = (ParameterTable.Array)(m[2725604442U]);
			return new ParameterTable.MsgPackArray<string>(a);
		}
		public sbyte getValue2(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return 0;
			}
			return (sbyte)PMath.NumericalConvert.ToSByte((object)(m[997998048U]));
		}
		public ParameterTable.IArray<string> getRewardCatalogIds(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return null;
			}
			var a = (ParameterTable.Array)(m[4282576858U]);
			return new ParameterTable.MsgPackArray<string>(a);
		}
		public ParameterTable.IArray<uint> getRewardAmounts(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return null;
			}
			var a = (ParameterTable.Array)(m[3613806940U]);
			return new ParameterTable.MsgPackArray<uint>(a);
		}
		public int getPlayerExp(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return 0;
			}
			return (int)PMath.NumericalConvert.ToInt32((object)(m[3243516948U]));
		}
		public int getGold(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return 0;
			}
			return (int)PMath.NumericalConvert.ToInt32((object)(m[1202265425U]));
		}
		public int getEnergy(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return 0;
			}
			return (int)PMath.NumericalConvert.ToInt32((object)(m[2534504849U]));
		}
		public int getCategory(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return 0;
			}
			return (int)PMath.NumericalConvert.ToInt32((object)(m[105650625U]));
		}
		public int getGroup(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return 0;
			}
			return (int)PMath.NumericalConvert.ToInt32((object)(m[1841317061U]));
		}
    }
    
    
}
