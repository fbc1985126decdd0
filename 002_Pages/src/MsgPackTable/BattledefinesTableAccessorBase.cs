/*
 * Reads an ID, a float value and a string per row, by string or uint key, and returns string.Empty
 * or 0f when get finds no row. Its getters use the same column constants as the ID, value and
 * string getters of the camera parameter accessor.
 */
namespace MsgPackTable
{
	/// <summary>
	/// Battledefinesテーブル アクセサ
	/// </summary>
	public class BattledefinesTableAccessorBase : MsgPackTableAccessorBase
	{
		public BattledefinesTableAccessorBase( string tableName, bool isResources = false )
		{
			// tableName + ".json" is the file argument passed to reset.
			this.reset( tableName+".json", tableName, isResources );
		}

		/// <summary>
		/// ID
		/// </summary>
		public string getId(string key)
		{
			var map = this.get(key);
			if(map==null)
			{
				return string.Empty;
			}
			return (string)map[(uint)0xBF396750];
		}
		/// <summary>
		/// 値
		/// </summary>
		public float getValue(string key)
		{
			var map = this.get(key);
			if(map==null)
			{
				return 0f;
			}
			// A missing row reads as 0f, so a zero value and an absent row look the same to
			// callers.
			return PMath.NumericalConvert.ToSingle(map[(uint)0x1D775834]);
		}
		/// <summary>
		/// 文字列
		/// </summary>
		public string getStr(string key)
		{
			var map = this.get(key);
			if(map==null)
			{
				return string.Empty;
			}
			return (string)map[(uint)0x5CAEA3F9];
		}

		/// <summary>
		/// ID
		/// </summary>
		public string getId(uint keyHash)
		{
			var map = this.get(keyHash);
			if(map==null)
			{
				return string.Empty;
			}
			return (string)map[(uint)0xBF396750];
		}
		/// <summary>
		/// 値
		/// </summary>
		public float getValue(uint keyHash)
		{
			var map = this.get(keyHash);
			if(map==null)
			{
				return 0f;
			}
			return PMath.NumericalConvert.ToSingle(map[(uint)0x1D775834]);
		}
		/// <summary>
		/// 文字列
		/// </summary>
		public string getStr(uint keyHash)
		{
			var map = this.get(keyHash);
			if(map==null)
			{
				return string.Empty;
			}
			return (string)map[(uint)0x5CAEA3F9];
		}
	}
}
