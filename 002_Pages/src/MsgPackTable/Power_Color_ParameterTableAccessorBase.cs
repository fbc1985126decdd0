#region Table Accessor.
/// <summary>
/// テーブルアクセサ基底.
/// </summary>
namespace MsgPackTable
{
	/// <summary>
	/// コンボ色設定テーブルアクセサクラス基底.
	/// </summary>
	public class Power_Color_ParameterTableAccessorBase : MsgPackTableAccessorBase
	{
		/// <summary>
		/// reset gets tableName + ".json", the bare name and isResources; "Color" gives
		/// "Color.json".
		/// </summary>
		public Power_Color_ParameterTableAccessorBase(string tableName, bool isResources = false)
		{
			reset(tableName + ".json", tableName, isResources);
		}
		public string getId(string key)
		{
			var map = get(key);
			if(map==null) return string.Empty;
			return (string)map[(uint)3208210256];
		}
		/// <summary>
		/// Returns null for a missing row; otherwise it wraps the stored array as float values.
		/// </summary>
		public ParameterTable.IArray<float> getColor(string key)
		{
			var map = get(key);
			if(map==null) return null;
			ParameterTable.Array value = (ParameterTable.Array)map["color"]; return new ParameterTable.MsgPackArray<float>(value);
		}
		/// <summary>
		/// getEffectType is a signed int, 0 for a missing row.
		/// </summary>
		public int getEffectType(string key)
		{
			var map = get(key);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToInt32(map[(uint)3148712418]);
		}

		/// <summary>
		/// uint overloads look rows up by precomputed hash; missing rows give the same defaults as
		/// the string versions.
		/// </summary>
		public string getId(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return string.Empty;
			return (string)map[(uint)3208210256];
		}
		public ParameterTable.IArray<float> getColor(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return null;
			// Reads the color field by field id and wraps it in a new MsgPackArray<float>; null
			// for a missing row.
			ParameterTable.Array value = (ParameterTable.Array)map[(uint)1716930793]; return new ParameterTable.MsgPackArray<float>(value);
		}
		public int getEffectType(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToInt32(map[(uint)3148712418]);
		}
	} // class Power_Color_ParameterTableAccessorBase
} // namespace MsgPackTable
#endregion
