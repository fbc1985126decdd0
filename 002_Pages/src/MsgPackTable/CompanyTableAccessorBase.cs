/*
 * Reads a company table through MsgPackTableAccessorBase. The constructor loads tableName +
 * ".json" with reset, and each getter fetches a row with @get, by string key or by uint keyHash,
 * then casts one fixed column to string. A missing row gives string.Empty, never null.
 */
namespace MsgPackTable
{
	public class CompanyTableAccessorBase : MsgPackTableAccessorBase
	{
		public CompanyTableAccessorBase(string tableName, bool isResources = false)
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

		public string getName(string key)
		{
			var value = @get(key);
			if (value == null) {
				return string.Empty;
			}

			return (string)value[1579384326U];
		}

		public string getIcon(string key)
		{
			var value = @get(key);
			if (value == null) {
				return string.Empty;
			}

			return (string)value[1704208859U];
		}

		public string getId(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return string.Empty;
			}

			return (string)value[3208210256U];
		}

		public string getName(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return string.Empty;
			}

			return (string)value[1579384326U];
		}

		public string getIcon(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return string.Empty;
			}

			return (string)value[1704208859U];
		}
	}
}
