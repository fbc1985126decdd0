/*
 * Reads a cut-demo parameter table through MsgPackTableAccessorBase. The constructor loads
 * tableName + ".json" with reset. Each getter fetches a row with @get, by string key or uint
 * keyHash, and reads one fixed uint column key.
 */
namespace MsgPackTable
{
	public class Cutdemo_ParameterTableAccessorBase : MsgPackTableAccessorBase
	{
		public Cutdemo_ParameterTableAccessorBase(string tableName, bool isResources = false)
		{
			reset(tableName + ".json", tableName, isResources);
		}

		public string getId(string key)
		{
			var value = @get(key);
			if (value == null) {
				return string.Empty;
			}

			return (string)value[3208210256U];
		}

		public string getArg0(string key)
		{
			var value = @get(key);
			if (value == null) {
				return string.Empty;
			}

			return (string)value[4191043208U];
		}

		/// <summary>
		/// Unlike Arg0 and Arg2, which are plain strings, Arg1 is an array column wrapped as
		/// MsgPackArray&lt;string&gt;. A missing row gives null rather than string.Empty.
		/// </summary>
		public ParameterTable.IArray<string> getArg1(string key)
		{
			var value = @get(key);
			if (value == null) {
				return null;
			}

			var array = (ParameterTable.Array)value[2395541022U];
			return new ParameterTable.MsgPackArray<string>(array);
		}

		public string getArg2(string key)
		{
			var value = @get(key);
			if (value == null) {
				return string.Empty;
			}

			return (string)value[398483364U];
		}

		public string getId(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return string.Empty;
			}

			return (string)value[3208210256U];
		}

		public string getArg0(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return string.Empty;
			}

			return (string)value[4191043208U];
		}

		/// <summary>
		/// Same as the string-key getArg1: null for a missing row, otherwise a new string array
		/// wrapper per call.
		/// </summary>
		public ParameterTable.IArray<string> getArg1(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return null;
			}

			var array = (ParameterTable.Array)value[2395541022U];
			return new ParameterTable.MsgPackArray<string>(array);
		}

		public string getArg2(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return string.Empty;
			}

			return (string)value[398483364U];
		}
	}
}
