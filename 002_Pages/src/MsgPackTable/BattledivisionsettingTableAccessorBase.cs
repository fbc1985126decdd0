/*
 * Reads one row holding an ID string and eight float columns, by string or uint key. Each getter
 * calls get and returns string.Empty or 0f when no row exists. Otherwise it converts the column
 * under its fixed uint constant with NumericalConvert.ToSingle. The uint overloads repeat the
 * string ones with the same constants.
 */
namespace MsgPackTable
{
	/// <summary>
	/// Battledivisionsettingテーブル アクセサ
	/// </summary>
	public class BattledivisionsettingTableAccessorBase : MsgPackTableAccessorBase
	{
		public BattledivisionsettingTableAccessorBase( string tableName, bool isResources = false )
		{
			// The file passed to reset is tableName + ".json", so "division" loads
			// "division.json".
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
		/// 加速度影響値
		/// </summary>
		public float getAccelRatio(string key)
		{
			var map = this.get(key);
			if(map==null)
			{
				// Every float getter here returns 0f for a missing row, so a caller multiplying by
				// this ratio gets 0 rather than an error when the row is absent.
				return 0f;
			}
			return PMath.NumericalConvert.ToSingle(map[(uint)0xBB1ED104]);
		}
		/// <summary>
		/// 減速度影響値
		/// </summary>
		public float getDecelRatio(string key)
		{
			var map = this.get(key);
			if(map==null)
			{
				return 0f;
			}
			return PMath.NumericalConvert.ToSingle(map[(uint)0x2E2D63CA]);
		}
		/// <summary>
		/// ダッシュスタミナ消費量(秒)
		/// </summary>
		public float getDashStaminaSec(string key)
		{
			var map = this.get(key);
			if(map==null)
			{
				return 0f;
			}
			// Values labelled per second are returned as stored, with no time scaling here: a
			// stored 2.5 comes back as 2.5f.
			return PMath.NumericalConvert.ToSingle(map[(uint)0x0F8844F4]);
		}
		/// <summary>
		/// ダッシュ力最大値
		/// </summary>
		public float getDashForceMax(string key)
		{
			var map = this.get(key);
			if(map==null)
			{
				return 0f;
			}
			return PMath.NumericalConvert.ToSingle(map[(uint)0x67E829BC]);
		}
		/// <summary>
		/// ダッシュ起動力最大値
		/// </summary>
		public float getDashStartForceMax(string key)
		{
			var map = this.get(key);
			if(map==null)
			{
				return 0f;
			}
			// Maximum values are not clamped or compared against any other column; each getter
			// reads only its own column.
			return PMath.NumericalConvert.ToSingle(map[(uint)0xF7DD3F6B]);
		}
		/// <summary>
		/// ダッシュ起動力減少時間(秒)
		/// </summary>
		public float getDashStartSec(string key)
		{
			var map = this.get(key);
			if(map==null)
			{
				return 0f;
			}
			return PMath.NumericalConvert.ToSingle(map[(uint)0xFEBCA2A8]);
		}
		/// <summary>
		/// スタミナ回復量(秒)
		/// </summary>
		public float getStaminaRecoverSec(string key)
		{
			var map = this.get(key);
			if(map==null)
			{
				return 0f;
			}
			// Recovery amount and recovery wait are separate columns read independently, and no
			// ordering between them is enforced.
			return PMath.NumericalConvert.ToSingle(map[(uint)0x8BF09420]);
		}
		/// <summary>
		/// スタミナ回復待機時間(秒)
		/// </summary>
		public float getStaminaRecoverWait(string key)
		{
			var map = this.get(key);
			if(map==null)
			{
				return 0f;
			}
			return PMath.NumericalConvert.ToSingle(map[(uint)0xCC0B5DF5]);
		}

		/// <summary>
		/// ID
		/// </summary>
		public string getId(uint keyHash)
		{
			// The uint overloads share every column constant with the string overloads above, so
			// editing a constant means editing both.
			var map = this.get(keyHash);
			if(map==null)
			{
				return string.Empty;
			}
			return (string)map[(uint)0xBF396750];
		}
		/// <summary>
		/// 加速度影響値
		/// </summary>
		public float getAccelRatio(uint keyHash)
		{
			var map = this.get(keyHash);
			if(map==null)
			{
				return 0f;
			}
			return PMath.NumericalConvert.ToSingle(map[(uint)0xBB1ED104]);
		}
		/// <summary>
		/// 減速度影響値
		/// </summary>
		public float getDecelRatio(uint keyHash)
		{
			var map = this.get(keyHash);
			if(map==null)
			{
				return 0f;
			}
			// This reads the same column as the string-key getDecelRatio, by uint row key.
			return PMath.NumericalConvert.ToSingle(map[(uint)0x2E2D63CA]);
		}
		/// <summary>
		/// ダッシュスタミナ消費量(秒)
		/// </summary>
		public float getDashStaminaSec(uint keyHash)
		{
			var map = this.get(keyHash);
			if(map==null)
			{
				return 0f;
			}
			return PMath.NumericalConvert.ToSingle(map[(uint)0x0F8844F4]);
		}
		/// <summary>
		/// ダッシュ力最大値
		/// </summary>
		public float getDashForceMax(uint keyHash)
		{
			var map = this.get(keyHash);
			if(map==null)
			{
				return 0f;
			}
			return PMath.NumericalConvert.ToSingle(map[(uint)0x67E829BC]);
		}
		/// <summary>
		/// ダッシュ起動力最大値
		/// </summary>
		public float getDashStartForceMax(uint keyHash)
		{
			var map = this.get(keyHash);
			if(map==null)
			{
				return 0f;
			}
			return PMath.NumericalConvert.ToSingle(map[(uint)0xF7DD3F6B]);
		}
		/// <summary>
		/// ダッシュ起動力減少時間(秒)
		/// </summary>
		public float getDashStartSec(uint keyHash)
		{
			var map = this.get(keyHash);
			if(map==null)
			{
				return 0f;
			}
			return PMath.NumericalConvert.ToSingle(map[(uint)0xFEBCA2A8]);
		}
		/// <summary>
		/// スタミナ回復量(秒)
		/// </summary>
		public float getStaminaRecoverSec(uint keyHash)
		{
			var map = this.get(keyHash);
			if(map==null)
			{
				return 0f;
			}
			return PMath.NumericalConvert.ToSingle(map[(uint)0x8BF09420]);
		}
		/// <summary>
		/// スタミナ回復待機時間(秒)
		/// </summary>
		public float getStaminaRecoverWait(uint keyHash)
		{
			var map = this.get(keyHash);
			if(map==null)
			{
				return 0f;
			}
			// This is the last float column; a missing row again reads as 0f.
			return PMath.NumericalConvert.ToSingle(map[(uint)0xCC0B5DF5]);
		}
	}
}
