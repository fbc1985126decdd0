/*
 * Reads one camera setting row holding an ID, a boolean flag, a float value and a string, looked
 * up by string or uint key. Each getter returns string.Empty, false or 0f when get finds no row.
 * Otherwise it returns the column stored under its fixed uint constant.
 */
namespace MsgPackTable
{
	/// <summary>
	/// Battlecameraparameterテーブル アクセサ
	/// </summary>
	public class BattlecameraparameterTableAccessorBase : MsgPackTableAccessorBase
	{
		public BattlecameraparameterTableAccessorBase( string tableName, bool isResources = false )
		{
			// Loads the file named tableName + ".json".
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
		/// フラグ
		/// </summary>
		public bool getFlag(string key)
		{
			var map = this.get(key);
			if(map==null)
			{
				return false;
			}
			// The flag is cast directly, while the value column goes through
			// NumericalConvert.ToSingle, so only the value column passes through a conversion
			// step.
			return (bool)map[(uint)0xD1F4EB9A];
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
			// These read the same columns as the string overloads, by uint key.
			var map = this.get(keyHash);
			if(map==null)
			{
				return string.Empty;
			}
			return (string)map[(uint)0xBF396750];
		}
		/// <summary>
		/// フラグ
		/// </summary>
		public bool getFlag(uint keyHash)
		{
			var map = this.get(keyHash);
			if(map==null)
			{
				return false;
			}
			return (bool)map[(uint)0xD1F4EB9A];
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
