/*
 * Reads id, width, height and a message from one table row by string key or by uint key. Numbers
 * pass through PMath.NumericalConvert from object, and a missing row gives 0 or string.Empty.
 */
namespace MsgPackTable
{
	/// <summary>
	/// TableReader から Pc_Resolution テーブルを扱いやすい Collection に上げるためのキャッシュ繰り返し projectScript で上書きするとカスタムロジックだけ残して他は最新で上書きされるファイルの作り方
	/// </summary>
	public class Pc_ResolutionTableAccessorBase : MsgPackTableAccessorBase
	{
		public Pc_ResolutionTableAccessorBase(string tableName, bool isResources = false)
		{
			reset(tableName + ".json", tableName, isResources);
		}
		public float getId(string key)
		{
			var m = get (key);
			if (m == null){
				return 0;
			}
			// The id is read as a float from the same column constant that other accessors read as
			// a string. A result of 0 stands for a missing row.
			return (float)PMath.NumericalConvert.ToSingle((object)(m[3208210256U]));
		}
		public uint getWidth(string key)
		{
			var m = get (key);
			if (m == null){
				return 0;
			}
			// Width and height are uint, so they cannot be negative. A missing row gives 0 for
			// both, so an unknown key reads as 0 by 0.
			return (uint)PMath.NumericalConvert.ToUInt32((object)(m[2350531887U]));
		}
		public uint getHeight(string key)
		{
			var m = get (key);
			if (m == null){
				return 0;
			}
			return (uint)PMath.NumericalConvert.ToUInt32((object)(m[4115522831U]));
		}
		public string getMsg(string key)
		{
			var m = get (key);
			if (m == null){
				return string.Empty;
			}
			return (string)m[1753898927U];
		}

		public float getId(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return 0;
			}
			return (float)PMath.NumericalConvert.ToSingle((object)(m[3208210256U]));
		}
		public uint getWidth(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return 0;
			}
			return (uint)PMath.NumericalConvert.ToUInt32((object)(m[2350531887U]));
		}
		public uint getHeight(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return 0;
			}
			return (uint)PMath.NumericalConvert.ToUInt32((object)(m[4115522831U]));
		}
		public string getMsg(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return string.Empty;
			}
			return (string)m[1753898927U];
		}
    }
    
    
}
