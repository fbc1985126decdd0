/*
 * Reads four columns per row, by string or uint key: an ID, an icon path ID, a positive-effect
 * flag and an integer priority. Missing rows give string.Empty, false or 0. Otherwise the strings
 * and the flag are cast directly, and the priority goes through NumericalConvert.ToInt32.
 */
namespace MsgPackTable
{
	/// <summary>
	/// Battle_Ui_Iconテーブル アクセサ
	/// </summary>
	public class Battle_Ui_IconTableAccessorBase : MsgPackTableAccessorBase
	{
		public Battle_Ui_IconTableAccessorBase( string tableName, bool isResources = false )
		{
			// The file argument is tableName + ".json".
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
		/// アイコンパスID
		/// </summary>
		public string getIcon(string key)
		{
			var map = this.get(key);
			if(map==null)
			{
				return string.Empty;
			}
			return (string)map[(uint)0x659429DB];
		}
		/// <summary>
		/// プラス効果
		/// </summary>
		public bool getIsPositive(string key)
		{
			var map = this.get(key);
			if(map==null)
			{
				// A missing row reads as false, the same as a row whose flag is stored as false.
				return false;
			}
			return (bool)map[(uint)0xD1FC9186];
		}
		/// <summary>
		/// 優先度
		/// </summary>
		public int getPriority(string key)
		{
			var map = this.get(key);
			if(map==null)
			{
				return 0;
			}
			// Missing rows give priority 0, which callers cannot separate from a stored 0.
			return PMath.NumericalConvert.ToInt32(map[(uint)0x62A6DC27]);
		}

		/// <summary>
		/// ID
		/// </summary>
		public string getId(uint keyHash)
		{
			// These mirror the string-key getters and use the same column constants.
			var map = this.get(keyHash);
			if(map==null)
			{
				return string.Empty;
			}
			return (string)map[(uint)0xBF396750];
		}
		/// <summary>
		/// アイコンパスID
		/// </summary>
		public string getIcon(uint keyHash)
		{
			var map = this.get(keyHash);
			if(map==null)
			{
				return string.Empty;
			}
			return (string)map[(uint)0x659429DB];
		}
		/// <summary>
		/// プラス効果
		/// </summary>
		public bool getIsPositive(uint keyHash)
		{
			var map = this.get(keyHash);
			if(map==null)
			{
				return false;
			}
			return (bool)map[(uint)0xD1FC9186];
		}
		/// <summary>
		/// 優先度
		/// </summary>
		public int getPriority(uint keyHash)
		{
			var map = this.get(keyHash);
			if(map==null)
			{
				return 0;
			}
			return PMath.NumericalConvert.ToInt32(map[(uint)0x62A6DC27]);
		}
	}
}
