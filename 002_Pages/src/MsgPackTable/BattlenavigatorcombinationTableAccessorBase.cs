/*
 * Reads one row holding a row ID and four numbered line slots, each slot with an sbyte play type,
 * a float delay and a uint array of voice IDs. Each getter calls get with a string or uint key and
 * returns string.Empty, 0, 0f or null when no row exists. Otherwise it reads the slot's column
 * under its own uint constant, converting numbers through NumericalConvert and wrapping arrays in
 * a new MsgPackArray<uint>. Slots 01 to 04 use distinct constants, and the uint overloads repeat
 * the string ones with the same constants.
 */
namespace MsgPackTable
{
	/// <summary>
	/// Battlenavigatorcombinationテーブル アクセサ
	/// </summary>
	public class BattlenavigatorcombinationTableAccessorBase : MsgPackTableAccessorBase
	{
		public BattlenavigatorcombinationTableAccessorBase( string tableName, bool isResources = false )
		{
			// reset gets tableName + ".json" as the file and the bare name as the table name.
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
		/// セリフ①タイプ
		/// </summary>
		public sbyte getPlayType01(string key)
		{
			var map = this.get(key);
			if(map==null)
			{
				return 0;
			}
			// The play type is returned as an sbyte, so it ranges from -128 to 127; a missing row
			// gives 0, the same as a stored type 0.
			return PMath.NumericalConvert.ToSByte(map[(uint)0x0243FD42]);
		}
		/// <summary>
		/// セリフ①再生のディレイ時間
		/// </summary>
		public float getDelayTime01(string key)
		{
			var map = this.get(key);
			if(map==null)
			{
				return 0f;
			}
			// The delay is returned as stored, and the getter applies no unit change or clamping
			// of its own.
			return PMath.NumericalConvert.ToSingle(map[(uint)0x6957930E]);
		}
		/// <summary>
		/// セリフ①ボイスID配列
		/// </summary>
		public ParameterTable.IArray<uint> getVoiceIds01(string key)
		{
			var map = this.get(key);
			if(map==null)
			{
				// A missing row gives null here, not an empty array, so code that iterates voice
				// IDs must check for null first.
				return null;
			}
			var array = (ParameterTable.Array)map[(uint)0x8F4C1A71];
			// Each call builds a new MsgPackArray<uint> over the stored array, so repeated calls
			// return distinct wrapper objects.
			return new ParameterTable.MsgPackArray<uint>(array);
		}
		/// <summary>
		/// セリフ②タイプ
		/// </summary>
		public sbyte getPlayType02(string key)
		{
			var map = this.get(key);
			if(map==null)
			{
				return 0;
			}
			// Slot 02 repeats slot 01's pattern with its own constants; swapping slot constants
			// would make one slot read another slot's data.
			return PMath.NumericalConvert.ToSByte(map[(uint)0x9B4AACF8]);
		}
		/// <summary>
		/// セリフ②再生のディレイ時間
		/// </summary>
		public float getDelayTime02(string key)
		{
			var map = this.get(key);
			if(map==null)
			{
				return 0f;
			}
			return PMath.NumericalConvert.ToSingle(map[(uint)0xF05EC2B4]);
		}
		/// <summary>
		/// セリフ②ボイスID配列
		/// </summary>
		public ParameterTable.IArray<uint> getVoiceIds02(string key)
		{
			var map = this.get(key);
			if(map==null)
			{
				return null;
			}
			var array = (ParameterTable.Array)map[(uint)0x16454BCB];
			return new ParameterTable.MsgPackArray<uint>(array);
		}
		/// <summary>
		/// セリフ③タイプ
		/// </summary>
		public sbyte getPlayType03(string key)
		{
			var map = this.get(key);
			if(map==null)
			{
				return 0;
			}
			// Slot 03 follows the same pattern: sbyte type, float delay and uint voice array.
			return PMath.NumericalConvert.ToSByte(map[(uint)0xEC4D9C6E]);
		}
		/// <summary>
		/// セリフ③再生のディレイ時間
		/// </summary>
		public float getDelayTime03(string key)
		{
			var map = this.get(key);
			if(map==null)
			{
				return 0f;
			}
			return PMath.NumericalConvert.ToSingle(map[(uint)0x8759F222]);
		}
		/// <summary>
		/// セリフ③ボイスID配列
		/// </summary>
		public ParameterTable.IArray<uint> getVoiceIds03(string key)
		{
			var map = this.get(key);
			if(map==null)
			{
				return null;
			}
			var array = (ParameterTable.Array)map[(uint)0x61427B5D];
			return new ParameterTable.MsgPackArray<uint>(array);
		}
		/// <summary>
		/// セリフ④タイプ
		/// </summary>
		public sbyte getPlayType04(string key)
		{
			var map = this.get(key);
			if(map==null)
			{
				return 0;
			}
			// Slot 04 is the last slot; no getter here returns a slot count, so callers inspect
			// each slot's values themselves.
			return PMath.NumericalConvert.ToSByte(map[(uint)0x722909CD]);
		}
		/// <summary>
		/// セリフ④再生のディレイ時間
		/// </summary>
		public float getDelayTime04(string key)
		{
			var map = this.get(key);
			if(map==null)
			{
				return 0f;
			}
			return PMath.NumericalConvert.ToSingle(map[(uint)0x193D6781]);
		}
		/// <summary>
		/// セリフ④ボイスID配列
		/// </summary>
		public ParameterTable.IArray<uint> getVoiceIds04(string key)
		{
			var map = this.get(key);
			if(map==null)
			{
				return null;
			}
			var array = (ParameterTable.Array)map[(uint)0xFF26EEFE];
			return new ParameterTable.MsgPackArray<uint>(array);
		}

		/// <summary>
		/// ID
		/// </summary>
		public string getId(uint keyHash)
		{
			// The uint-key overloads below read the same columns as the string-key ones above; a
			// constant changed in one set must be changed in the other so both keys return the
			// same data.
			var map = this.get(keyHash);
			if(map==null)
			{
				return string.Empty;
			}
			return (string)map[(uint)0xBF396750];
		}
		/// <summary>
		/// セリフ①タイプ
		/// </summary>
		public sbyte getPlayType01(uint keyHash)
		{
			var map = this.get(keyHash);
			if(map==null)
			{
				return 0;
			}
			// This reads the same type column as the string-key getPlayType01, and a missing row
			// again gives 0.
			return PMath.NumericalConvert.ToSByte(map[(uint)0x0243FD42]);
		}
		/// <summary>
		/// セリフ①再生のディレイ時間
		/// </summary>
		public float getDelayTime01(uint keyHash)
		{
			var map = this.get(keyHash);
			if(map==null)
			{
				return 0f;
			}
			return PMath.NumericalConvert.ToSingle(map[(uint)0x6957930E]);
		}
		/// <summary>
		/// セリフ①ボイスID配列
		/// </summary>
		public ParameterTable.IArray<uint> getVoiceIds01(uint keyHash)
		{
			var map = this.get(keyHash);
			if(map==null)
			{
				// This returns null on a missing row, matching the string-key voice array getter.
				return null;
			}
			var array = (ParameterTable.Array)map[(uint)0x8F4C1A71];
			return new ParameterTable.MsgPackArray<uint>(array);
		}
		/// <summary>
		/// セリフ②タイプ
		/// </summary>
		public sbyte getPlayType02(uint keyHash)
		{
			var map = this.get(keyHash);
			if(map==null)
			{
				return 0;
			}
			return PMath.NumericalConvert.ToSByte(map[(uint)0x9B4AACF8]);
		}
		/// <summary>
		/// セリフ②再生のディレイ時間
		/// </summary>
		public float getDelayTime02(uint keyHash)
		{
			var map = this.get(keyHash);
			if(map==null)
			{
				return 0f;
			}
			return PMath.NumericalConvert.ToSingle(map[(uint)0xF05EC2B4]);
		}
		/// <summary>
		/// セリフ②ボイスID配列
		/// </summary>
		public ParameterTable.IArray<uint> getVoiceIds02(uint keyHash)
		{
			var map = this.get(keyHash);
			if(map==null)
			{
				return null;
			}
			var array = (ParameterTable.Array)map[(uint)0x16454BCB];
			return new ParameterTable.MsgPackArray<uint>(array);
		}
		/// <summary>
		/// セリフ③タイプ
		/// </summary>
		public sbyte getPlayType03(uint keyHash)
		{
			var map = this.get(keyHash);
			if(map==null)
			{
				return 0;
			}
			return PMath.NumericalConvert.ToSByte(map[(uint)0xEC4D9C6E]);
		}
		/// <summary>
		/// セリフ③再生のディレイ時間
		/// </summary>
		public float getDelayTime03(uint keyHash)
		{
			var map = this.get(keyHash);
			if(map==null)
			{
				return 0f;
			}
			return PMath.NumericalConvert.ToSingle(map[(uint)0x8759F222]);
		}
		/// <summary>
		/// セリフ③ボイスID配列
		/// </summary>
		public ParameterTable.IArray<uint> getVoiceIds03(uint keyHash)
		{
			var map = this.get(keyHash);
			if(map==null)
			{
				return null;
			}
			var array = (ParameterTable.Array)map[(uint)0x61427B5D];
			return new ParameterTable.MsgPackArray<uint>(array);
		}
		/// <summary>
		/// セリフ④タイプ
		/// </summary>
		public sbyte getPlayType04(uint keyHash)
		{
			var map = this.get(keyHash);
			if(map==null)
			{
				return 0;
			}
			return PMath.NumericalConvert.ToSByte(map[(uint)0x722909CD]);
		}
		/// <summary>
		/// セリフ④再生のディレイ時間
		/// </summary>
		public float getDelayTime04(uint keyHash)
		{
			var map = this.get(keyHash);
			if(map==null)
			{
				return 0f;
			}
			return PMath.NumericalConvert.ToSingle(map[(uint)0x193D6781]);
		}
		/// <summary>
		/// セリフ④ボイスID配列
		/// </summary>
		public ParameterTable.IArray<uint> getVoiceIds04(uint keyHash)
		{
			var map = this.get(keyHash);
			if(map==null)
			{
				return null;
			}
			var array = (ParameterTable.Array)map[(uint)0xFF26EEFE];
			// This wraps the slot 04 array in a new MsgPackArray<uint> on each call, like the
			// other voice array getters.
			return new ParameterTable.MsgPackArray<uint>(array);
		}
	}
}
