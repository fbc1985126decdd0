/*
 * Reads interest rows, each with four string columns and one integer weight, by string key or uint
 * key. Each getter calls get and falls back to string.Empty or 0 when no row is found. Otherwise
 * it casts the string columns directly and converts the weight with NumericalConvert.ToInt32.
 */
namespace MsgPackTable
{
	/// <summary>
	/// Battle_Lockon_Interestテーブル アクセサ
	/// </summary>
	public class Battle_Lockon_InterestTableAccessorBase : MsgPackTableAccessorBase
	{
		public Battle_Lockon_InterestTableAccessorBase( string tableName, bool isResources = false )
		{
			// The file argument is the name with ".json" appended, so "lockon" becomes
			// "lockon.json".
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
		/// 種別ID
		/// </summary>
		public string getInterest_id(string key)
		{
			var map = this.get(key);
			if(map==null)
			{
				return string.Empty;
			}
			// String columns are taken by a direct cast, with none of the conversion step the
			// numeric weight column goes through.
			return (string)map[(uint)0x5A95FF89];
		}
		/// <summary>
		/// 種類
		/// </summary>
		public string getType(string key)
		{
			var map = this.get(key);
			if(map==null)
			{
				return string.Empty;
			}
			return (string)map[(uint)0x8CDE5729];
		}
		/// <summary>
		/// パラメータ1
		/// </summary>
		public string getPrm1(string key)
		{
			var map = this.get(key);
			if(map==null)
			{
				return string.Empty;
			}
			return (string)map[(uint)0x9C83D66E];
		}
		/// <summary>
		/// ウエイト(%)
		/// </summary>
		public int getWeight(string key)
		{
			var map = this.get(key);
			if(map==null)
			{
				return 0;
			}
			// The weight is read as an int through NumericalConvert; a missing row reads as 0,
			// which looks the same as a zero weight.
			return PMath.NumericalConvert.ToInt32(map[(uint)0x07CD5541]);
		}

		/// <summary>
		/// ID
		/// </summary>
		public string getId(uint keyHash)
		{
			// These read the same columns as the string overloads, looked up by a uint row key
			// instead.
			var map = this.get(keyHash);
			if(map==null)
			{
				return string.Empty;
			}
			return (string)map[(uint)0xBF396750];
		}
		/// <summary>
		/// 種別ID
		/// </summary>
		public string getInterest_id(uint keyHash)
		{
			var map = this.get(keyHash);
			if(map==null)
			{
				return string.Empty;
			}
			return (string)map[(uint)0x5A95FF89];
		}
		/// <summary>
		/// 種類
		/// </summary>
		public string getType(uint keyHash)
		{
			var map = this.get(keyHash);
			if(map==null)
			{
				return string.Empty;
			}
			return (string)map[(uint)0x8CDE5729];
		}
		/// <summary>
		/// パラメータ1
		/// </summary>
		public string getPrm1(uint keyHash)
		{
			var map = this.get(keyHash);
			if(map==null)
			{
				return string.Empty;
			}
			return (string)map[(uint)0x9C83D66E];
		}
		/// <summary>
		/// ウエイト(%)
		/// </summary>
		public int getWeight(uint keyHash)
		{
			var map = this.get(keyHash);
			if(map==null)
			{
				return 0;
			}
			return PMath.NumericalConvert.ToInt32(map[(uint)0x07CD5541]);
		}
	}
}
