/*
 * Reads chapter-row fields from the table loaded under tableName. Each getter calls the base get
 * and reads one fixed numeric field key of the returned map. When the row is missing, strings
 * default to string.Empty, numbers to 0 and the bool to false. A uint-key overload mirrors each
 * text-key getter.
 */
namespace MsgPackTable
{
	public class Quest_ChapterTableAccessorBase : MsgPackTableAccessorBase
	{
		public Quest_ChapterTableAccessorBase(string tableName, bool isResources = false)
		{
			reset(tableName + ".json", tableName, isResources);
		}

		public string getId(string key)
		{
			ParameterTable.Map r = get(key);
			return r == null ? string.Empty : (string)r[(uint)3208210256u];
		}

		public float getSortPriority(string key)
		{
			ParameterTable.Map r = get(key);
			// SortPriority is stored and returned as float, with 0f for a missing row.
			return r == null ? 0f : PMath.NumericalConvert.ToSingle(r[(uint)1244418545u]);
		}

		public byte getTitleIndex(string key)
		{
			ParameterTable.Map r = get(key);
			// NumericalConvert converts the stored value to byte; a missing row gives 0.
			return r == null ? (byte)0 : PMath.NumericalConvert.ToByte(r[(uint)1464722017u]);
		}

		public string getName(string key)
		{
			ParameterTable.Map r = get(key);
			return r == null ? string.Empty : (string)r[(uint)1579384326u];
		}

		public string getListBanner(string key)
		{
			ParameterTable.Map r = get(key);
			return r == null ? string.Empty : (string)r[(uint)999998798u];
		}

		public string getTopBanner(string key)
		{
			ParameterTable.Map r = get(key);
			return r == null ? string.Empty : (string)r[(uint)1997994041u];
		}

		public string getBgm(string key)
		{
			ParameterTable.Map r = get(key);
			return r == null ? string.Empty : (string)r[(uint)2913806041u];
		}

		public uint getPartId(string key)
		{
			ParameterTable.Map r = get(key);
			// Ids such as PartId and TutoTipsId come back as uint with 0 for a missing row, so a
			// missing row can't be told apart from a stored 0.
			return r == null ? (uint)0 : PMath.NumericalConvert.ToUInt32(r[(uint)3877112585u]);
		}

		public uint getTutoTipsId(string key)
		{
			ParameterTable.Map r = get(key);
			return r == null ? (uint)0 : PMath.NumericalConvert.ToUInt32(r[(uint)2787708973u]);
		}

		public bool getShowShopBtn(string key)
		{
			ParameterTable.Map r = get(key);
			// The bool is unboxed with a direct cast, not converted, so the row must hold a bool
			// under this key. false is the default for a missing row.
			return r == null ? false : (bool)r[(uint)4290281592u];
		}

		/// <summary>
		/// The uint-key overloads below read the same field keys, with the same defaults, as the
		/// text-key getters above.
		/// </summary>
		public string getId(uint keyHash)
		{
			ParameterTable.Map r = get(keyHash);
			return r == null ? string.Empty : (string)r[(uint)3208210256u];
		}

		public float getSortPriority(uint keyHash)
		{
			ParameterTable.Map r = get(keyHash);
			return r == null ? 0f : PMath.NumericalConvert.ToSingle(r[(uint)1244418545u]);
		}

		public byte getTitleIndex(uint keyHash)
		{
			ParameterTable.Map r = get(keyHash);
			return r == null ? (byte)0 : PMath.NumericalConvert.ToByte(r[(uint)1464722017u]);
		}

		public string getName(uint keyHash)
		{
			ParameterTable.Map r = get(keyHash);
			return r == null ? string.Empty : (string)r[(uint)1579384326u];
		}

		public string getListBanner(uint keyHash)
		{
			ParameterTable.Map r = get(keyHash);
			return r == null ? string.Empty : (string)r[(uint)999998798u];
		}

		public string getTopBanner(uint keyHash)
		{
			ParameterTable.Map r = get(keyHash);
			return r == null ? string.Empty : (string)r[(uint)1997994041u];
		}

		public string getBgm(uint keyHash)
		{
			ParameterTable.Map r = get(keyHash);
			return r == null ? string.Empty : (string)r[(uint)2913806041u];
		}

		public uint getPartId(uint keyHash)
		{
			ParameterTable.Map r = get(keyHash);
			return r == null ? (uint)0 : PMath.NumericalConvert.ToUInt32(r[(uint)3877112585u]);
		}

		public uint getTutoTipsId(uint keyHash)
		{
			ParameterTable.Map r = get(keyHash);
			return r == null ? (uint)0 : PMath.NumericalConvert.ToUInt32(r[(uint)2787708973u]);
		}

		public bool getShowShopBtn(uint keyHash)
		{
			ParameterTable.Map r = get(keyHash);
			return r == null ? false : (bool)r[(uint)4290281592u];
		}
	}
}
