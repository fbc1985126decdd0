/*
 * Reads rows of an attack-event parameter table and exposes each column through a typed getter.
 * Every getter first fetches the row map through the base get, using either a string key or a
 * precomputed uint keyHash. It then indexes that map with a fixed uint field constant and converts
 * the value: strings by direct cast, numbers through PMath.NumericalConvert, and arrays by
 * wrapping them in a new MsgPackArray. When the row lookup returns null, the getter falls back to
 * string.Empty, the numeric default 0, or null for arrays. Callers therefore cannot tell a missing
 * row from a stored empty or zero value. The constructor hands the table name to the base reset,
 * so that runs before any getter can be called.
 */
namespace MsgPackTable {
	public class AttackeventTableAccessorBase : MsgPackTableAccessorBase {
		/// <summary>
		/// Calls reset with the table name plus ".json" and with the bare table name, so
		/// "attackevent" gives "attackevent.json" and "attackevent"; isResources is forwarded
		/// unchanged and defaults to false.
		/// </summary>
		public AttackeventTableAccessorBase(string tableName, bool isResources = false)
		{
			reset(tableName + ".json", tableName, isResources);
		}
		
		/// <summary>
		/// Returns string.Empty when get finds no row. Otherwise the direct string cast hands back
		/// a stored null as null and throws InvalidCastException for a stored non-string, so Empty
		/// means either a missing row or a stored empty string.
		/// </summary>
		public string getId(string key)
		{
			ParameterTable.Map map = this.get(key);
			if (map == null) {
				return string.Empty;
			}
			return ((string)(map[(object)3208210256u]));
		}
		
		/// <summary>
		/// 武器ID
		/// </summary>
		public string getWeaponId(string key)
		{
			ParameterTable.Map map = this.get(key);
			if (map == null) {
				return string.Empty;
			}
			return ((string)(map[(object)1781221600u]));
		}
		
		public string getMotionId(string key)
		{
			ParameterTable.Map map = this.get(key);
			if (map == null) {
				return string.Empty;
			}
			return ((string)(map[(object)499866774u]));
		}
		
		/// <summary>
		/// Null only when no row matches; otherwise each call allocates a new
		/// MsgPackArray&lt;byte&gt; around the stored Array, and a stored value that is not a
		/// ParameterTable.Array makes the cast throw.
		/// </summary>
		public ParameterTable.IArray<byte> getVarIds(string key)
		{
			ParameterTable.Map map = this.get(key);
			if (map == null) {
				return null;
			}
			return new ParameterTable.MsgPackArray<byte>(((ParameterTable.Array)(map[(object)3188408831u])));
		}
		
		/// <summary>
		/// Returned as a float through NumericalConvert despite the Id name; a missing row gives
		/// 0f, which cannot be told apart from a stored 0.
		/// </summary>
		public float getEventId(string key)
		{
			ParameterTable.Map map = this.get(key);
			if (map == null) {
				return default(float);
			}
			return PMath.NumericalConvert.ToSingle(map[(object)724482924u]);
		}
		
		/// <summary>
		/// イベントタイミング(フレーム)
		/// </summary>
		public float getEventTiming(string key)
		{
			ParameterTable.Map map = this.get(key);
			if (map == null) {
				return default(float);
			}
			return PMath.NumericalConvert.ToSingle(map[(object)3745435245u]);
		}
		
		/// <summary>
		/// エフェクト再生: 再生位置or結果表示タイミング
		/// </summary>
		public float getEventType(string key)
		{
			// The event type is a float, so code that branches on it compares floats against
			// whole-number values; a missing row reads as 0.
			ParameterTable.Map map = this.get(key);
			if (map == null) {
				return default(float);
			}
			return PMath.NumericalConvert.ToSingle(map[(object)1883776062u]);
		}
		
		/// <summary>
		/// ジャスト使い分け 0:無し 1:あり
		/// </summary>
		public sbyte getJustAttack(string key)
		{
			// Converted to sbyte; with no row the result is 0, which the doc comment's 0/1
			// encoding reads as the case without a just-attack variant.
			ParameterTable.Map map = this.get(key);
			if (map == null) {
				return default(sbyte);
			}
			return PMath.NumericalConvert.ToSByte(map[(object)1412272560u]);
		}
		
		/// <summary>
		/// EffectプレハブID(EffectsDBファイル名)
		/// </summary>
		public string getEffectId(string key)
		{
			ParameterTable.Map map = this.get(key);
			if (map == null) {
				return string.Empty;
			}
			return ((string)(map[(object)2336216447u]));
		}
		
		/// <summary>
		/// SE ID(アクセスキー)
		/// </summary>
		public ParameterTable.IArray<string> getSeIds(string key)
		{
			// Null only for a missing row; otherwise the stored Array is wrapped as a
			// MsgPackArray<string>, with a fresh wrapper built on every call.
			ParameterTable.Map map = this.get(key);
			if (map == null) {
				return null;
			}
			return new ParameterTable.MsgPackArray<string>(((ParameterTable.Array)(map[(object)3279835737u])));
		}
		
		/// <summary>
		/// Returns the stored string as is; string.Empty comes back both for a missing row and for
		/// a row that stores an empty string.
		/// </summary>
		public string getOverrideEffectSet(string key)
		{
			ParameterTable.Map map = this.get(key);
			if (map == null) {
				return string.Empty;
			}
			return ((string)(map[(object)459210489u]));
		}
		
		/// <summary>
		/// スキルポイント加算比率
		/// </summary>
		public float getSkillPointRatio(string key)
		{
			ParameterTable.Map map = this.get(key);
			if (map == null) {
				return default(float);
			}
			return PMath.NumericalConvert.ToSingle(map[(object)3090454930u]);
		}
		
		/// <summary>
		/// Read as a float through NumericalConvert, not as a bool, so any stored number passes
		/// through; a missing row gives 0f.
		/// </summary>
		public float getAttach(string key)
		{
			ParameterTable.Map map = this.get(key);
			if (map == null) {
				return default(float);
			}
			return PMath.NumericalConvert.ToSingle(map[(object)3737746561u]);
		}
		
		/// <summary>
		/// Plain string cast with no check of the name against anything; a missing row gives
		/// string.Empty.
		/// </summary>
		public string getNode(string key)
		{
			ParameterTable.Map map = this.get(key);
			if (map == null) {
				return string.Empty;
			}
			return ((string)(map[(object)2239752261u]));
		}
		
		/// <summary>
		/// Offset, rotation and scale are each a MsgPackArray&lt;float&gt; read from its own field;
		/// the element count is whatever the row stores, since nothing here checks for three
		/// components.
		/// </summary>
		public ParameterTable.IArray<float> getOffset(string key)
		{
			ParameterTable.Map map = this.get(key);
			if (map == null) {
				return null;
			}
			return new ParameterTable.MsgPackArray<float>(((ParameterTable.Array)(map[(object)1493879504u])));
		}
		
		public ParameterTable.IArray<float> getRotation(string key)
		{
			ParameterTable.Map map = this.get(key);
			if (map == null) {
				return null;
			}
			return new ParameterTable.MsgPackArray<float>(((ParameterTable.Array)(map[(object)696031473u])));
		}
		
		public ParameterTable.IArray<float> getScale(string key)
		{
			ParameterTable.Map map = this.get(key);
			if (map == null) {
				return null;
			}
			return new ParameterTable.MsgPackArray<float>(((ParameterTable.Array)(map[(object)3964020100u])));
		}
		
		public float getValue(string key)
		{
			ParameterTable.Map map = this.get(key);
			if (map == null) {
				return default(float);
			}
			return PMath.NumericalConvert.ToSingle(map[(object)494360628u]);
		}
		
		/// <summary>
		/// Repeat timings come back as a float array rather than a single value; the result is null
		/// only when no row matches.
		/// </summary>
		public ParameterTable.IArray<float> getRepeatTiming(string key)
		{
			ParameterTable.Map map = this.get(key);
			if (map == null) {
				return null;
			}
			return new ParameterTable.MsgPackArray<float>(((ParameterTable.Array)(map[(object)3542336622u])));
		}
		
		/// <summary>
		/// A size returned as a float, so a caller that needs a count must convert it; a missing
		/// row gives 0f.
		/// </summary>
		public float getPoolSize(string key)
		{
			ParameterTable.Map map = this.get(key);
			if (map == null) {
				return default(float);
			}
			return PMath.NumericalConvert.ToSingle(map[(object)1733951870u]);
		}
		
		/// <summary>
		/// From here the uint keyHash overloads repeat every getter above field for field, with the
		/// same constants and the same defaults. Only the row lookup changes, going through
		/// get(uint) instead of get(string).
		/// </summary>
		public string getId(uint keyHash)
		{
			ParameterTable.Map map = this.get(keyHash);
			if (map == null) {
				return string.Empty;
			}
			return ((string)(map[(object)3208210256u]));
		}
		
		/// <summary>
		/// 武器ID
		/// </summary>
		public string getWeaponId(uint keyHash)
		{
			ParameterTable.Map map = this.get(keyHash);
			if (map == null) {
				return string.Empty;
			}
			return ((string)(map[(object)1781221600u]));
		}
		
		public string getMotionId(uint keyHash)
		{
			ParameterTable.Map map = this.get(keyHash);
			if (map == null) {
				return string.Empty;
			}
			return ((string)(map[(object)499866774u]));
		}
		
		public ParameterTable.IArray<byte> getVarIds(uint keyHash)
		{
			ParameterTable.Map map = this.get(keyHash);
			if (map == null) {
				return null;
			}
			return new ParameterTable.MsgPackArray<byte>(((ParameterTable.Array)(map[(object)3188408831u])));
		}
		
		public float getEventId(uint keyHash)
		{
			ParameterTable.Map map = this.get(keyHash);
			if (map == null) {
				return default(float);
			}
			return PMath.NumericalConvert.ToSingle(map[(object)724482924u]);
		}
		
		/// <summary>
		/// イベントタイミング(フレーム)
		/// </summary>
		public float getEventTiming(uint keyHash)
		{
			ParameterTable.Map map = this.get(keyHash);
			if (map == null) {
				return default(float);
			}
			return PMath.NumericalConvert.ToSingle(map[(object)3745435245u]);
		}
		
		/// <summary>
		/// エフェクト再生: 再生位置or結果表示タイミング
		/// </summary>
		public float getEventType(uint keyHash)
		{
			ParameterTable.Map map = this.get(keyHash);
			if (map == null) {
				return default(float);
			}
			return PMath.NumericalConvert.ToSingle(map[(object)1883776062u]);
		}
		
		/// <summary>
		/// ジャスト使い分け 0:無し 1:あり
		/// </summary>
		public sbyte getJustAttack(uint keyHash)
		{
			// As in the string overload, a missing row gives 0, the same as a stored 0.
			ParameterTable.Map map = this.get(keyHash);
			if (map == null) {
				return default(sbyte);
			}
			return PMath.NumericalConvert.ToSByte(map[(object)1412272560u]);
		}
		
		/// <summary>
		/// EffectプレハブID(EffectsDBファイル名)
		/// </summary>
		public string getEffectId(uint keyHash)
		{
			ParameterTable.Map map = this.get(keyHash);
			if (map == null) {
				return string.Empty;
			}
			return ((string)(map[(object)2336216447u]));
		}
		
		/// <summary>
		/// SE ID(アクセスキー)
		/// </summary>
		public ParameterTable.IArray<string> getSeIds(uint keyHash)
		{
			ParameterTable.Map map = this.get(keyHash);
			if (map == null) {
				return null;
			}
			return new ParameterTable.MsgPackArray<string>(((ParameterTable.Array)(map[(object)3279835737u])));
		}
		
		public string getOverrideEffectSet(uint keyHash)
		{
			ParameterTable.Map map = this.get(keyHash);
			if (map == null) {
				return string.Empty;
			}
			return ((string)(map[(object)459210489u]));
		}
		
		/// <summary>
		/// スキルポイント加算比率
		/// </summary>
		public float getSkillPointRatio(uint keyHash)
		{
			ParameterTable.Map map = this.get(keyHash);
			if (map == null) {
				return default(float);
			}
			return PMath.NumericalConvert.ToSingle(map[(object)3090454930u]);
		}
		
		public float getAttach(uint keyHash)
		{
			ParameterTable.Map map = this.get(keyHash);
			if (map == null) {
				return default(float);
			}
			return PMath.NumericalConvert.ToSingle(map[(object)3737746561u]);
		}
		
		public string getNode(uint keyHash)
		{
			ParameterTable.Map map = this.get(keyHash);
			if (map == null) {
				return string.Empty;
			}
			return ((string)(map[(object)2239752261u]));
		}
		
		/// <summary>
		/// Uses the same per-call wrapper allocation and cast rule as the string-key getOffset.
		/// </summary>
		public ParameterTable.IArray<float> getOffset(uint keyHash)
		{
			ParameterTable.Map map = this.get(keyHash);
			if (map == null) {
				return null;
			}
			return new ParameterTable.MsgPackArray<float>(((ParameterTable.Array)(map[(object)1493879504u])));
		}
		
		public ParameterTable.IArray<float> getRotation(uint keyHash)
		{
			ParameterTable.Map map = this.get(keyHash);
			if (map == null) {
				return null;
			}
			return new ParameterTable.MsgPackArray<float>(((ParameterTable.Array)(map[(object)696031473u])));
		}
		
		public ParameterTable.IArray<float> getScale(uint keyHash)
		{
			ParameterTable.Map map = this.get(keyHash);
			if (map == null) {
				return null;
			}
			return new ParameterTable.MsgPackArray<float>(((ParameterTable.Array)(map[(object)3964020100u])));
		}
		
		public float getValue(uint keyHash)
		{
			ParameterTable.Map map = this.get(keyHash);
			if (map == null) {
				return default(float);
			}
			return PMath.NumericalConvert.ToSingle(map[(object)494360628u]);
		}
		
		public ParameterTable.IArray<float> getRepeatTiming(uint keyHash)
		{
			ParameterTable.Map map = this.get(keyHash);
			if (map == null) {
				return null;
			}
			return new ParameterTable.MsgPackArray<float>(((ParameterTable.Array)(map[(object)3542336622u])));
		}
		
		/// <summary>
		/// A missing row and a stored 0 both return 0f here, exactly as in the string overload.
		/// </summary>
		public float getPoolSize(uint keyHash)
		{
			ParameterTable.Map map = this.get(keyHash);
			if (map == null) {
				return default(float);
			}
			return PMath.NumericalConvert.ToSingle(map[(object)1733951870u]);
		}
	}
}
