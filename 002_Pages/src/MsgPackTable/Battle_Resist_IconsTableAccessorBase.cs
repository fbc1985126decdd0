/*
 * Reads per-row strings for an icon table: an ID, short and long attribute names, a string array
 * of attribute names, and eight further single-string columns. Each getter looks up the row with
 * get and returns string.Empty, or null for the array, when the row is absent. Otherwise it reads
 * the column under a fixed uint constant. Every column has a string-key overload and a uint-key
 * overload that share the same constant.
 */
namespace MsgPackTable
{
	/// <summary>
	/// Battle_Resist_Iconsテーブル アクセサ
	/// </summary>
	public class Battle_Resist_IconsTableAccessorBase : MsgPackTableAccessorBase
	{
		public Battle_Resist_IconsTableAccessorBase( string tableName, bool isResources = false )
		{
			// reset receives the name with ".json" appended as its first argument and the bare
			// name as its second.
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
		/// 短い属性名
		/// </summary>
		public string getShortAttr(string key)
		{
			var map = this.get(key);
			if(map==null)
			{
				// An absent row gives string.Empty for every string getter in this class, never
				// null.
				return string.Empty;
			}
			return (string)map[(uint)0x9E67D54F];
		}
		/// <summary>
		/// 長い属性名
		/// </summary>
		public string getLongAttr(string key)
		{
			var map = this.get(key);
			if(map==null)
			{
				return string.Empty;
			}
			return (string)map[(uint)0x037CC0D0];
		}
		/// <summary>
		/// 属性名のリスト
		/// </summary>
		public ParameterTable.IArray<string> getAttrList(string key)
		{
			var map = this.get(key);
			if(map==null)
			{
				// The list getter returns null for an absent row; it is the only getter here that
				// does not fall back to an empty value.
				return null;
			}
			// The column is cast to ParameterTable.Array and wrapped in a fresh
			// MsgPackArray<string> on each call, so holding the result avoids rebuilding the
			// wrapper on repeated reads.
			var array = (ParameterTable.Array)map[(uint)0xB75BFF36];
			return new ParameterTable.MsgPackArray<string>(array);
		}
		/// <summary>
		/// ライフル
		/// </summary>
		public string getLifle(string key)
		{
			var map = this.get(key);
			if(map==null)
			{
				return string.Empty;
			}
			// The eight columns from here to the end of this overload set are plain string reads
			// that differ only in their uint constant.
			return (string)map[(uint)0x6404D336];
		}
		/// <summary>
		/// バズーカ
		/// </summary>
		public string getBazo(string key)
		{
			var map = this.get(key);
			if(map==null)
			{
				return string.Empty;
			}
			// The text is returned exactly as stored, with no trimming or further lookup applied
			// here.
			return (string)map[(uint)0xF1A3AC36];
		}
		/// <summary>
		/// ハンドガン
		/// </summary>
		public string getHandgun(string key)
		{
			var map = this.get(key);
			if(map==null)
			{
				return string.Empty;
			}
			return (string)map[(uint)0xC101B432];
		}
		/// <summary>
		/// スナイパー
		/// </summary>
		public string getSniper(string key)
		{
			var map = this.get(key);
			if(map==null)
			{
				return string.Empty;
			}
			return (string)map[(uint)0xAE2848CB];
		}
		/// <summary>
		/// ハンマー
		/// </summary>
		public string getHammer(string key)
		{
			var map = this.get(key);
			if(map==null)
			{
				return string.Empty;
			}
			return (string)map[(uint)0xDEF58A36];
		}
		/// <summary>
		/// 剣
		/// </summary>
		public string getSword(string key)
		{
			var map = this.get(key);
			if(map==null)
			{
				return string.Empty;
			}
			return (string)map[(uint)0x9AE5C70F];
		}
		/// <summary>
		/// 槍
		/// </summary>
		public string getLance(string key)
		{
			var map = this.get(key);
			if(map==null)
			{
				return string.Empty;
			}
			return (string)map[(uint)0x283BB6AE];
		}
		/// <summary>
		/// 剣盾
		/// </summary>
		public string getSwordShield(string key)
		{
			var map = this.get(key);
			if(map==null)
			{
				return string.Empty;
			}
			return (string)map[(uint)0xA279DDEC];
		}

		/// <summary>
		/// ID
		/// </summary>
		public string getId(uint keyHash)
		{
			// The uint overloads mirror the string ones above column for column, so a constant
			// changed in one set must also change in the other.
			var map = this.get(keyHash);
			if(map==null)
			{
				return string.Empty;
			}
			return (string)map[(uint)0xBF396750];
		}
		/// <summary>
		/// 短い属性名
		/// </summary>
		public string getShortAttr(uint keyHash)
		{
			var map = this.get(keyHash);
			if(map==null)
			{
				return string.Empty;
			}
			return (string)map[(uint)0x9E67D54F];
		}
		/// <summary>
		/// 長い属性名
		/// </summary>
		public string getLongAttr(uint keyHash)
		{
			var map = this.get(keyHash);
			if(map==null)
			{
				return string.Empty;
			}
			return (string)map[(uint)0x037CC0D0];
		}
		/// <summary>
		/// 属性名のリスト
		/// </summary>
		public ParameterTable.IArray<string> getAttrList(uint keyHash)
		{
			var map = this.get(keyHash);
			if(map==null)
			{
				// This has the same null-on-missing behaviour as the string-key list getter.
				return null;
			}
			var array = (ParameterTable.Array)map[(uint)0xB75BFF36];
			return new ParameterTable.MsgPackArray<string>(array);
		}
		/// <summary>
		/// ライフル
		/// </summary>
		public string getLifle(uint keyHash)
		{
			var map = this.get(keyHash);
			if(map==null)
			{
				return string.Empty;
			}
			return (string)map[(uint)0x6404D336];
		}
		/// <summary>
		/// バズーカ
		/// </summary>
		public string getBazo(uint keyHash)
		{
			var map = this.get(keyHash);
			if(map==null)
			{
				return string.Empty;
			}
			return (string)map[(uint)0xF1A3AC36];
		}
		/// <summary>
		/// ハンドガン
		/// </summary>
		public string getHandgun(uint keyHash)
		{
			var map = this.get(keyHash);
			if(map==null)
			{
				return string.Empty;
			}
			return (string)map[(uint)0xC101B432];
		}
		/// <summary>
		/// スナイパー
		/// </summary>
		public string getSniper(uint keyHash)
		{
			var map = this.get(keyHash);
			if(map==null)
			{
				return string.Empty;
			}
			return (string)map[(uint)0xAE2848CB];
		}
		/// <summary>
		/// ハンマー
		/// </summary>
		public string getHammer(uint keyHash)
		{
			var map = this.get(keyHash);
			if(map==null)
			{
				return string.Empty;
			}
			return (string)map[(uint)0xDEF58A36];
		}
		/// <summary>
		/// 剣
		/// </summary>
		public string getSword(uint keyHash)
		{
			var map = this.get(keyHash);
			if(map==null)
			{
				return string.Empty;
			}
			return (string)map[(uint)0x9AE5C70F];
		}
		/// <summary>
		/// 槍
		/// </summary>
		public string getLance(uint keyHash)
		{
			var map = this.get(keyHash);
			if(map==null)
			{
				return string.Empty;
			}
			return (string)map[(uint)0x283BB6AE];
		}
		/// <summary>
		/// 剣盾
		/// </summary>
		public string getSwordShield(uint keyHash)
		{
			var map = this.get(keyHash);
			if(map==null)
			{
				return string.Empty;
			}
			// Adding a column means adding a getter to each overload set to keep the two sets
			// matching.
			return (string)map[(uint)0xA279DDEC];
		}
	}
}
