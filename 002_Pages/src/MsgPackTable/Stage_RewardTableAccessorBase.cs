/*
 * Exposes typed getters for one table row. The constructor calls reset, and get supplies the row
 * on each call, by string key or by uint keyHash. Every getter except getId returns a list,
 * wrapping the row's Array in a new MsgPackArray, and yields null for a missing row. The
 * string-key getters for indexes1, counts1 and ratios1 look their columns up by name, while the
 * other columns use fixed numeric field keys.
 */
namespace MsgPackTable
{
	public class Stage_RewardTableAccessorBase : global::MsgPackTableAccessorBase
	{
		/// <summary>
		/// reset receives tableName + ".json", tableName and isResources, so "reward" gives
		/// "reward.json" and "reward".
		/// </summary>
		public Stage_RewardTableAccessorBase(string tableName, bool isResources = false)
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
		/// Wraps a string list; the (Array) cast throws InvalidCastException if the column holds
		/// another type.
		/// </summary>
		public global::ParameterTable.IArray<string> getCatalogIds(string key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return null;
			}
			global::ParameterTable.Array ary = (global::ParameterTable.Array)map[3807003316u];
			return new global::ParameterTable.MsgPackArray<string>(ary);
		}

		public global::ParameterTable.IArray<float> getIndexes1(string key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return null;
			}
			// The name is cast to object so that the map indexer is given the string itself as the
			// key.
			global::ParameterTable.Array ary = (global::ParameterTable.Array)map[(object)"indexes1"];
			return new global::ParameterTable.MsgPackArray<float>(ary);
		}

		public global::ParameterTable.IArray<float> getCounts1(string key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return null;
			}
			global::ParameterTable.Array ary = (global::ParameterTable.Array)map[(object)"counts1"];
			return new global::ParameterTable.MsgPackArray<float>(ary);
		}

		/// <summary>
		/// Like indexes1 and counts1, this float list is found by its name string rather than by a
		/// numeric field key.
		/// </summary>
		public global::ParameterTable.IArray<float> getRatios1(string key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return null;
			}
			global::ParameterTable.Array ary = (global::ParameterTable.Array)map[(object)"ratios1"];
			return new global::ParameterTable.MsgPackArray<float>(ary);
		}

		public global::ParameterTable.IArray<string> getGroups1(string key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return null;
			}
			global::ParameterTable.Array ary = (global::ParameterTable.Array)map[3542741938u];
			return new global::ParameterTable.MsgPackArray<string>(ary);
		}

		/// <summary>
		/// The uint overloads find the row with get(uint) and otherwise repeat the string-key
		/// getters.
		/// </summary>
		public string getId(uint keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return string.Empty;
			}
			return (string)map[3208210256u];
		}

		public global::ParameterTable.IArray<string> getCatalogIds(uint keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return null;
			}
			global::ParameterTable.Array ary = (global::ParameterTable.Array)map[3807003316u];
			return new global::ParameterTable.MsgPackArray<string>(ary);
		}

		/// <summary>
		/// Returns null when the row is absent, as every list getter in this class does.
		/// </summary>
		public global::ParameterTable.IArray<float> getIndexes1(uint keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return null;
			}
			global::ParameterTable.Array ary = (global::ParameterTable.Array)map[115559815u];
			return new global::ParameterTable.MsgPackArray<float>(ary);
		}

		public global::ParameterTable.IArray<float> getCounts1(uint keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return null;
			}
			global::ParameterTable.Array ary = (global::ParameterTable.Array)map[846147973u];
			return new global::ParameterTable.MsgPackArray<float>(ary);
		}

		public global::ParameterTable.IArray<float> getRatios1(uint keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return null;
			}
			global::ParameterTable.Array ary = (global::ParameterTable.Array)map[2030606871u];
			return new global::ParameterTable.MsgPackArray<float>(ary);
		}

		public global::ParameterTable.IArray<string> getGroups1(uint keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return null;
			}
			global::ParameterTable.Array ary = (global::ParameterTable.Array)map[3542741938u];
			return new global::ParameterTable.MsgPackArray<string>(ary);
		}
	}
}
