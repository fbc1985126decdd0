/*
 * Reads quiz-recipe rows from the table loaded under tableName. Each row holds quest and section
 * ids, a genre type, a difficulty range, a question count, life, a time limit, a sheet id and
 * answer settings. Every getter does a single lookup through the base get and then reads one fixed
 * numeric field key; none of the fields is an array. Missing rows give string.Empty, 0 or false,
 * and a uint-key overload mirrors each text-key getter.
 */
namespace MsgPackTable
{
	public class Quest_Quiz_RecipeTableAccessorBase : MsgPackTableAccessorBase
	{
		public Quest_Quiz_RecipeTableAccessorBase(string tableName, bool isResources = false)
		{
			reset(tableName + ".json", tableName, isResources);
		}

		public string getId(string key)
		{
			ParameterTable.Map r = get(key);
			return r == null ? string.Empty : (string)r[(uint)3208210256u];
		}

		public uint getQuestType(string key)
		{
			ParameterTable.Map r = get(key);
			return r == null ? (uint)0 : PMath.NumericalConvert.ToUInt32(r[(uint)2963481061u]);
		}

		public uint getSectionId(string key)
		{
			ParameterTable.Map r = get(key);
			return r == null ? (uint)0 : PMath.NumericalConvert.ToUInt32(r[(uint)1133189504u]);
		}

		public uint getGenreType(string key)
		{
			ParameterTable.Map r = get(key);
			return r == null ? (uint)0 : PMath.NumericalConvert.ToUInt32(r[(uint)2266567256u]);
		}

		public uint getDifficultyMin(string key)
		{
			ParameterTable.Map r = get(key);
			// DifficultyMin and DifficultyMax are read separately. Nothing here checks that the
			// minimum does not exceed the maximum, and a missing row gives 0 for both.
			return r == null ? (uint)0 : PMath.NumericalConvert.ToUInt32(r[(uint)59573166u]);
		}

		public uint getDifficultyMax(string key)
		{
			ParameterTable.Map r = get(key);
			return r == null ? (uint)0 : PMath.NumericalConvert.ToUInt32(r[(uint)1065368823u]);
		}

		public ushort getQuestionsCount(string key)
		{
			ParameterTable.Map r = get(key);
			// QuestionsCount, Life and TimelimitSeconds are converted to ushort. Each is 0 for a
			// missing row, the same as a stored 0.
			return r == null ? (ushort)0 : PMath.NumericalConvert.ToUInt16(r[(uint)77446959u]);
		}

		public ushort getLife(string key)
		{
			ParameterTable.Map r = get(key);
			return r == null ? (ushort)0 : PMath.NumericalConvert.ToUInt16(r[(uint)432881406u]);
		}

		public ushort getTimelimitSeconds(string key)
		{
			ParameterTable.Map r = get(key);
			return r == null ? (ushort)0 : PMath.NumericalConvert.ToUInt16(r[(uint)2086547741u]);
		}

		public string getMsgSheetId(string key)
		{
			ParameterTable.Map r = get(key);
			// MsgSheetId is read with a direct string cast. It is string.Empty for a missing row,
			// but null if the stored value is null.
			return r == null ? string.Empty : (string)r[(uint)1203741076u];
		}

		public bool getAnswerShuffle(string key)
		{
			ParameterTable.Map r = get(key);
			// Unboxed with a direct bool cast, so the row must hold a bool under this key; false
			// when no row matches.
			return r == null ? false : (bool)r[(uint)4152999369u];
		}

		public short getAnswerNumber(string key)
		{
			ParameterTable.Map r = get(key);
			// AnswerNumber is a signed short, unlike the unsigned counts above, and is 0 for a
			// missing row.
			return r == null ? (short)0 : PMath.NumericalConvert.ToInt16(r[(uint)2551170133u]);
		}

		/// <summary>
		/// The uint-key overloads below repeat the field keys and defaults of the text-key getters
		/// above.
		/// </summary>
		public string getId(uint keyHash)
		{
			ParameterTable.Map r = get(keyHash);
			return r == null ? string.Empty : (string)r[(uint)3208210256u];
		}

		public uint getQuestType(uint keyHash)
		{
			ParameterTable.Map r = get(keyHash);
			return r == null ? (uint)0 : PMath.NumericalConvert.ToUInt32(r[(uint)2963481061u]);
		}

		public uint getSectionId(uint keyHash)
		{
			ParameterTable.Map r = get(keyHash);
			return r == null ? (uint)0 : PMath.NumericalConvert.ToUInt32(r[(uint)1133189504u]);
		}

		public uint getGenreType(uint keyHash)
		{
			ParameterTable.Map r = get(keyHash);
			return r == null ? (uint)0 : PMath.NumericalConvert.ToUInt32(r[(uint)2266567256u]);
		}

		public uint getDifficultyMin(uint keyHash)
		{
			ParameterTable.Map r = get(keyHash);
			return r == null ? (uint)0 : PMath.NumericalConvert.ToUInt32(r[(uint)59573166u]);
		}

		public uint getDifficultyMax(uint keyHash)
		{
			ParameterTable.Map r = get(keyHash);
			return r == null ? (uint)0 : PMath.NumericalConvert.ToUInt32(r[(uint)1065368823u]);
		}

		public ushort getQuestionsCount(uint keyHash)
		{
			ParameterTable.Map r = get(keyHash);
			return r == null ? (ushort)0 : PMath.NumericalConvert.ToUInt16(r[(uint)77446959u]);
		}

		public ushort getLife(uint keyHash)
		{
			ParameterTable.Map r = get(keyHash);
			return r == null ? (ushort)0 : PMath.NumericalConvert.ToUInt16(r[(uint)432881406u]);
		}

		public ushort getTimelimitSeconds(uint keyHash)
		{
			ParameterTable.Map r = get(keyHash);
			return r == null ? (ushort)0 : PMath.NumericalConvert.ToUInt16(r[(uint)2086547741u]);
		}

		public string getMsgSheetId(uint keyHash)
		{
			ParameterTable.Map r = get(keyHash);
			return r == null ? string.Empty : (string)r[(uint)1203741076u];
		}

		public bool getAnswerShuffle(uint keyHash)
		{
			ParameterTable.Map r = get(keyHash);
			return r == null ? false : (bool)r[(uint)4152999369u];
		}

		public short getAnswerNumber(uint keyHash)
		{
			ParameterTable.Map r = get(keyHash);
			// Uses the same short conversion and 0 default as the text-key getAnswerNumber.
			return r == null ? (short)0 : PMath.NumericalConvert.ToInt16(r[(uint)2551170133u]);
		}
	}
}
