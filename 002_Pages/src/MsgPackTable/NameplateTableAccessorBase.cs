/*
 * Gives typed access to six string columns of one table, each through a string-key and a uint-key
 * overload. Every getter looks the row up with the inherited get and returns string.Empty when
 * nothing is found. Otherwise it casts the value stored at a fixed numeric constant to string. The
 * constants for id, name, handle icon and handle name are the same numbers the Npc accessor uses
 * for those columns.
 */
namespace MsgPackTable
{
	/// <summary>
	/// TableReader から Nameplate テーブルを扱いやすい Collection に上げるためのキャッシュ繰り返し projectScript で上書きするとカスタムロジックだけ残して他は最新で上書きされるファイルの作り方
	/// </summary>
	public class NameplateTableAccessorBase : MsgPackTableAccessorBase
	{
		/// <summary>
		/// The constructor calls reset, so reset has already run whenever a getter is called on an
		/// instance.
		/// </summary>
		public NameplateTableAccessorBase(string tableName, bool isResources = false)
		{
			reset(tableName + ".json", tableName, isResources);
		}
		public string getId(string key)
		{
			var m = get (key);
			if (m == null){
				return string.Empty;
			}
			return (string)m[3208210256U];
		}
		public string getName(string key)
		{
			var m = get (key);
			if (m == null){
				return string.Empty;
			}
			return (string)m[1579384326U];
		}
		public string getNameRuby(string key)
		{
			var m = get (key);
			if (m == null){
				return string.Empty;
			}
			return (string)m[622224167U];
		}
		public string getHandleIcon(string key)
		{
			var m = get (key);
			if (m == null){
				return string.Empty;
			}
			return (string)m[440143247U];
		}
		public string getHandleName(string key)
		{
			var m = get (key);
			if (m == null){
				return string.Empty;
			}
			return (string)m[562780754U];
		}
		public string getMiniIcon(string key)
		{
			var m = get (key);
			if (m == null){
				return string.Empty;
			}
			return (string)m[1927037402U];
		}

		/// <summary>
		/// Lookups by uint key, with the same columns and the same empty-string fallback as the
		/// string-key versions.
		/// </summary>
		public string getId(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return string.Empty;
			}
			return (string)m[3208210256U];
		}
		public string getName(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return string.Empty;
			}
			return (string)m[1579384326U];
		}
		public string getNameRuby(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return string.Empty;
			}
			return (string)m[622224167U];
		}
		public string getHandleIcon(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return string.Empty;
			}
			return (string)m[440143247U];
		}
		public string getHandleName(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return string.Empty;
			}
			return (string)m[562780754U];
		}
		public string getMiniIcon(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return string.Empty;
			}
			return (string)m[1927037402U];
		}
    }
    
    
}
