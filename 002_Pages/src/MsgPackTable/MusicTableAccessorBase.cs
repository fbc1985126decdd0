/*
 * Reads one row of a table by string or uint key and returns eight columns as strings, a float and
 * a bool. Each getter repeats the same steps: it looks the row up and falls back to a type default
 * if the row is absent. Otherwise it reads one column by a numeric constant shared with its twin
 * overload. The defaults are string.Empty, 0 and false, so a missing row looks like a row holding
 * those values.
 */
namespace MsgPackTable
{
	/// <summary>
	/// TableReader から Music テーブルを扱いやすい Collection に上げるためのキャッシュ繰り返し projectScript で上書きするとカスタムロジックだけ残して他は最新で上書きされるファイルの作り方
	/// </summary>
	public class MusicTableAccessorBase : MsgPackTableAccessorBase
	{
		public MusicTableAccessorBase(string tableName, bool isResources = false)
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
		public float getVolume(string key)
		{
			var m = get (key);
			if (m == null){
				return 0;
			}
			// The value is passed as object through NumericalConvert.ToSingle instead of a plain
			// (float) cast; in C#, unboxing with a cast succeeds only when the boxed type is
			// exactly float. A missing row returns 0, which a caller cannot tell from a stored
			// volume of 0.
			return (float)PMath.NumericalConvert.ToSingle((object)(m[3113930206U]));
		}
		public string getAssetBundleFile(string key)
		{
			var m = get (key);
			if (m == null){
				return string.Empty;
			}
			return (string)m[4207074055U];
		}
		public string getCueSheetName(string key)
		{
			var m = get (key);
			if (m == null){
				return string.Empty;
			}
			return (string)m[2260941359U];
		}
		public string getTitleName(string key)
		{
			var m = get (key);
			if (m == null){
				return string.Empty;
			}
			return (string)m[1836380391U];
		}
		public string getAlbumName(string key)
		{
			var m = get (key);
			if (m == null){
				return string.Empty;
			}
			return (string)m[3546564827U];
		}
		public bool getIsPause(string key)
		{
			var m = get (key);
			if (m == null){
				return false;
			}
			// A missing row reads as false, the same as a row whose flag is false.
			return (bool)m[3733840851U];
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
		public float getVolume(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return 0;
			}
			return (float)PMath.NumericalConvert.ToSingle((object)(m[3113930206U]));
		}
		public string getAssetBundleFile(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return string.Empty;
			}
			return (string)m[4207074055U];
		}
		public string getCueSheetName(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return string.Empty;
			}
			return (string)m[2260941359U];
		}
		public string getTitleName(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return string.Empty;
			}
			return (string)m[1836380391U];
		}
		public string getAlbumName(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return string.Empty;
			}
			return (string)m[3546564827U];
		}
		public bool getIsPause(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return false;
			}
			return (bool)m[3733840851U];
		}
    }
    
    
}
