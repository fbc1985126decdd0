/*
 * Reads rows of one table through the inherited get lookups and returns four columns as typed
 * values, each through a string-key and a uint-key overload. The constructor passes reset the
 * table name with ".json" appended, the bare name and the isResources flag. Every getter then
 * fetches the row and returns a default (empty string, 0 or null) when no row is found. Otherwise
 * it reads one column by a fixed numeric constant that both overloads share.
 */
namespace MsgPackTable
{
	/// <summary>
	/// TableReader から March_Tension_DetailTable テーブルを扱いやすい Collection に上げるためのキャッシュ繰り返し projectScript で上書きするとカスタムロジックだけ残して他は最新で上書きされるファイルの作り方
	/// </summary>
	public class March_Tension_DetailTableAccessorBase : MsgPackTableAccessorBase
	{
		public March_Tension_DetailTableAccessorBase(string tableName, bool isResources = false)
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
		public int getMax(string key)
		{
			var m = get (key);
			if (m == null){
				return 0;
			}
			// A missing row and a stored 0 both give 0 here, so callers cannot tell them apart by
			// the result.
			return (int)PMath.NumericalConvert.ToInt32((object)(m[2641765001U]));
		}
		public string getIcon(string key)
		{
			var m = get (key);
			if (m == null){
				return string.Empty;
			}
			return (string)m[1704208859U];
		}
		public ParameterTable.IArray<string> getBuffs(string key)
		{
			var m = get (key);
			if (m == null){
				return null;
			}
			// Unlike the scalar getters, a missing row yields null here, so callers must check
			// before using the array.
			var a = (ParameterTable.Array)(m[3485522091U]);
			return new ParameterTable.MsgPackArray<string>(a);
		}

		public string getId(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return string.Empty;
			}
			return (string)m[3208210256U];
		}
		public int getMax(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return 0;
			}
			return (int)PMath.NumericalConvert.ToInt32((object)(m[2641765001U]));
		}
		public string getIcon(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return string.Empty;
			}
			return (string)m[1704208859U];
		}
		public ParameterTable.IArray<string> getBuffs(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return null;
			}
			var a = (ParameterTable.Array)(m[3485522091U]);
			return new ParameterTable.MsgPackArray<string>(a);
		}
    }
    
    
}
