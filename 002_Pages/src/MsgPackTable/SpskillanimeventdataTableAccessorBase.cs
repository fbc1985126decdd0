/*
 * Exposes the columns of one table row as typed getters on top of MsgPackTableAccessorBase. The
 * constructor calls reset with the table name and its .json form. Each getter then asks get for
 * the row, by string key or by uint keyHash, and reads a column under a fixed numeric field key.
 * Single text columns fall back to string.Empty when the row is absent, while list columns fall
 * back to null, so callers of the list getters must check for null before use.
 */
namespace MsgPackTable
{
	public class SpskillanimeventdataTableAccessorBase : global::MsgPackTableAccessorBase
	{
		/// <summary>
		/// Builds the file name by appending .json, so "anim" gives reset("anim.json", "anim",
		/// isResources).
		/// </summary>
		public SpskillanimeventdataTableAccessorBase(string tableName, bool isResources = false)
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

		public string getDesc(string key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return string.Empty;
			}
			return (string)map[196455508u];
		}

		/// <summary>
		/// Each call wraps the stored Array in a new MsgPackArray&lt;string&gt;. The explicit
		/// (Array) cast throws InvalidCastException if the column holds some other object, and it
		/// passes a stored null on to the constructor.
		/// </summary>
		public global::ParameterTable.IArray<string> getSe(string key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return null;
			}
			return new global::ParameterTable.MsgPackArray<string>((global::ParameterTable.Array)map[2014555421u]);
		}

		/// <summary>
		/// Returns null, not an empty list, when the row is missing.
		/// </summary>
		public global::ParameterTable.IArray<string> getVoice(string key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return null;
			}
			return new global::ParameterTable.MsgPackArray<string>((global::ParameterTable.Array)map[3892009019u]);
		}

		public global::ParameterTable.IArray<string> getMusic(string key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return null;
			}
			return new global::ParameterTable.MsgPackArray<string>((global::ParameterTable.Array)map[3444712010u]);
		}

		public string getEffectId(string key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return string.Empty;
			}
			return (string)map[2336216447u];
		}

		public string getNode(string key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return string.Empty;
			}
			return (string)map[2239752261u];
		}

		/// <summary>
		/// Follows the same pattern as the string lists, but the wrapper is typed float, so element
		/// conversion is left to MsgPackArray&lt;float&gt;.
		/// </summary>
		public global::ParameterTable.IArray<float> getOffset(string key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return null;
			}
			return new global::ParameterTable.MsgPackArray<float>((global::ParameterTable.Array)map[1493879504u]);
		}

		/// <summary>
		/// From here the getters mirror the string-key ones, finding the row with get(uint) and
		/// reading the same field keys; keep each pair in step.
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

		public string getDesc(uint keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return string.Empty;
			}
			return (string)map[196455508u];
		}

		public global::ParameterTable.IArray<string> getSe(uint keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return null;
			}
			return new global::ParameterTable.MsgPackArray<string>((global::ParameterTable.Array)map[2014555421u]);
		}

		public global::ParameterTable.IArray<string> getVoice(uint keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return null;
			}
			return new global::ParameterTable.MsgPackArray<string>((global::ParameterTable.Array)map[3892009019u]);
		}

		public global::ParameterTable.IArray<string> getMusic(uint keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return null;
			}
			return new global::ParameterTable.MsgPackArray<string>((global::ParameterTable.Array)map[3444712010u]);
		}

		public string getEffectId(uint keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return string.Empty;
			}
			return (string)map[2336216447u];
		}

		public string getNode(uint keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return string.Empty;
			}
			return (string)map[2239752261u];
		}

		public global::ParameterTable.IArray<float> getOffset(uint keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return null;
			}
			return new global::ParameterTable.MsgPackArray<float>((global::ParameterTable.Array)map[1493879504u]);
		}
	}
}
