#region Table Accessor.
/// <summary>
/// テーブルアクセサ基底.
/// </summary>
namespace MsgPackTable
{
	/// <summary>
	/// 前提アセットテーブルアクセサクラス基底.
	/// </summary>
	public class Premise_AssetTableAccessorBase : MsgPackTableAccessorBase
	{
		/// <summary>
		/// reset gets tableName + ".json", the bare name and isResources; "Premise" gives
		/// "Premise.json".
		/// </summary>
		public Premise_AssetTableAccessorBase(string tableName, bool isResources = false)
		{
			reset(tableName + ".json", tableName, isResources);
		}
		/// <summary>
		/// All three getters in this class return string arrays, and each returns null for a
		/// missing row, so every result needs a null check before use.
		/// </summary>
		public ParameterTable.IArray<string> getEffect(string key)
		{
			var map = get(key);
			if(map==null) return null;
			ParameterTable.Array value = (ParameterTable.Array)map[(uint)3059782130]; return new ParameterTable.MsgPackArray<string>(value);
		}
		/// <summary>
		/// getEnemy builds a new MsgPackArray&lt;string&gt; on each call.
		/// </summary>
		public ParameterTable.IArray<string> getEnemy(string key)
		{
			var map = get(key);
			if(map==null) return null;
			ParameterTable.Array value = (ParameterTable.Array)map[(uint)4221524649]; return new ParameterTable.MsgPackArray<string>(value);
		}
		/// <summary>
		/// getSpParts follows the same pattern under its own field id.
		/// </summary>
		public ParameterTable.IArray<string> getSpParts(string key)
		{
			var map = get(key);
			if(map==null) return null;
			ParameterTable.Array value = (ParameterTable.Array)map[(uint)627927022]; return new ParameterTable.MsgPackArray<string>(value);
		}

		/// <summary>
		/// uint overloads read the same field ids by precomputed key hash and return null for a
		/// missing row.
		/// </summary>
		public ParameterTable.IArray<string> getEffect(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return null;
			ParameterTable.Array value = (ParameterTable.Array)map[(uint)3059782130]; return new ParameterTable.MsgPackArray<string>(value);
		}
		public ParameterTable.IArray<string> getEnemy(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return null;
			ParameterTable.Array value = (ParameterTable.Array)map[(uint)4221524649]; return new ParameterTable.MsgPackArray<string>(value);
		}
		public ParameterTable.IArray<string> getSpParts(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return null;
			// Last uint overload; it must keep the same field id as getSpParts(string).
			ParameterTable.Array value = (ParameterTable.Array)map[(uint)627927022]; return new ParameterTable.MsgPackArray<string>(value);
		}
	} // class Premise_AssetTableAccessorBase
} // namespace MsgPackTable
#endregion
