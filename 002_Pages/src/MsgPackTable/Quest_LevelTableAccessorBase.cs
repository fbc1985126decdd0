/*
 * Reads quest-level rows from the table loaded under tableName. The rows hold scalar fields such
 * as ids, mission numbers and levels, plus several array fields of reward and drop data. Each
 * getter finds the row through the base get, by text key or uint key, and reads one field of the
 * returned map. For a missing row, scalars default to string.Empty or 0 and array getters return
 * null; otherwise array getters wrap the stored ParameterTable.Array in a typed MsgPackArray<T>.
 */
namespace MsgPackTable
{
	public class Quest_LevelTableAccessorBase : MsgPackTableAccessorBase
	{
		public Quest_LevelTableAccessorBase(string tableName, bool isResources = false)
		{
			// tableName plus ".json" becomes the file name handed to reset, so "Shop" gives
			// "Shop.json".
			reset(tableName + ".json", tableName, isResources);
		}

		public string getId(string key)
		{
			ParameterTable.Map r = get(key);
			return r == null ? string.Empty : (string)r[(uint)3208210256u];
		}

		public float getClearCount(string key)
		{
			ParameterTable.Map r = get(key);
			// ClearCount is returned as float, not as an integer type, and is 0f when the row is
			// missing.
			return r == null ? 0f : PMath.NumericalConvert.ToSingle(r[(uint)303529098u]);
		}

		public string getQuestId(string key)
		{
			ParameterTable.Map r = get(key);
			return r == null ? string.Empty : (string)r[(uint)2623077981u];
		}

		public uint getStageMission1(string key)
		{
			ParameterTable.Map r = get(key);
			// The three StageMission getters differ only in their field key, and each gives 0 for
			// a missing row.
			return r == null ? (uint)0 : PMath.NumericalConvert.ToUInt32(r[(uint)2883860388u]);
		}

		public uint getStageMission2(string key)
		{
			ParameterTable.Map r = get(key);
			return r == null ? (uint)0 : PMath.NumericalConvert.ToUInt32(r[(uint)854418974u]);
		}

		public uint getStageMission3(string key)
		{
			ParameterTable.Map r = get(key);
			return r == null ? (uint)0 : PMath.NumericalConvert.ToUInt32(r[(uint)1172985480u]);
		}

		public ParameterTable.IArray<uint> getFirstRewardCatalogIds(string key)
		{
			ParameterTable.Map r = get(key);
			// Array getters return null for a missing row instead of an empty array, so callers
			// must check for null before indexing.
			if(r == null)
				return null;

			// A direct cast, so the field must hold a ParameterTable.Array. A new
			// MsgPackArray<uint> wrapper is built on every call.
			ParameterTable.Array v = (ParameterTable.Array)r[(uint)1061580078u];
			return new ParameterTable.MsgPackArray<uint>(v);
		}

		public ParameterTable.IArray<uint> getFirstRewardCounts(string key)
		{
			ParameterTable.Map r = get(key);
			if(r == null)
				return null;

			// Nothing here checks that this array has the same length as the one from
			// getFirstRewardCatalogIds, so callers that combine them by index must compare the
			// lengths themselves.
			ParameterTable.Array v = (ParameterTable.Array)r[(uint)2315698185u];
			return new ParameterTable.MsgPackArray<uint>(v);
		}

		public short getSupportType(string key)
		{
			ParameterTable.Map r = get(key);
			return r == null ? (short)0 : PMath.NumericalConvert.ToInt16(r[(uint)2050648133u]);
		}

		public ushort getRecomLv(string key)
		{
			ParameterTable.Map r = get(key);
			// Converted to ushort; a missing row gives 0.
			return r == null ? (ushort)0 : PMath.NumericalConvert.ToUInt16(r[(uint)2798708270u]);
		}

		public ParameterTable.IArray<string> getCommonDropCatalogIds(string key)
		{
			ParameterTable.Map r = get(key);
			if(r == null)
				return null;

			// The common-drop catalog ids are read as strings here, while the first and complete
			// reward catalog ids are uint arrays.
			ParameterTable.Array v = (ParameterTable.Array)r[(uint)2731693977u];
			return new ParameterTable.MsgPackArray<string>(v);
		}

		public ParameterTable.IArray<float> getCommonDropCounts(string key)
		{
			ParameterTable.Map r = get(key);
			if(r == null)
				return null;

			// This text-key overload looks the field up by the text key "commonDropCounts" rather
			// than a numeric field key, while the uint-key overload uses a numeric key. The
			// element type is float.
			ParameterTable.Array v = (ParameterTable.Array)r[(object)"commonDropCounts"];
			return new ParameterTable.MsgPackArray<float>(v);
		}

		public ParameterTable.IArray<float> getCommonDropRatios(string key)
		{
			ParameterTable.Map r = get(key);
			if(r == null)
				return null;

			// This one also looks up a text key, "commonDropRatios", while the uint-key overload
			// reads a numeric key.
			ParameterTable.Array v = (ParameterTable.Array)r[(object)"commonDropRatios"];
			return new ParameterTable.MsgPackArray<float>(v);
		}

		public ParameterTable.IArray<string> getCommonDropGroups(string key)
		{
			ParameterTable.Map r = get(key);
			if(r == null)
				return null;

			ParameterTable.Array v = (ParameterTable.Array)r[(uint)716983323u];
			return new ParameterTable.MsgPackArray<string>(v);
		}

		public string getDropReward(string key)
		{
			ParameterTable.Map r = get(key);
			// DropReward and StageReward are single strings, and each is string.Empty for a
			// missing row.
			return r == null ? string.Empty : (string)r[(uint)4174353365u];
		}

		public string getStageReward(string key)
		{
			ParameterTable.Map r = get(key);
			return r == null ? string.Empty : (string)r[(uint)1138895165u];
		}

		public ParameterTable.IArray<uint> getCompleteRewardCatalogIds(string key)
		{
			ParameterTable.Map r = get(key);
			if(r == null)
				return null;

			ParameterTable.Array v = (ParameterTable.Array)r[(uint)576016040u];
			return new ParameterTable.MsgPackArray<uint>(v);
		}

		public ParameterTable.IArray<uint> getCompleteRewardCounts(string key)
		{
			ParameterTable.Map r = get(key);
			if(r == null)
				return null;

			ParameterTable.Array v = (ParameterTable.Array)r[(uint)3923880462u];
			// As with the first rewards, this count array's length is not checked against
			// getCompleteRewardCatalogIds.
			return new ParameterTable.MsgPackArray<uint>(v);
		}

		/// <summary>
		/// The uint-key overloads below mirror the text-key getters with the same defaults and
		/// field keys, except that CommonDropCounts and CommonDropRatios use numeric keys here.
		/// </summary>
		public string getId(uint keyHash)
		{
			ParameterTable.Map r = get(keyHash);
			return r == null ? string.Empty : (string)r[(uint)3208210256u];
		}

		public float getClearCount(uint keyHash)
		{
			ParameterTable.Map r = get(keyHash);
			return r == null ? 0f : PMath.NumericalConvert.ToSingle(r[(uint)303529098u]);
		}

		public string getQuestId(uint keyHash)
		{
			ParameterTable.Map r = get(keyHash);
			return r == null ? string.Empty : (string)r[(uint)2623077981u];
		}

		public uint getStageMission1(uint keyHash)
		{
			ParameterTable.Map r = get(keyHash);
			return r == null ? (uint)0 : PMath.NumericalConvert.ToUInt32(r[(uint)2883860388u]);
		}

		public uint getStageMission2(uint keyHash)
		{
			ParameterTable.Map r = get(keyHash);
			return r == null ? (uint)0 : PMath.NumericalConvert.ToUInt32(r[(uint)854418974u]);
		}

		public uint getStageMission3(uint keyHash)
		{
			ParameterTable.Map r = get(keyHash);
			return r == null ? (uint)0 : PMath.NumericalConvert.ToUInt32(r[(uint)1172985480u]);
		}

		public ParameterTable.IArray<uint> getFirstRewardCatalogIds(uint keyHash)
		{
			ParameterTable.Map r = get(keyHash);
			if(r == null)
				return null;

			ParameterTable.Array v = (ParameterTable.Array)r[(uint)1061580078u];
			return new ParameterTable.MsgPackArray<uint>(v);
		}

		public ParameterTable.IArray<uint> getFirstRewardCounts(uint keyHash)
		{
			ParameterTable.Map r = get(keyHash);
			if(r == null)
				return null;

			ParameterTable.Array v = (ParameterTable.Array)r[(uint)2315698185u];
			return new ParameterTable.MsgPackArray<uint>(v);
		}

		public short getSupportType(uint keyHash)
		{
			ParameterTable.Map r = get(keyHash);
			return r == null ? (short)0 : PMath.NumericalConvert.ToInt16(r[(uint)2050648133u]);
		}

		public ushort getRecomLv(uint keyHash)
		{
			ParameterTable.Map r = get(keyHash);
			return r == null ? (ushort)0 : PMath.NumericalConvert.ToUInt16(r[(uint)2798708270u]);
		}

		public ParameterTable.IArray<string> getCommonDropCatalogIds(uint keyHash)
		{
			ParameterTable.Map r = get(keyHash);
			if(r == null)
				return null;

			ParameterTable.Array v = (ParameterTable.Array)r[(uint)2731693977u];
			return new ParameterTable.MsgPackArray<string>(v);
		}

		public ParameterTable.IArray<float> getCommonDropCounts(uint keyHash)
		{
			ParameterTable.Map r = get(keyHash);
			if(r == null)
				return null;

			// Uses a numeric field key where the text-key overload uses the text key
			// "commonDropCounts".
			ParameterTable.Array v = (ParameterTable.Array)r[(uint)1659265872u];
			return new ParameterTable.MsgPackArray<float>(v);
		}

		public ParameterTable.IArray<float> getCommonDropRatios(uint keyHash)
		{
			ParameterTable.Map r = get(keyHash);
			if(r == null)
				return null;

			// Uses a numeric field key where the text-key overload uses the text key
			// "commonDropRatios".
			ParameterTable.Array v = (ParameterTable.Array)r[(uint)26850933u];
			return new ParameterTable.MsgPackArray<float>(v);
		}

		public ParameterTable.IArray<string> getCommonDropGroups(uint keyHash)
		{
			ParameterTable.Map r = get(keyHash);
			if(r == null)
				return null;

			ParameterTable.Array v = (ParameterTable.Array)r[(uint)716983323u];
			return new ParameterTable.MsgPackArray<string>(v);
		}

		public string getDropReward(uint keyHash)
		{
			ParameterTable.Map r = get(keyHash);
			return r == null ? string.Empty : (string)r[(uint)4174353365u];
		}

		public string getStageReward(uint keyHash)
		{
			ParameterTable.Map r = get(keyHash);
			return r == null ? string.Empty : (string)r[(uint)1138895165u];
		}

		public ParameterTable.IArray<uint> getCompleteRewardCatalogIds(uint keyHash)
		{
			ParameterTable.Map r = get(keyHash);
			if(r == null)
				return null;

			ParameterTable.Array v = (ParameterTable.Array)r[(uint)576016040u];
			// A new MsgPackArray<uint> wrapper is built on each call. null is returned earlier
			// when no row matches keyHash.
			return new ParameterTable.MsgPackArray<uint>(v);
		}

		public ParameterTable.IArray<uint> getCompleteRewardCounts(uint keyHash)
		{
			ParameterTable.Map r = get(keyHash);
			if(r == null)
				return null;

			ParameterTable.Array v = (ParameterTable.Array)r[(uint)3923880462u];
			return new ParameterTable.MsgPackArray<uint>(v);
		}
	}
}
