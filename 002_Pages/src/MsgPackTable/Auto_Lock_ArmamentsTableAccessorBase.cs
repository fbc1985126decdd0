/*
 * Reads the id column of the Auto_Lock_Armaments table, looked up by string key or by uint
 * keyHash, and returns string.Empty when no row matches.
 */
namespace MsgPackTable {
	/// <summary>
	/// Auto_Lock_Armaments
	/// </summary>
	public class Auto_Lock_ArmamentsTableAccessorBase : MsgPackTableAccessorBase {
		public Auto_Lock_ArmamentsTableAccessorBase(string tableName, bool isResources = false)
		{
			reset(tableName + ".json", tableName, isResources);
		}
		
		public string getId(string key)
		{
			ParameterTable.Map map = this.get(key);
			if (map == null) {
				return string.Empty;
			}
			return ((string)(map[(object)3208210256u]));
		}
		
		/// <summary>
		/// Reads the same field constant as the string overload.
		/// </summary>
		public string getId(uint keyHash)
		{
			ParameterTable.Map map = this.get(keyHash);
			if (map == null) {
				return string.Empty;
			}
			return ((string)(map[(object)3208210256u]));
		}
	}
}
