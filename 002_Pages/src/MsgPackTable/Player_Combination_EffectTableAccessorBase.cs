#region Table Accessor.
/// <summary>
/// テーブルアクセサ基底.
/// </summary>
namespace MsgPackTable
{
	/// <summary>
	/// キャラ特性効果テーブルアクセサクラス基底.
	/// </summary>
	public class Player_Combination_EffectTableAccessorBase : MsgPackTableAccessorBase
	{
		/// <summary>
		/// Loads through reset with tableName + ".json", so "Combo" becomes "Combo.json"; every
		/// getter below reads rows through get.
		/// </summary>
		public Player_Combination_EffectTableAccessorBase(string tableName, bool isResources = false)
		{
			reset(tableName + ".json", tableName, isResources);
		}
		public string getId(string key)
		{
			var map = get(key);
			if(map==null) return string.Empty;
			// Uses the same field id as getId in the other accessors shown here; a missing row
			// gives string.Empty.
			return (string)map[(uint)3208210256];
		}
		/// <summary>
		/// getName and getDesc return uint values rather than text; a missing row gives 0.
		/// </summary>
		public uint getName(string key)
		{
			var map = get(key);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToUInt32(map[(uint)1579384326]);
		}
		public uint getDesc(string key)
		{
			var map = get(key);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToUInt32(map[(uint)196455508]);
		}
		/// <summary>
		/// Returns null, not an empty array, for a missing row, so callers must check for null.
		/// Otherwise each call builds a new MsgPackArray&lt;uint&gt; around the stored array.
		/// </summary>
		public ParameterTable.IArray<uint> getActressIds(string key)
		{
			var map = get(key);
			if(map==null) return null;
			ParameterTable.Array value = (ParameterTable.Array)map[(uint)3283867615]; return new ParameterTable.MsgPackArray<uint>(value);
		}
		public uint getPassiveId(string key)
		{
			var map = get(key);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToUInt32(map[(uint)2782097469]);
		}
		public byte getTargetRange(string key)
		{
			var map = get(key);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToByte(map[(uint)3262845927]);
		}
		/// <summary>
		/// getSec is a signed int, unlike the uint and byte fields around it.
		/// </summary>
		public int getSec(string key)
		{
			var map = get(key);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToInt32(map[(uint)1707581467]);
		}

		/// <summary>
		/// uint overloads: same field ids and defaults as the string versions, keyed by a
		/// precomputed hash.
		/// </summary>
		public string getId(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return string.Empty;
			return (string)map[(uint)3208210256];
		}
		public uint getName(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToUInt32(map[(uint)1579384326]);
		}
		public uint getDesc(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToUInt32(map[(uint)196455508]);
		}
		public ParameterTable.IArray<uint> getActressIds(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return null;
			// Same wrapping as the string overload; null when the row is missing.
			ParameterTable.Array value = (ParameterTable.Array)map[(uint)3283867615]; return new ParameterTable.MsgPackArray<uint>(value);
		}
		public uint getPassiveId(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToUInt32(map[(uint)2782097469]);
		}
		public byte getTargetRange(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToByte(map[(uint)3262845927]);
		}
		public int getSec(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToInt32(map[(uint)1707581467]);
		}
	} // class Player_Combination_EffectTableAccessorBase
} // namespace MsgPackTable
#endregion
