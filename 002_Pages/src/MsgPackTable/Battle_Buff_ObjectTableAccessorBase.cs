/*
 * Exposes one row of a buff table as typed values: two strings, an sbyte, three ints, two floats
 * and a uint array, each readable by string key or by uint key. Every getter first calls get on
 * the base class. A missing row gives string.Empty, 0, 0f or null. A present row has its column
 * read under a fixed uint constant and then either cast or converted through NumericalConvert. The
 * uint overloads below repeat the string ones column for column.
 */
namespace MsgPackTable
{
	/// <summary>
	/// Battle_Buff_Objectテーブル アクセサ
	/// </summary>
	public class Battle_Buff_ObjectTableAccessorBase : MsgPackTableAccessorBase
	{
		public Battle_Buff_ObjectTableAccessorBase( string tableName, bool isResources = false )
		{
			// Loads tableName + ".json" through reset, passing the plain name as the second
			// argument.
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
				// A missing row returns an empty string, so callers cannot tell it apart from a
				// row whose ID is empty.
				return string.Empty;
			}
			return (string)map[(uint)0xBF396750];
		}
		/// <summary>
		/// 発動タイミング
		/// </summary>
		public sbyte getTiming(string key)
		{
			var map = this.get(key);
			if(map==null)
			{
				return 0;
			}
			// The result is an sbyte, so the timing value lies in -128 to 127; a missing row reads
			// as 0, the same as a stored 0.
			return PMath.NumericalConvert.ToSByte(map[(uint)0x13B196EB]);
		}
		/// <summary>
		/// メッセージID
		/// </summary>
		public string getMessageId(string key)
		{
			var map = this.get(key);
			if(map==null)
			{
				return string.Empty;
			}
			return (string)map[(uint)0xA4C3A0DA];
		}
		/// <summary>
		/// 撃破値
		/// </summary>
		public int getDefeatNum(string key)
		{
			var map = this.get(key);
			if(map==null)
			{
				return 0;
			}
			return PMath.NumericalConvert.ToInt32(map[(uint)0x9492D445]);
		}
		/// <summary>
		/// 発生値
		/// </summary>
		public int getIncidenceNum(string key)
		{
			var map = this.get(key);
			if(map==null)
			{
				return 0;
			}
			return PMath.NumericalConvert.ToInt32(map[(uint)0x70683C5D]);
		}
		/// <summary>
		/// 効果発動確率
		/// </summary>
		public float getProbability(string key)
		{
			var map = this.get(key);
			if(map==null)
			{
				return 0f;
			}
			// Probability comes back as a float; a missing row reads as 0f, the same as a row that
			// stores zero.
			return PMath.NumericalConvert.ToSingle(map[(uint)0xDEAE6E4B]);
		}
		/// <summary>
		/// 発動回数
		/// </summary>
		public int getActivateLimit(string key)
		{
			var map = this.get(key);
			if(map==null)
			{
				return 0;
			}
			return PMath.NumericalConvert.ToInt32(map[(uint)0x4747B5B8]);
		}
		/// <summary>
		/// クエスト時間延長(秒)
		/// </summary>
		public float getAddQuestTime(string key)
		{
			var map = this.get(key);
			if(map==null)
			{
				return 0f;
			}
			return PMath.NumericalConvert.ToSingle(map[(uint)0xC732DF3C]);
		}
		/// <summary>
		/// Buffs
		/// </summary>
		public ParameterTable.IArray<uint> getBuffs(string key)
		{
			var map = this.get(key);
			if(map==null)
			{
				// Unlike the scalar getters, a missing row yields null rather than an empty array,
				// so callers must null-check before iterating.
				return null;
			}
			var array = (ParameterTable.Array)map[(uint)0xCFC0D8AB];
			// Each call wraps the stored array in a new MsgPackArray<uint>, and the uint element
			// type is given here at the wrapper, not read from the row.
			return new ParameterTable.MsgPackArray<uint>(array);
		}

		/// <summary>
		/// ID
		/// </summary>
		public string getId(uint keyHash)
		{
			// The uint overloads use the same column constants as the string ones above; changing
			// a constant in one set needs the same change in the other.
			var map = this.get(keyHash);
			if(map==null)
			{
				return string.Empty;
			}
			return (string)map[(uint)0xBF396750];
		}
		/// <summary>
		/// 発動タイミング
		/// </summary>
		public sbyte getTiming(uint keyHash)
		{
			var map = this.get(keyHash);
			if(map==null)
			{
				return 0;
			}
			return PMath.NumericalConvert.ToSByte(map[(uint)0x13B196EB]);
		}
		/// <summary>
		/// メッセージID
		/// </summary>
		public string getMessageId(uint keyHash)
		{
			var map = this.get(keyHash);
			if(map==null)
			{
				return string.Empty;
			}
			return (string)map[(uint)0xA4C3A0DA];
		}
		/// <summary>
		/// 撃破値
		/// </summary>
		public int getDefeatNum(uint keyHash)
		{
			var map = this.get(keyHash);
			if(map==null)
			{
				return 0;
			}
			return PMath.NumericalConvert.ToInt32(map[(uint)0x9492D445]);
		}
		/// <summary>
		/// 発生値
		/// </summary>
		public int getIncidenceNum(uint keyHash)
		{
			var map = this.get(keyHash);
			if(map==null)
			{
				return 0;
			}
			return PMath.NumericalConvert.ToInt32(map[(uint)0x70683C5D]);
		}
		/// <summary>
		/// 効果発動確率
		/// </summary>
		public float getProbability(uint keyHash)
		{
			var map = this.get(keyHash);
			if(map==null)
			{
				return 0f;
			}
			return PMath.NumericalConvert.ToSingle(map[(uint)0xDEAE6E4B]);
		}
		/// <summary>
		/// 発動回数
		/// </summary>
		public int getActivateLimit(uint keyHash)
		{
			var map = this.get(keyHash);
			if(map==null)
			{
				return 0;
			}
			return PMath.NumericalConvert.ToInt32(map[(uint)0x4747B5B8]);
		}
		/// <summary>
		/// クエスト時間延長(秒)
		/// </summary>
		public float getAddQuestTime(uint keyHash)
		{
			var map = this.get(keyHash);
			if(map==null)
			{
				return 0f;
			}
			return PMath.NumericalConvert.ToSingle(map[(uint)0xC732DF3C]);
		}
		/// <summary>
		/// Buffs
		/// </summary>
		public ParameterTable.IArray<uint> getBuffs(uint keyHash)
		{
			var map = this.get(keyHash);
			if(map==null)
			{
				return null;
			}
			var array = (ParameterTable.Array)map[(uint)0xCFC0D8AB];
			return new ParameterTable.MsgPackArray<uint>(array);
		}
	}
}
