/*
 * Reads bingo mission category rows, each holding an id, a message id and an array of argument
 * types. Rows are fetched by string key or uint key hash, after the constructor points the base
 * accessor at tableName plus ".json".
 */
namespace MsgPackTable
{
	using ParameterTable;

	public class Bingo_Mission_CategoryTableAccessorBase : MsgPackTableAccessorBase
	{
		public Bingo_Mission_CategoryTableAccessorBase(string tableName, bool isResources = false)
		{
			this.reset(tableName + ".json", tableName, isResources);
		}

		public string getId (string key)
		{
			Map result = this.@get(key);
			if (result == null)
				return string.Empty;
			return (string)result[3208210256u];
		}

		public string getMsgId (string key)
		{
			Map result = this.@get(key);
			if (result == null)
				return string.Empty;
			return (string)result[4176922427u];
		}

		public IArray<uint> getArgTypes (string key)
		{
			Map result = this.@get(key);
			if (result == null)
				return null;
			Array result2 = (Array)result[1236717701u];
			return new MsgPackArray<uint>(result2);
		}

		public string getId (uint keyHash)
		{
			Map result = this.@get(keyHash);
			if (result == null)
				return string.Empty;
			return (string)result[3208210256u];
		}

		public string getMsgId (uint keyHash)
		{
			Map result = this.@get(keyHash);
			if (result == null)
				return string.Empty;
			return (string)result[4176922427u];
		}

		/// <summary>
		/// Hash-keyed twin; it reads the same argument-type field as the string overload.
		/// </summary>
		public IArray<uint> getArgTypes (uint keyHash)
		{
			Map result = this.@get(keyHash);
			if (result == null)
				return null;
			Array result2 = (Array)result[1236717701u];
			return new MsgPackArray<uint>(result2);
		}
	}
}
