/*
 * Returns two string-array columns of a table row, each by string key or by uint key. For a found
 * row, the column is cast to ParameterTable.Array and passed to a new MsgPackArray<string>; a
 * missing row gives null.
 */
namespace MsgPackTable
{
	/// <summary>
	/// TableReader から Parts_Change テーブルを扱いやすい Collection に上げるためのキャッシュ繰り返し projectScript で上書きするとカスタムロジックだけ残して他は最新で上書きされるファイルの作り方
	/// </summary>
	public class Parts_ChangeTableAccessorBase : MsgPackTableAccessorBase
	{
		public Parts_ChangeTableAccessorBase(string tableName, bool isResources = false)
		{
			reset(tableName + ".json", tableName, isResources);
		}
		/// <summary>
		/// Rows are reached only through the key passed in, because this class has no id getter.
		/// </summary>
		public ParameterTable.IArray<string> getAccesoryList(string key)
		{
			var m = get (key);
			if (m == null){
				return null;
			}
			var a = (ParameterTable.Array)(m[92758424U]);
			return new ParameterTable.MsgPackArray<string>(a);
		}
		public ParameterTable.IArray<string> getChangeIdList(string key)
		{
			var m = get (key);
			if (m == null){
				return null;
			}
			var a = (ParameterTable.Array)(m[3866227297U]);
			return new ParameterTable.MsgPackArray<string>(a);
		}

		public ParameterTable.IArray<string> getAccesoryList(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return null;
			}
			var a = (ParameterTable.Array)(m[92758424U]);
			return new ParameterTable.MsgPackArray<string>(a);
		}
		public ParameterTable.IArray<string> getChangeIdList(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return null;
			}
			var a = (ParameterTable.Array)(m[3866227297U]);
			return new ParameterTable.MsgPackArray<string>(a);
		}
    }
    
    
}
