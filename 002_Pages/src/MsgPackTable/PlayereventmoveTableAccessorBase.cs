#region Table Accessor.
/// <summary>
/// テーブルアクセサ基底.
/// </summary>
namespace MsgPackTable
{
	/// <summary>
	/// プレイヤー移動演出テーブルアクセサクラス基底.
	/// </summary>
	public class PlayereventmoveTableAccessorBase : MsgPackTableAccessorBase
	{
		/// <summary>
		/// Calls reset with tableName + ".json", the bare name and isResources; a name of "Move"
		/// gives "Move.json".
		/// </summary>
		public PlayereventmoveTableAccessorBase(string tableName, bool isResources = false)
		{
			reset(tableName + ".json", tableName, isResources);
		}
		/// <summary>
		/// Missing row gives string.Empty; the field id matches getId in the other accessors shown
		/// here.
		/// </summary>
		public string getId(string key)
		{
			var map = get(key);
			if(map==null) return string.Empty;
			return (string)map[(uint)3208210256];
		}
		/// <summary>
		/// getType returns a byte, 0 for a missing row.
		/// </summary>
		public byte getType(string key)
		{
			var map = get(key);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToByte(map[(uint)2363381545]);
		}
		/// <summary>
		/// Array getters return null for a missing row, so unlike the scalar getters their results
		/// need a null check. Each call wraps the stored array in a new MsgPackArray&lt;float&gt;.
		/// </summary>
		public ParameterTable.IArray<float> getDirection(string key)
		{
			var map = get(key);
			if(map==null) return null;
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)map[(uint)1045090739]);
		}
		/// <summary>
		/// getOffset follows the same null-or-new-wrapper rule as getDirection.
		/// </summary>
		public ParameterTable.IArray<float> getOffset(string key)
		{
			var map = get(key);
			if(map==null) return null;
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)map[(uint)1493879504]);
		}
		/// <summary>
		/// Range and force are floats, 0 when the row is missing.
		/// </summary>
		public float getRange(string key)
		{
			var map = get(key);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToSingle(map[(uint)2475121225]);
		}
		public float getForce(string key)
		{
			var map = get(key);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToSingle(map[(uint)2540208936]);
		}
		/// <summary>
		/// Ease in and out types are bytes, while the ease times below are floats; all give 0 for a
		/// missing row.
		/// </summary>
		public byte getEaseInType(string key)
		{
			var map = get(key);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToByte(map[(uint)1743811095]);
		}
		public byte getEaseOutType(string key)
		{
			var map = get(key);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToByte(map[(uint)3444723185]);
		}
		/// <summary>
		/// getEaseInTime, getEaseKeepTime and getEaseOutTime each read a separate field.
		/// </summary>
		public float getEaseInTime(string key)
		{
			var map = get(key);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToSingle(map[(uint)2226830715]);
		}
		public float getEaseKeepTime(string key)
		{
			var map = get(key);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToSingle(map[(uint)3011790151]);
		}
		public float getEaseOutTime(string key)
		{
			var map = get(key);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToSingle(map[(uint)773358237]);
		}
		/// <summary>
		/// getTimeOut is a float, 0 for a missing row.
		/// </summary>
		public float getTimeOut(string key)
		{
			var map = get(key);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToSingle(map[(uint)3104584562]);
		}
		/// <summary>
		/// getDecEvType is a byte, and its values come from getDecEvValues as an int array.
		/// </summary>
		public byte getDecEvType(string key)
		{
			var map = get(key);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToByte(map[(uint)3783038234]);
		}
		/// <summary>
		/// Wraps the stored array as MsgPackArray&lt;int&gt;; null when the row is missing.
		/// </summary>
		public ParameterTable.IArray<int> getDecEvValues(string key)
		{
			var map = get(key);
			if(map==null) return null;
			return new ParameterTable.MsgPackArray<int>((ParameterTable.Array)map[(uint)3148277736]);
		}
		/// <summary>
		/// Casts straight to bool rather than going through NumericalConvert; false for a missing
		/// row.
		/// </summary>
		public bool getUseCameraLerp(string key)
		{
			var map = get(key);
			if(map==null) return false;
			return (bool)map[(uint)1181182262];
		}
		/// <summary>
		/// Float array, null when the row is missing.
		/// </summary>
		public ParameterTable.IArray<float> getCameraLerpScale(string key)
		{
			var map = get(key);
			if(map==null) return null;
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)map[(uint)3487172852]);
		}

		/// <summary>
		/// uint overloads repeat each string getter with a precomputed key hash; field ids, return
		/// types and defaults must stay in step with the string versions.
		/// </summary>
		public string getId(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return string.Empty;
			return (string)map[(uint)3208210256];
		}
		public byte getType(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToByte(map[(uint)2363381545]);
		}
		public ParameterTable.IArray<float> getDirection(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return null;
			// Returns null for a missing row, otherwise a new wrapper on each call.
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)map[(uint)1045090739]);
		}
		public ParameterTable.IArray<float> getOffset(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return null;
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)map[(uint)1493879504]);
		}
		public float getRange(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToSingle(map[(uint)2475121225]);
		}
		public float getForce(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToSingle(map[(uint)2540208936]);
		}
		public byte getEaseInType(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToByte(map[(uint)1743811095]);
		}
		public byte getEaseOutType(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToByte(map[(uint)3444723185]);
		}
		public float getEaseInTime(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToSingle(map[(uint)2226830715]);
		}
		public float getEaseKeepTime(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToSingle(map[(uint)3011790151]);
		}
		public float getEaseOutTime(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToSingle(map[(uint)773358237]);
		}
		public float getTimeOut(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToSingle(map[(uint)3104584562]);
		}
		public byte getDecEvType(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return 0;
			return PMath.NumericalConvert.ToByte(map[(uint)3783038234]);
		}
		public ParameterTable.IArray<int> getDecEvValues(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return null;
			// int array wrapper, as in getDecEvValues(string).
			return new ParameterTable.MsgPackArray<int>((ParameterTable.Array)map[(uint)3148277736]);
		}
		public bool getUseCameraLerp(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return false;
			// Direct bool cast; false when the row is missing.
			return (bool)map[(uint)1181182262];
		}
		public ParameterTable.IArray<float> getCameraLerpScale(uint keyHash)
		{
			var map = get(keyHash);
			if(map==null) return null;
			// Last uint overload; null when the row is missing.
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)map[(uint)3487172852]);
		}
	} // class PlayereventmoveTableAccessorBase
} // namespace MsgPackTable
#endregion
