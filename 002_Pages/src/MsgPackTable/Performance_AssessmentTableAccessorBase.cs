#region Table Accessor.
/// <summary>
/// テーブルアクセサ基底.
/// </summary>
namespace MsgPackTable
{
	/// <summary>
	/// パフォーマンス評価テーブルアクセサクラス基底.
	/// </summary>
	public class Performance_AssessmentTableAccessorBase : MsgPackTableAccessorBase
	{
		/// <summary>
		/// Passes reset the table name with ".json" appended, the bare name, and the isResources
		/// flag; a table name of "Perf" gives "Perf.json" as the first argument. Every getter below
		/// starts from get, so it depends on this call having set the table up.
		/// </summary>
		public Performance_AssessmentTableAccessorBase(string tableName, bool isResources = false)
		{
			reset(tableName + ".json", tableName, isResources);
		}
		/// <summary>
		/// Each string-keyed getter fetches the row map with get(key), returns a default when no
		/// row comes back, and otherwise reads one field by a fixed uint field id. For a missing
		/// row this one returns string.Empty, not null, so callers need no null check on the
		/// result.
		/// </summary>
		public string getGpu(string key)
		{
			var map = get(key);
			if(map==null) return string.Empty;
			// Reads the field with a direct string cast; its field id must match the one in the
			// uint overload of getGpu, or the two lookups would disagree.
			return (string)map[(uint)3179935986];
		}
		/// <summary>
		/// A missing row gives 0, so a stored score of 0 cannot be told apart from an absent key
		/// through this getter alone.
		/// </summary>
		public float getScore(string key)
		{
			var map = get(key);
			if(map==null) return 0;
			// Numeric fields go through PMath.NumericalConvert rather than a direct cast; only the
			// string and bool getters here cast directly.
			return PMath.NumericalConvert.ToSingle(map[(uint)848901969]);
		}
		/// <summary>
		/// The Online_ getters read one group of settings; the In_ and Out_ groups repeat the same
		/// field names, each with its own field id, so each id must stay distinct per field.
		/// </summary>
		public float getOnline_width_ratio(string key)
		{
			var map = get(key);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToSingle(map[(uint)1485416061]);
		}
		/// <summary>
		/// Widths come back as ushort, giving a range of 0 to 65535, while fps, tex_res, 16bitFBO
		/// and quality come back as byte, 0 to 255.
		/// </summary>
		public ushort getOnline_width(string key)
		{
			var map = get(key);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToUInt16(map[(uint)3013968626]);
		}
		public float getOnline_postFill(string key)
		{
			var map = get(key);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToSingle(map[(uint)459930827]);
		}
		public byte getOnline_fps(string key)
		{
			var map = get(key);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToByte(map[(uint)2491856510]);
		}
		public byte getOnline_tex_res(string key)
		{
			var map = get(key);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToByte(map[(uint)819712497]);
		}
		/// <summary>
		/// 16bitFBO is returned as a byte, not a bool, so callers test it as a number; a missing
		/// row gives 0.
		/// </summary>
		public byte getOnline_16bitFBO(string key)
		{
			var map = get(key);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToByte(map[(uint)3636091256]);
		}
		public byte getOnline_quality(string key)
		{
			var map = get(key);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToByte(map[(uint)1294260462]);
		}
		/// <summary>
		/// Same field set as the Online_ group, read from the In_ field ids.
		/// </summary>
		public float getIn_width_ratio(string key)
		{
			var map = get(key);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToSingle(map[(uint)3849833207]);
		}
		public ushort getIn_width(string key)
		{
			var map = get(key);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToUInt16(map[(uint)3337575249]);
		}
		public float getIn_postFill(string key)
		{
			var map = get(key);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToSingle(map[(uint)111462751]);
		}
		public byte getIn_fps(string key)
		{
			var map = get(key);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToByte(map[(uint)2168243979]);
		}
		public byte getIn_tex_res(string key)
		{
			var map = get(key);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToByte(map[(uint)1258168801]);
		}
		public byte getIn_16bitFBO(string key)
		{
			var map = get(key);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToByte(map[(uint)3312938220]);
		}
		public byte getIn_quality(string key)
		{
			var map = get(key);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToByte(map[(uint)922822910]);
		}
		/// <summary>
		/// Out_ group; getIsAutoScaleDown sits among these getters but has its own field id and a
		/// bool result.
		/// </summary>
		public float getOut_width_ratio(string key)
		{
			var map = get(key);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToSingle(map[(uint)934697748]);
		}
		/// <summary>
		/// Unlike the numeric getters, this one casts the stored value straight to bool, and a
		/// missing row yields false.
		/// </summary>
		public bool getIsAutoScaleDown(string key)
		{
			var map = get(key);
			if(map==null) return false;
			return (bool)map[(uint)1281576204];
		}
		public ushort getOut_width(string key)
		{
			var map = get(key);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToUInt16(map[(uint)782514439]);
		}
		public float getOut_postFill(string key)
		{
			var map = get(key);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToSingle(map[(uint)3629124232]);
		}
		public byte getOut_fps(string key)
		{
			var map = get(key);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToByte(map[(uint)2385037337]);
		}
		public byte getOut_tex_res(string key)
		{
			var map = get(key);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToByte(map[(uint)94581516]);
		}
		public byte getOut_quality(string key)
		{
			var map = get(key);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToByte(map[(uint)2019310099]);
		}
		public byte getOut_16bitFBO(string key)
		{
			var map = get(key);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToByte(map[(uint)461614907]);
		}
		/// <summary>
		/// getEffect_quality stands outside the three groups and returns a byte, 0 for a missing
		/// row.
		/// </summary>
		public byte getEffect_quality(string key)
		{
			var map = get(key);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToByte(map[(uint)1803056700]);
		}

		/// <summary>
		/// The uint overloads mirror the string overloads one for one, handing a precomputed key
		/// hash to get instead of the key string. Each reads the same field id as its string twin
		/// and returns the same defaults, so a change to one overload's field id or return type has
		/// to be made in both.
		/// </summary>
		public string getGpu(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return string.Empty;
			return (string)map[(uint)3179935986];
		}
		/// <summary>
		/// Missing row gives 0, the same as getScore(string).
		/// </summary>
		public float getScore(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToSingle(map[(uint)848901969]);
		}
		public float getOnline_width_ratio(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToSingle(map[(uint)1485416061]);
		}
		public ushort getOnline_width(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToUInt16(map[(uint)3013968626]);
		}
		public float getOnline_postFill(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToSingle(map[(uint)459930827]);
		}
		public byte getOnline_fps(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToByte(map[(uint)2491856510]);
		}
		public byte getOnline_tex_res(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToByte(map[(uint)819712497]);
		}
		public byte getOnline_16bitFBO(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToByte(map[(uint)3636091256]);
		}
		public byte getOnline_quality(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToByte(map[(uint)1294260462]);
		}
		public float getIn_width_ratio(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToSingle(map[(uint)3849833207]);
		}
		public ushort getIn_width(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToUInt16(map[(uint)3337575249]);
		}
		public float getIn_postFill(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToSingle(map[(uint)111462751]);
		}
		public byte getIn_fps(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToByte(map[(uint)2168243979]);
		}
		public byte getIn_tex_res(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToByte(map[(uint)1258168801]);
		}
		public byte getIn_16bitFBO(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToByte(map[(uint)3312938220]);
		}
		public byte getIn_quality(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToByte(map[(uint)922822910]);
		}
		public float getOut_width_ratio(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToSingle(map[(uint)934697748]);
		}
		public bool getIsAutoScaleDown(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return false;
			// Direct bool cast, as in the string overload; false when the row is missing.
			return (bool)map[(uint)1281576204];
		}
		public ushort getOut_width(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToUInt16(map[(uint)782514439]);
		}
		public float getOut_postFill(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToSingle(map[(uint)3629124232]);
		}
		public byte getOut_fps(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToByte(map[(uint)2385037337]);
		}
		public byte getOut_tex_res(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToByte(map[(uint)94581516]);
		}
		public byte getOut_quality(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToByte(map[(uint)2019310099]);
		}
		public byte getOut_16bitFBO(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToByte(map[(uint)461614907]);
		}
		public byte getEffect_quality(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return 0;
			// Last uint overload; same field id and byte conversion as getEffect_quality(string).
			return PMath.NumericalConvert.ToByte(map[(uint)1803056700]);
		}
	} // class Performance_AssessmentTableAccessorBase
} // namespace MsgPackTable
#endregion
