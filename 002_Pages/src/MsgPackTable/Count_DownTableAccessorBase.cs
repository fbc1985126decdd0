/*
 * Reads a count-down table through MsgPackTableAccessorBase. After the constructor loads tableName
 * + ".json" with reset, each getter looks up a row with @get, by string key or by uint keyHash,
 * and casts one fixed column to string. A missing row gives string.Empty.
 */
namespace MsgPackTable
{
	public class Count_DownTableAccessorBase : MsgPackTableAccessorBase
	{
		public Count_DownTableAccessorBase(string tableName, bool isResources = false)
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

		public string getPrefabName(string key)
		{
			var value = @get(key);
			if (value == null) {
				return string.Empty;
			}

			return (string)value[1156851531U];
		}

		public string getRwdWinMessage(string key)
		{
			var value = @get(key);
			if (value == null) {
				return string.Empty;
			}

			return (string)value[4010200150U];
		}

		public string getId(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return string.Empty;
			}

			return (string)value[3208210256U];
		}

		public string getPrefabName(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return string.Empty;
			}

			return (string)value[1156851531U];
		}

		public string getRwdWinMessage(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return string.Empty;
			}

			return (string)value[4010200150U];
		}
	}
}
