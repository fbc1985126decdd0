/*
 * Reads three float tuning values per row from a table loaded through the base class, keyed either
 * by a string or by a uint. Each getter fetches the row map with get and returns 0f when no row
 * exists. Otherwise it reads the column stored under a fixed uint constant and converts it with
 * NumericalConvert.ToSingle. The string and uint overloads read the same three columns.
 */
namespace MsgPackTable
{
	/// <summary>
	/// Battle_Ai_Parameterテーブル アクセサ
	/// </summary>
	public class Battle_Ai_ParameterTableAccessorBase : MsgPackTableAccessorBase
	{
		public Battle_Ai_ParameterTableAccessorBase( string tableName, bool isResources = false )
		{
			// The file argument is the table name with ".json" appended, so a name of "ai" loads
			// "ai.json"; the bare name and isResources pass through unchanged.
			this.reset( tableName+".json", tableName, isResources );
		}

		/// <summary>
		/// 傾向_距離
		/// </summary>
		public float getTrendDistance(string key)
		{
			var map = this.get(key);
			if(map==null)
			{
				return 0f;
			}
			return PMath.NumericalConvert.ToSingle(map[(uint)0xD2ACB654]);
		}
		/// <summary>
		/// 傾向_スタイル
		/// </summary>
		public float getTrendStyle(string key)
		{
			var map = this.get(key);
			if(map==null)
			{
				return 0f;
			}
			return PMath.NumericalConvert.ToSingle(map[(uint)0x26C4129F]);
		}
		/// <summary>
		/// 傾向_積極性
		/// </summary>
		public float getTrendAggress(string key)
		{
			var map = this.get(key);
			if(map==null)
			{
				return 0f;
			}
			return PMath.NumericalConvert.ToSingle(map[(uint)0x93B22D88]);
		}

		/// <summary>
		/// 傾向_距離
		/// </summary>
		public float getTrendDistance(uint keyHash)
		{
			var map = this.get(keyHash);
			if(map==null)
			{
				return 0f;
			}
			return PMath.NumericalConvert.ToSingle(map[(uint)0xD2ACB654]);
		}
		/// <summary>
		/// 傾向_スタイル
		/// </summary>
		public float getTrendStyle(uint keyHash)
		{
			var map = this.get(keyHash);
			if(map==null)
			{
				return 0f;
			}
			return PMath.NumericalConvert.ToSingle(map[(uint)0x26C4129F]);
		}
		/// <summary>
		/// 傾向_積極性
		/// </summary>
		public float getTrendAggress(uint keyHash)
		{
			var map = this.get(keyHash);
			if(map==null)
			{
				return 0f;
			}
			return PMath.NumericalConvert.ToSingle(map[(uint)0x93B22D88]);
		}
	}
}
