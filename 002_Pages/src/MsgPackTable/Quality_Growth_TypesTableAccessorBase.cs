/*
 * Exposes only the name field of rows in the table loaded under tableName, found by text key or
 * uint key, and returns string.Empty when no row matches.
 */
namespace MsgPackTable
{
	public class Quality_Growth_TypesTableAccessorBase : MsgPackTableAccessorBase
	{
		public Quality_Growth_TypesTableAccessorBase(string tableName, bool isResources = false)
		{
			reset(tableName + ".json", tableName, isResources);
		}

		public string getName(string key)
		{
			ParameterTable.Map r = get(key);
			return r == null ? string.Empty : (string)r[(uint)1579384326u];
		}

		public string getName(uint keyHash)
		{
			ParameterTable.Map r = get(keyHash);
			return r == null ? string.Empty : (string)r[(uint)1579384326u];
		}
	}
}
