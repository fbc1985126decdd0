/*
 * Returns seven string columns of a table row, each by string key or by uint key, and does nothing
 * beyond reading values. Each getter calls the inherited get and answers string.Empty when no row
 * is found. Otherwise it casts the value stored under a numeric constant to string. Several
 * constants (id, name, handle name, handle icon) match those in the Nameplate accessor. The icon
 * constant matches the one in March_Tension_Detail and Payment_Element.
 */
namespace MsgPackTable
{
	/// <summary>
	/// TableReader から Npc テーブルを扱いやすい Collection に上げるためのキャッシュ繰り返し projectScript で上書きするとカスタムロジックだけ残して他は最新で上書きされるファイルの作り方
	/// </summary>
	public class NpcTableAccessorBase : MsgPackTableAccessorBase
	{
		/// <summary>
		/// reset receives tableName + ".json", the plain tableName and isResources, in that order.
		/// </summary>
		public NpcTableAccessorBase(string tableName, bool isResources = false)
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
		public string getIcon(string key)
		{
			var m = get (key);
			if (m == null){
				return string.Empty;
			}
			return (string)m[1704208859U];
		}
		public string getHandleName(string key)
		{
			var m = get (key);
			if (m == null){
				return string.Empty;
			}
			return (string)m[562780754U];
		}
		public string getHandleIcon(string key)
		{
			var m = get (key);
			if (m == null){
				return string.Empty;
			}
			return (string)m[440143247U];
		}
		/// <summary>
		/// getVoiceAB and getVoiceId read two separate columns. Both give string.Empty for a
		/// missing row, so an empty result may mean either that no row was found or that the stored
		/// value is empty.
		/// </summary>
		public string getVoiceAB(string key)
		{
			var m = get (key);
			if (m == null){
				return string.Empty;
			}
			return (string)m[1768660226U];
		}
		public string getVoiceId(string key)
		{
			var m = get (key);
			if (m == null){
				return string.Empty;
			}
			return (string)m[1941934839U];
		}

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
		public string getIcon(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return string.Empty;
			}
			return (string)m[1704208859U];
		}
		public string getHandleName(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return string.Empty;
			}
			return (string)m[562780754U];
		}
		public string getHandleIcon(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return string.Empty;
			}
			return (string)m[440143247U];
		}
		public string getVoiceAB(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return string.Empty;
			}
			return (string)m[1768660226U];
		}
		public string getVoiceId(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return string.Empty;
			}
			return (string)m[1941934839U];
		}
    }
    
    
}
