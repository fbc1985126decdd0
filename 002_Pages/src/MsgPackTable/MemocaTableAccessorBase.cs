/*
 * Returns six string columns of one table row, each readable by string key or by uint key. Both
 * overloads of a getter index the row with the same numeric constant, so changing a column's
 * constant means editing it in two places. Every getter returns string.Empty when the lookup finds
 * no row. For a found row, the value is cast to string and returned as stored.
 */
namespace MsgPackTable
{
	/// <summary>
	/// TableReader から Memoca テーブルを扱いやすい Collection に上げるためのキャッシュ繰り返し projectScript で上書きするとカスタムロジックだけ残して他は最新で上書きされるファイルの作り方
	/// </summary>
	public class MemocaTableAccessorBase : MsgPackTableAccessorBase
	{
		/// <summary>
		/// Builds the file name by appending ".json" to tableName, so a tableName of "T" becomes
		/// "T.json". The bare name and isResources go to reset unchanged.
		/// </summary>
		public MemocaTableAccessorBase(string tableName, bool isResources = false)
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
		public string getDesc(string key)
		{
			var m = get (key);
			if (m == null){
				return string.Empty;
			}
			return (string)m[196455508U];
		}
		public string getShortDesc(string key)
		{
			var m = get (key);
			if (m == null){
				return string.Empty;
			}
			return (string)m[2443991567U];
		}
		public string getReading(string key)
		{
			var m = get (key);
			if (m == null){
				return string.Empty;
			}
			return (string)m[3239771201U];
		}
		public string getPassiveSkillId(string key)
		{
			var m = get (key);
			if (m == null){
				return string.Empty;
			}
			return (string)m[1435543528U];
		}

		/// <summary>
		/// The uint overloads mirror the string-key ones above field for field; only the lookup
		/// call differs.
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
		public string getDesc(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return string.Empty;
			}
			return (string)m[196455508U];
		}
		public string getShortDesc(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return string.Empty;
			}
			return (string)m[2443991567U];
		}
		public string getReading(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return string.Empty;
			}
			return (string)m[3239771201U];
		}
		public string getPassiveSkillId(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return string.Empty;
			}
			return (string)m[1435543528U];
		}
    }
    
    
}
