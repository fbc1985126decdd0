/*
 * Gives typed getters over the columns of one table row. The constructor calls reset, and each
 * getter asks get for the row, either by string key or by uint keyHash. When the row is missing,
 * text columns default to string.Empty, list columns to null and the float column to 0. Each list
 * getter wraps the row's Array in a new MsgPackArray.
 */
namespace MsgPackTable
{
	public class Stage_MissionTableAccessorBase : global::MsgPackTableAccessorBase
	{
		/// <summary>
		/// Passes tableName + ".json" and tableName to reset, so "mission" becomes "mission.json"
		/// and "mission".
		/// </summary>
		public Stage_MissionTableAccessorBase(string tableName, bool isResources = false)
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

		public string getName(string key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return string.Empty;
			}
			return (string)map[1579384326u];
		}

		/// <summary>
		/// The (Array) cast throws InvalidCastException on a column of another type; a missing row
		/// returns null, so check before iterating.
		/// </summary>
		public global::ParameterTable.IArray<string> getValues(string key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return null;
			}
			return new global::ParameterTable.MsgPackArray<string>((global::ParameterTable.Array)map[984042726u]);
		}

		public global::ParameterTable.IArray<uint> getCatalogIds(string key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return null;
			}
			return new global::ParameterTable.MsgPackArray<uint>((global::ParameterTable.Array)map[3807003316u]);
		}

		public global::ParameterTable.IArray<uint> getCounts(string key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return null;
			}
			return new global::ParameterTable.MsgPackArray<uint>((global::ParameterTable.Array)map[3090617915u]);
		}

		/// <summary>
		/// Read as float through NumericalConvert.ToSingle, which avoids the InvalidCastException
		/// that a direct (float) unbox gives for a boxed non-float.
		/// </summary>
		public float getCategory(string key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return 0f;
			}
			return global::PMath.NumericalConvert.ToSingle(map[105650625u]);
		}

		/// <summary>
		/// The uint overloads match the string ones field key for field key; only the row lookup
		/// differs.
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

		public string getName(uint keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return string.Empty;
			}
			return (string)map[1579384326u];
		}

		public global::ParameterTable.IArray<string> getValues(uint keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return null;
			}
			return new global::ParameterTable.MsgPackArray<string>((global::ParameterTable.Array)map[984042726u]);
		}

		public global::ParameterTable.IArray<uint> getCatalogIds(uint keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return null;
			}
			return new global::ParameterTable.MsgPackArray<uint>((global::ParameterTable.Array)map[3807003316u]);
		}

		public global::ParameterTable.IArray<uint> getCounts(uint keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return null;
			}
			return new global::ParameterTable.MsgPackArray<uint>((global::ParameterTable.Array)map[3090617915u]);
		}

		public float getCategory(uint keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return 0f;
			}
			return global::PMath.NumericalConvert.ToSingle(map[105650625u]);
		}
	}
}
