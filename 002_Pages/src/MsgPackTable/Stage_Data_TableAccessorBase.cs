/*
 * Gives typed access to the columns of one table row, on top of MsgPackTableAccessorBase. The
 * constructor calls reset once with the table name and its .json file name. After that, each
 * getter asks get for a row map, using either a string key or a uint keyHash, then reads one
 * column and converts it. Scalar columns go through NumericalConvert or a direct cast, and list
 * columns are wrapped in a new MsgPackArray on each call. An absent row yields 0, false,
 * string.Empty or null depending on the return type. Most columns are found under fixed numeric
 * field keys, while two string-key getters look theirs up by name.
 */
namespace MsgPackTable
{
	public class Stage_Data_TableAccessorBase : global::MsgPackTableAccessorBase
	{
		/// <summary>
		/// reset receives tableName + ".json", tableName and isResources in that order; for "stage"
		/// that is ("stage.json", "stage", false) by default.
		/// </summary>
		public Stage_Data_TableAccessorBase(string tableName, bool isResources = false)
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
		/// NumericalConvert.ToInt32 is used instead of an (int) unbox, which would throw
		/// InvalidCastException unless the boxed value were exactly an int.
		/// </summary>
		public int getClientVersion(string key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return 0;
			}
			return global::PMath.NumericalConvert.ToInt32(map[3694413423u]);
		}

		/// <summary>
		/// Returns null for a missing row, so callers must test before iterating; otherwise a fresh
		/// MsgPackArray&lt;uint&gt; wraps the stored Array.
		/// </summary>
		public global::ParameterTable.IArray<uint> getAdditional(string key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return null;
			}
			// The (Array) reference cast throws InvalidCastException if the column holds a
			// different type, and it lets a stored null through to the wrapper constructor.
			global::ParameterTable.Array ary = (global::ParameterTable.Array)map[2345688294u];
			return new global::ParameterTable.MsgPackArray<uint>(ary);
		}

		/// <summary>
		/// The result comes back as a byte, and fitting it into that range is left to
		/// NumericalConvert.ToByte.
		/// </summary>
		public byte getStageType(string key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return 0;
			}
			return global::PMath.NumericalConvert.ToByte(map[1668797265u]);
		}

		/// <summary>
		/// Returns an sbyte, a signed range of -128 to 127, where 0 is both the missing-row default
		/// and a value the row can store.
		/// </summary>
		public sbyte getHighDifficulty(string key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return 0;
			}
			return global::PMath.NumericalConvert.ToSByte(map[1178128093u]);
		}

		/// <summary>
		/// This is a direct (bool) unbox, so the stored value must be a boxed bool; a null or any
		/// other type throws at the cast.
		/// </summary>
		public bool getIsPractice(string key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return false;
			}
			return (bool)map[3840815533u];
		}

		/// <summary>
		/// The three demo getters share this shape: an sbyte from NumericalConvert.ToSByte, or 0
		/// when the row is missing.
		/// </summary>
		public sbyte getStageStartDemoNum(string key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return 0;
			}
			return global::PMath.NumericalConvert.ToSByte(map[3359526967u]);
		}

		public sbyte getStageDemoType(string key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return 0;
			}
			return global::PMath.NumericalConvert.ToSByte(map[1298795039u]);
		}

		public sbyte getAreaResultDemoNum(string key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return 0;
			}
			return global::PMath.NumericalConvert.ToSByte(map[3357461469u]);
		}

		/// <summary>
		/// A stored null comes back as null through the (string) cast, while a missing row gives
		/// string.Empty, so both can reach the caller.
		/// </summary>
		public string getCtalk_condition(string key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return string.Empty;
			}
			return (string)map[3915080229u];
		}

		/// <summary>
		/// An int column read the same way as getClientVersion, defaulting to 0 when the row is
		/// absent.
		/// </summary>
		public int getStageTimeScore(string key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return 0;
			}
			return global::PMath.NumericalConvert.ToInt32(map[2803262157u]);
		}

		/// <summary>
		/// A byte value read the same way as getStageType, with 0 for a missing row.
		/// </summary>
		public byte getAreaNum(string key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return 0;
			}
			return global::PMath.NumericalConvert.ToByte(map[1061186594u]);
		}

		/// <summary>
		/// A list of bytes; each element is converted inside MsgPackArray&lt;byte&gt;, not here.
		/// </summary>
		public global::ParameterTable.IArray<byte> getMode(string key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return null;
			}
			global::ParameterTable.Array ary = (global::ParameterTable.Array)map[2546616235u];
			return new global::ParameterTable.MsgPackArray<byte>(ary);
		}

		/// <summary>
		/// Returns null for a missing row; otherwise each call wraps the stored Array in a new
		/// MsgPackArray&lt;string&gt;.
		/// </summary>
		public global::ParameterTable.IArray<string> getScriptFiles(string key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return null;
			}
			global::ParameterTable.Array ary = (global::ParameterTable.Array)map[1516989714u];
			return new global::ParameterTable.MsgPackArray<string>(ary);
		}

		public global::ParameterTable.IArray<float> getConditionArgNum1(string key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return null;
			}
			// This column is looked up by its name string, cast to object so the map indexer
			// receives the name itself rather than a numeric field key.
			global::ParameterTable.Array ary = (global::ParameterTable.Array)map[(object)"conditionArgNum1"];
			return new global::ParameterTable.MsgPackArray<float>(ary);
		}

		public global::ParameterTable.IArray<float> getConditionArgNum2(string key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return null;
			}
			// Looked up by name string like conditionArgNum1 above, again passed as object to the
			// indexer.
			global::ParameterTable.Array ary = (global::ParameterTable.Array)map[(object)"conditionArgNum2"];
			return new global::ParameterTable.MsgPackArray<float>(ary);
		}

		/// <summary>
		/// A string list read under a fixed numeric field key, or null when the row is absent.
		/// </summary>
		public global::ParameterTable.IArray<string> getConditionArgStr1(string key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return null;
			}
			global::ParameterTable.Array ary = (global::ParameterTable.Array)map[3134339141u];
			return new global::ParameterTable.MsgPackArray<string>(ary);
		}

		/// <summary>
		/// The level and round getters below share one pattern: byte lists, each under its own
		/// field key, with null for a missing row.
		/// </summary>
		public global::ParameterTable.IArray<byte> getZakoLevel(string key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return null;
			}
			global::ParameterTable.Array ary = (global::ParameterTable.Array)map[1927236698u];
			return new global::ParameterTable.MsgPackArray<byte>(ary);
		}

		public global::ParameterTable.IArray<byte> getBossLevel(string key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return null;
			}
			global::ParameterTable.Array ary = (global::ParameterTable.Array)map[1349037640u];
			return new global::ParameterTable.MsgPackArray<byte>(ary);
		}

		public global::ParameterTable.IArray<byte> getZakoRound(string key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return null;
			}
			global::ParameterTable.Array ary = (global::ParameterTable.Array)map[769354365u];
			return new global::ParameterTable.MsgPackArray<byte>(ary);
		}

		public global::ParameterTable.IArray<byte> getBossRound(string key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return null;
			}
			global::ParameterTable.Array ary = (global::ParameterTable.Array)map[258771055u];
			return new global::ParameterTable.MsgPackArray<byte>(ary);
		}

		/// <summary>
		/// The row is held in a local called map; the column this getter returns is a separate uint
		/// list read from that row.
		/// </summary>
		public global::ParameterTable.IArray<uint> getMap(string key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return null;
			}
			global::ParameterTable.Array ary = (global::ParameterTable.Array)map[2477632187u];
			return new global::ParameterTable.MsgPackArray<uint>(ary);
		}

		public global::ParameterTable.IArray<string> getWave(string key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return null;
			}
			global::ParameterTable.Array ary = (global::ParameterTable.Array)map[3657739657u];
			return new global::ParameterTable.MsgPackArray<string>(ary);
		}

		/// <summary>
		/// A byte list like the level and round columns, read under its own field key.
		/// </summary>
		public global::ParameterTable.IArray<byte> getWeakAttr(string key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return null;
			}
			global::ParameterTable.Array ary = (global::ParameterTable.Array)map[2994466103u];
			return new global::ParameterTable.MsgPackArray<byte>(ary);
		}

		public global::ParameterTable.IArray<string> getBgm(string key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return null;
			}
			global::ParameterTable.Array ary = (global::ParameterTable.Array)map[2913806041u];
			return new global::ParameterTable.MsgPackArray<string>(ary);
		}

		/// <summary>
		/// A single string, unlike getBgm just above, which returns a string list; a missing row
		/// yields string.Empty rather than null.
		/// </summary>
		public string getResultBgm(string key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return string.Empty;
			}
			return (string)map[4094038858u];
		}

		/// <summary>
		/// From here each getter mirrors its string-key twin but finds the row with get(uint); any
		/// change to a field key must be made in both overloads.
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

		/// <summary>
		/// Uses the same conversion as the string overload: NumericalConvert.ToInt32, with 0 for a
		/// missing row.
		/// </summary>
		public int getClientVersion(uint keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return 0;
			}
			return global::PMath.NumericalConvert.ToInt32(map[3694413423u]);
		}

		/// <summary>
		/// Returns null for a missing row, or else a new MsgPackArray&lt;uint&gt; over the stored
		/// Array; a column of another type fails at the cast.
		/// </summary>
		public global::ParameterTable.IArray<uint> getAdditional(uint keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return null;
			}
			global::ParameterTable.Array ary = (global::ParameterTable.Array)map[2345688294u];
			return new global::ParameterTable.MsgPackArray<uint>(ary);
		}

		public byte getStageType(uint keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return 0;
			}
			return global::PMath.NumericalConvert.ToByte(map[1668797265u]);
		}

		public sbyte getHighDifficulty(uint keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return 0;
			}
			return global::PMath.NumericalConvert.ToSByte(map[1178128093u]);
		}

		/// <summary>
		/// Follows the same unbox rule as the string overload, so the stored value must be a boxed
		/// bool.
		/// </summary>
		public bool getIsPractice(uint keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return false;
			}
			return (bool)map[3840815533u];
		}

		public sbyte getStageStartDemoNum(uint keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return 0;
			}
			return global::PMath.NumericalConvert.ToSByte(map[3359526967u]);
		}

		public sbyte getStageDemoType(uint keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return 0;
			}
			return global::PMath.NumericalConvert.ToSByte(map[1298795039u]);
		}

		/// <summary>
		/// Returns an sbyte like the other demo getters, with 0 as the default for an absent row.
		/// </summary>
		public sbyte getAreaResultDemoNum(uint keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return 0;
			}
			return global::PMath.NumericalConvert.ToSByte(map[3357461469u]);
		}

		public string getCtalk_condition(uint keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return string.Empty;
			}
			return (string)map[3915080229u];
		}

		public int getStageTimeScore(uint keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return 0;
			}
			return global::PMath.NumericalConvert.ToInt32(map[2803262157u]);
		}

		public byte getAreaNum(uint keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return 0;
			}
			return global::PMath.NumericalConvert.ToByte(map[1061186594u]);
		}

		/// <summary>
		/// Each call allocates a new MsgPackArray wrapper around the row's Array, so repeated calls
		/// return distinct wrapper objects.
		/// </summary>
		public global::ParameterTable.IArray<byte> getMode(uint keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return null;
			}
			global::ParameterTable.Array ary = (global::ParameterTable.Array)map[2546616235u];
			return new global::ParameterTable.MsgPackArray<byte>(ary);
		}

		public global::ParameterTable.IArray<string> getScriptFiles(uint keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return null;
			}
			global::ParameterTable.Array ary = (global::ParameterTable.Array)map[1516989714u];
			return new global::ParameterTable.MsgPackArray<string>(ary);
		}

		public global::ParameterTable.IArray<float> getConditionArgNum1(uint keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return null;
			}
			global::ParameterTable.Array ary = (global::ParameterTable.Array)map[3560559534u];
			return new global::ParameterTable.MsgPackArray<float>(ary);
		}

		public global::ParameterTable.IArray<float> getConditionArgNum2(uint keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return null;
			}
			global::ParameterTable.Array ary = (global::ParameterTable.Array)map[1295024660u];
			return new global::ParameterTable.MsgPackArray<float>(ary);
		}

		public global::ParameterTable.IArray<string> getConditionArgStr1(uint keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return null;
			}
			global::ParameterTable.Array ary = (global::ParameterTable.Array)map[3134339141u];
			return new global::ParameterTable.MsgPackArray<string>(ary);
		}

		public global::ParameterTable.IArray<byte> getZakoLevel(uint keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return null;
			}
			global::ParameterTable.Array ary = (global::ParameterTable.Array)map[1927236698u];
			return new global::ParameterTable.MsgPackArray<byte>(ary);
		}

		public global::ParameterTable.IArray<byte> getBossLevel(uint keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return null;
			}
			global::ParameterTable.Array ary = (global::ParameterTable.Array)map[1349037640u];
			return new global::ParameterTable.MsgPackArray<byte>(ary);
		}

		public global::ParameterTable.IArray<byte> getZakoRound(uint keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return null;
			}
			global::ParameterTable.Array ary = (global::ParameterTable.Array)map[769354365u];
			return new global::ParameterTable.MsgPackArray<byte>(ary);
		}

		public global::ParameterTable.IArray<byte> getBossRound(uint keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return null;
			}
			global::ParameterTable.Array ary = (global::ParameterTable.Array)map[258771055u];
			return new global::ParameterTable.MsgPackArray<byte>(ary);
		}

		public global::ParameterTable.IArray<uint> getMap(uint keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return null;
			}
			global::ParameterTable.Array ary = (global::ParameterTable.Array)map[2477632187u];
			return new global::ParameterTable.MsgPackArray<uint>(ary);
		}

		/// <summary>
		/// A string list, null when the row is absent, with a new wrapper on each call.
		/// </summary>
		public global::ParameterTable.IArray<string> getWave(uint keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return null;
			}
			global::ParameterTable.Array ary = (global::ParameterTable.Array)map[3657739657u];
			return new global::ParameterTable.MsgPackArray<string>(ary);
		}

		public global::ParameterTable.IArray<byte> getWeakAttr(uint keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return null;
			}
			global::ParameterTable.Array ary = (global::ParameterTable.Array)map[2994466103u];
			return new global::ParameterTable.MsgPackArray<byte>(ary);
		}

		public global::ParameterTable.IArray<string> getBgm(uint keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return null;
			}
			global::ParameterTable.Array ary = (global::ParameterTable.Array)map[2913806041u];
			return new global::ParameterTable.MsgPackArray<string>(ary);
		}

		/// <summary>
		/// Returns string.Empty for a missing row, and otherwise whatever string is stored, null
		/// included.
		/// </summary>
		public string getResultBgm(uint keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return string.Empty;
			}
			return (string)map[4094038858u];
		}
	}
}
