/*
 * Provides two string getters over one table row, each by string key or by uint keyHash, after the
 * constructor passes the table name and its .json form to reset. A missing row yields
 * string.Empty.
 */
namespace MsgPackTable
{
	public class Stamp_Chat_ImageTableAccessorBase : global::MsgPackTableAccessorBase
	{
		public Stamp_Chat_ImageTableAccessorBase(string tableName, bool isResources = false)
		{
			reset(tableName + ".json", tableName, isResources);
		}

		public string getId(string key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return string.Empty;
			}
			return (string)map[3208210256u];
		}

		/// <summary>
		/// A stored null passes through the (string) cast as null.
		/// </summary>
		public string getTextureName(string key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return string.Empty;
			}
			return (string)map[133039185u];
		}

		public string getId(uint keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return string.Empty;
			}
			return (string)map[3208210256u];
		}

		public string getTextureName(uint keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return string.Empty;
			}
			return (string)map[133039185u];
		}
	}
}
