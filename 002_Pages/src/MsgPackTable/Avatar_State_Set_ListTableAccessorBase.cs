/*
 * Reads a state-set table in which each row has an id string and a list of state names, fetched by
 * string key or uint keyHash through the base get. A missing row gives string.Empty for the id and
 * null for the list.
 */
namespace MsgPackTable {
	public class Avatar_State_Set_ListTableAccessorBase : MsgPackTableAccessorBase {
		public Avatar_State_Set_ListTableAccessorBase(string tableName, bool isResources = false)
		{
			reset(tableName + ".json", tableName, isResources);
		}
		
		/// <summary>
		/// ステートセットID
		/// </summary>
		public string getId(string key)
		{
			ParameterTable.Map map = this.get(key);
			if (map == null) {
				return string.Empty;
			}
			return ((string)(map[(object)3208210256u]));
		}
		
		/// <summary>
		/// ステートリスト
		/// </summary>
		public ParameterTable.IArray<string> getStates(string key)
		{
			// The state list is wrapped in a new MsgPackArray<string> on each call; a stored value
			// that is not a ParameterTable.Array makes the cast throw.
			ParameterTable.Map map = this.get(key);
			if (map == null) {
				return null;
			}
			return new ParameterTable.MsgPackArray<string>(((ParameterTable.Array)(map[(object)834828109u])));
		}
		
		/// <summary>
		/// ステートセットID
		/// </summary>
		public string getId(uint keyHash)
		{
			ParameterTable.Map map = this.get(keyHash);
			if (map == null) {
				return string.Empty;
			}
			return ((string)(map[(object)3208210256u]));
		}
		
		/// <summary>
		/// ステートリスト
		/// </summary>
		public ParameterTable.IArray<string> getStates(uint keyHash)
		{
			ParameterTable.Map map = this.get(keyHash);
			if (map == null) {
				return null;
			}
			return new ParameterTable.MsgPackArray<string>(((ParameterTable.Array)(map[(object)834828109u])));
		}
	}
}
