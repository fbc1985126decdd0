/*
 * Reads navigator voice rows with two string fields, each reachable by string key or by uint key
 * hash; the constructor points the base accessor at tableName plus ".json".
 */
namespace MsgPackTable
{
	using ParameterTable;

	public class Battlenavigatorvoice001TableAccessorBase : MsgPackTableAccessorBase
	{
		public Battlenavigatorvoice001TableAccessorBase(string tableName, bool isResources = false)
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

		public string getVoiceId (string key)
		{
			Map result = this.@get(key);
			if (result == null)
				return string.Empty;
			return (string)result[1941934839u];
		}

		public string getId (uint keyHash)
		{
			Map result = this.@get(keyHash);
			if (result == null)
				return string.Empty;
			return (string)result[3208210256u];
		}

		public string getVoiceId (uint keyHash)
		{
			Map result = this.@get(keyHash);
			if (result == null)
				return string.Empty;
			return (string)result[1941934839u];
		}
	}
}
