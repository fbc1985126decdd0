/*
 * Reads the id and file-name string columns of a table row by string key or by uint key, returning
 * string.Empty when the row is not found. The file-name constant is the same one the Music
 * accessor uses for its file name.
 */
namespace MsgPackTable
{
	/// <summary>
	/// TableReader から Out_Emotion テーブルを扱いやすい Collection に上げるためのキャッシュ繰り返し projectScript で上書きするとカスタムロジックだけ残して他は最新で上書きされるファイルの作り方
	/// </summary>
	public class Out_EmotionTableAccessorBase : MsgPackTableAccessorBase
	{
		public Out_EmotionTableAccessorBase(string tableName, bool isResources = false)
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
		public string getFileName(string key)
		{
			var m = get (key);
			if (m == null){
				return string.Empty;
			}
			return (string)m[2620999259U];
		}

		public string getId(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return string.Empty;
			}
			return (string)m[3208210256U];
		}
		public string getFileName(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return string.Empty;
			}
			return (string)m[2620999259U];
		}
    }
    
    
}
