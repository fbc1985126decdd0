/*
 * Reads four columns of a table row by string key or by uint key: two strings, a float and a float
 * array. A missing row gives string.Empty, 0 or null, depending on the column type.
 */
namespace MsgPackTable
{
	/// <summary>
	/// TableReader から Npc_Ai テーブルを扱いやすい Collection に上げるためのキャッシュ繰り返し projectScript で上書きするとカスタムロジックだけ残して他は最新で上書きされるファイルの作り方
	/// </summary>
	public class Npc_AiTableAccessorBase : MsgPackTableAccessorBase
	{
		public Npc_AiTableAccessorBase(string tableName, bool isResources = false)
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
		public string getAiType(string key)
		{
			var m = get (key);
			if (m == null){
				return string.Empty;
			}
			return (string)m[3957346155U];
		}
		public float getAiTime(string key)
		{
			var m = get (key);
			if (m == null){
				return 0;
			}
			// The value is converted from object through NumericalConvert.ToSingle rather than
			// unboxed, and the result is 0 when the row is absent.
			return (float)PMath.NumericalConvert.ToSingle((object)(m[145391623U]));
		}
		public ParameterTable.IArray<float> getAiPos(string key)
		{
			var m = get (key);
			if (m == null){
				return null;
			}
			// This overload indexes the row by the text "aiPos", while the uint overload below
			// uses the constant 1670080567U. A null return means no row was found.
			var a = (ParameterTable.Array)(m["aiPos"]);
			return new ParameterTable.MsgPackArray<float>(a);
		}

		public string getId(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return string.Empty;
			}
			return (string)m[3208210256U];
		}
		public string getAiType(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return string.Empty;
			}
			return (string)m[3957346155U];
		}
		public float getAiTime(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return 0;
			}
			return (float)PMath.NumericalConvert.ToSingle((object)(m[145391623U]));
		}
		public ParameterTable.IArray<float> getAiPos(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return null;
			}
			var a = (ParameterTable.Array)(m[1670080567U]);
			return new ParameterTable.MsgPackArray<float>(a);
		}
    }
    
    
}
