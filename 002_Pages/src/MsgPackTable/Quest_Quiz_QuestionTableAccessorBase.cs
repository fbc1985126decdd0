/*
 * Reads quiz-question rows from the table loaded under tableName. Each row holds an id, a genre
 * type, a difficulty and a sentence, plus arrays of success strings and failure strings. When no
 * row matches, scalar getters default to string.Empty or 0 and array getters return null. Each
 * getter has a text-key overload and a uint-key overload that read the same field key.
 */
namespace MsgPackTable
{
	public class Quest_Quiz_QuestionTableAccessorBase : MsgPackTableAccessorBase
	{
		public Quest_Quiz_QuestionTableAccessorBase(string tableName, bool isResources = false)
		{
			reset(tableName + ".json", tableName, isResources);
		}

		public string getId(string key)
		{
			ParameterTable.Map r = get(key);
			return r == null ? string.Empty : (string)r[(uint)3208210256u];
		}

		public uint getGenreType(string key)
		{
			ParameterTable.Map r = get(key);
			// GenreType uses the same field key as the GenreType getter in
			// Quest_Quiz_RecipeTableAccessorBase. Both convert to uint and return 0 for a missing
			// row.
			return r == null ? (uint)0 : PMath.NumericalConvert.ToUInt32(r[(uint)2266567256u]);
		}

		public uint getDifficulty(string key)
		{
			ParameterTable.Map r = get(key);
			// Difficulty is read as uint. The 0 returned for a missing row can't be told apart
			// from a stored 0.
			return r == null ? (uint)0 : PMath.NumericalConvert.ToUInt32(r[(uint)3144380399u]);
		}

		public string getSentence(string key)
		{
			ParameterTable.Map r = get(key);
			return r == null ? string.Empty : (string)r[(uint)2640727765u];
		}

		public ParameterTable.IArray<string> getSuccesses(string key)
		{
			ParameterTable.Map r = get(key);
			if(r == null)
				return null;

			// Cast directly to ParameterTable.Array and wrapped in a new MsgPackArray<string> on
			// each call. A missing row returns null earlier, not an empty array.
			ParameterTable.Array v = (ParameterTable.Array)r[(uint)1354809828u];
			return new ParameterTable.MsgPackArray<string>(v);
		}

		public ParameterTable.IArray<string> getFailures(string key)
		{
			ParameterTable.Map r = get(key);
			if(r == null)
				return null;

			ParameterTable.Array v = (ParameterTable.Array)r[(uint)4148995630u];
			return new ParameterTable.MsgPackArray<string>(v);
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

		public uint getGenreType(uint keyHash)
		{
			ParameterTable.Map r = get(keyHash);
			return r == null ? (uint)0 : PMath.NumericalConvert.ToUInt32(r[(uint)2266567256u]);
		}

		public uint getDifficulty(uint keyHash)
		{
			ParameterTable.Map r = get(keyHash);
			return r == null ? (uint)0 : PMath.NumericalConvert.ToUInt32(r[(uint)3144380399u]);
		}

		public string getSentence(uint keyHash)
		{
			ParameterTable.Map r = get(keyHash);
			return r == null ? string.Empty : (string)r[(uint)2640727765u];
		}

		public ParameterTable.IArray<string> getSuccesses(uint keyHash)
		{
			ParameterTable.Map r = get(keyHash);
			if(r == null)
				return null;

			ParameterTable.Array v = (ParameterTable.Array)r[(uint)1354809828u];
			return new ParameterTable.MsgPackArray<string>(v);
		}

		public ParameterTable.IArray<string> getFailures(uint keyHash)
		{
			ParameterTable.Map r = get(keyHash);
			if(r == null)
				return null;

			ParameterTable.Array v = (ParameterTable.Array)r[(uint)4148995630u];
			return new ParameterTable.MsgPackArray<string>(v);
		}
	}
}
