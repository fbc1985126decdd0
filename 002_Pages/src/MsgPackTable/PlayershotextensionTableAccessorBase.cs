#region Table Accessor.
/// <summary>
/// テーブルアクセサ基底.
/// </summary>
namespace MsgPackTable
{
	/// <summary>
	/// プレイヤーショット拡張テーブルアクセサクラス基底.
	/// </summary>
	public class PlayershotextensionTableAccessorBase : MsgPackTableAccessorBase
	{
		/// <summary>
		/// reset receives tableName + ".json", the bare name and isResources, so "Shot" gives
		/// "Shot.json"; the getters read rows through get.
		/// </summary>
		public PlayershotextensionTableAccessorBase(string tableName, bool isResources = false)
		{
			reset(tableName + ".json", tableName, isResources);
		}
		/// <summary>
		/// string.Empty for a missing row; same field id as getId in the other accessors shown
		/// here.
		/// </summary>
		public string getId(string key)
		{
			var map = get(key);
			if(map==null) return string.Empty;
			return (string)map[(uint)3208210256];
		}
		/// <summary>
		/// getUsage and getComboType return bytes, 0 for a missing row.
		/// </summary>
		public byte getUsage(string key)
		{
			var map = get(key);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToByte(map[(uint)3505086064]);
		}
		public byte getComboType(string key)
		{
			var map = get(key);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToByte(map[(uint)867917627]);
		}
		/// <summary>
		/// Range is stored as a float array; returns null for a missing row, so callers must check
		/// before indexing into it.
		/// </summary>
		public ParameterTable.IArray<float> getRhythmComboRange(string key)
		{
			var map = get(key);
			if(map==null) return null;
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)map[(uint)2130111034]);
		}
		/// <summary>
		/// getChargeReset is a single float, 0 for a missing row.
		/// </summary>
		public float getChargeReset(string key)
		{
			var map = get(key);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToSingle(map[(uint)2226818445]);
		}
		/// <summary>
		/// Float array built as a new wrapper per call; null when the row is missing.
		/// </summary>
		public ParameterTable.IArray<float> getChargeJustRange(string key)
		{
			var map = get(key);
			if(map==null) return null;
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)map[(uint)410713089]);
		}
		public byte getReloadType(string key)
		{
			var map = get(key);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToByte(map[(uint)1607097017]);
		}
		/// <summary>
		/// getReloadVarId is a signed int, 0 for a missing row, while getReloadType is a byte.
		/// </summary>
		public int getReloadVarId(string key)
		{
			var map = get(key);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToInt32(map[(uint)4293335150]);
		}
		public float getEnergyMax(string key)
		{
			var map = get(key);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToSingle(map[(uint)3450295412]);
		}
		/// <summary>
		/// getRecoverSec is an array, unlike getRecoverDelay, which is a single float; a missing
		/// row gives null here but 0 there.
		/// </summary>
		public ParameterTable.IArray<float> getRecoverSec(string key)
		{
			var map = get(key);
			if(map==null) return null;
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)map[(uint)3406570355]);
		}
		public float getRecoverDelay(string key)
		{
			var map = get(key);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToSingle(map[(uint)1796152677]);
		}

		/// <summary>
		/// uint overloads mirror the string versions with the same field ids and defaults, keyed by
		/// a precomputed hash.
		/// </summary>
		public string getId(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return string.Empty;
			return (string)map[(uint)3208210256];
		}
		public byte getUsage(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToByte(map[(uint)3505086064]);
		}
		public byte getComboType(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToByte(map[(uint)867917627]);
		}
		public ParameterTable.IArray<float> getRhythmComboRange(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return null;
			// Null for a missing row, otherwise a new MsgPackArray<float>.
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)map[(uint)2130111034]);
		}
		public float getChargeReset(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToSingle(map[(uint)2226818445]);
		}
		public ParameterTable.IArray<float> getChargeJustRange(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return null;
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)map[(uint)410713089]);
		}
		public byte getReloadType(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToByte(map[(uint)1607097017]);
		}
		public int getReloadVarId(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToInt32(map[(uint)4293335150]);
		}
		public float getEnergyMax(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToSingle(map[(uint)3450295412]);
		}
		public ParameterTable.IArray<float> getRecoverSec(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return null;
			// Same array handling as getRecoverSec(string).
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)map[(uint)3406570355]);
		}
		public float getRecoverDelay(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return 0;
			// Last uint overload; 0 for a missing row.
			return PMath.NumericalConvert.ToSingle(map[(uint)1796152677]);
		}
	} // class PlayershotextensionTableAccessorBase
} // namespace MsgPackTable
#endregion
