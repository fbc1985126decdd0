/*
 * Reads bingo mission quest-type rows with two fields, a float id and a message id string. Each
 * field is reachable by string key or by uint key hash.
 */
namespace MsgPackTable
{
	using ParameterTable;

	public class Bingo_Mission_QuesttypeTableAccessorBase : MsgPackTableAccessorBase
	{
		public Bingo_Mission_QuesttypeTableAccessorBase(string tableName, bool isResources = false)
		{
			this.reset(tableName + ".json", tableName, isResources);
		}

		public float getId (string key)
		{
			Map result = this.@get(key);
			if (result == null)
				return 0f;
			return PMath.NumericalConvert.ToSingle(result[3208210256u]);
		}

		public string getMsgId (string key)
		{
			Map result = this.@get(key);
			if (result == null)
				return string.Empty;
			return (string)result[4176922427u];
		}

		/// <summary>
		/// Same fields and fallbacks as the string-key overloads above.
		/// </summary>
		public float getId (uint keyHash)
		{
			Map result = this.@get(keyHash);
			if (result == null)
				return 0f;
			return PMath.NumericalConvert.ToSingle(result[3208210256u]);
		}

		public string getMsgId (uint keyHash)
		{
			Map result = this.@get(keyHash);
			if (result == null)
				return string.Empty;
			return (string)result[4176922427u];
		}
	}
}
