/*
 * Reads an id string and a bool collect flag per row, looked up by string key or uint keyHash. A
 * missing row gives string.Empty and false, so an unknown key reads as not collected.
 */
namespace MsgPackTable {
	public class AvatarcollectnodelistTableAccessorBase : MsgPackTableAccessorBase {
		public AvatarcollectnodelistTableAccessorBase(string tableName, bool isResources = false)
		{
			reset(tableName + ".json", tableName, isResources);
		}
		
		/// <summary>
		/// ID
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
		/// コレクト対象フラグ
		/// </summary>
		public bool getCollectFlag(string key)
		{
			// This is an unboxing cast, so the stored value must be a boxed bool; otherwise the
			// cast throws.
			ParameterTable.Map map = this.get(key);
			if (map == null) {
				return default(bool);
			}
			return ((bool)(map[(object)3027245677u]));
		}
		
		/// <summary>
		/// ID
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
		/// コレクト対象フラグ
		/// </summary>
		public bool getCollectFlag(uint keyHash)
		{
			ParameterTable.Map map = this.get(keyHash);
			if (map == null) {
				return default(bool);
			}
			return ((bool)(map[(object)3027245677u]));
		}
	}
}
