/*
 * Reads avatar part rows. Each row holds id, name, description and model-name strings, category,
 * priority, parts category and interlock id as floats, and an array of attach ids. Each getter
 * fetches the row through the base get, by string key or uint keyHash, and indexes it with a fixed
 * uint constant. Numbers go through NumericalConvert to float, and the attach ids are wrapped in a
 * new MsgPackArray<string>. A missing row gives string.Empty, 0f or null; the id, name,
 * description and model-name constants match the ones the attachment accessor reads.
 */
namespace MsgPackTable {
	public class AvatarpartsTableAccessorBase : MsgPackTableAccessorBase {
		public AvatarpartsTableAccessorBase(string tableName, bool isResources = false)
		{
			reset(tableName + ".json", tableName, isResources);
		}
		
		/// <summary>
		/// ID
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
		/// 名前
		/// </summary>
		public string getName(string key)
		{
			ParameterTable.Map map = this.get(key);
			if (map == null) {
				return string.Empty;
			}
			return ((string)(map[(object)1579384326u]));
		}
		
		/// <summary>
		/// 説明
		/// </summary>
		public string getDesc(string key)
		{
			ParameterTable.Map map = this.get(key);
			if (map == null) {
				return string.Empty;
			}
			return ((string)(map[(object)196455508u]));
		}
		
		/// <summary>
		/// カテゴリ
		/// </summary>
		public float getCategory(string key)
		{
			// Category and parts category read different field constants, so they are independent
			// columns even though both are floats.
			ParameterTable.Map map = this.get(key);
			if (map == null) {
				return default(float);
			}
			return PMath.NumericalConvert.ToSingle(map[(object)105650625u]);
		}
		
		/// <summary>
		/// 共有パーツにおける優先度
		/// </summary>
		public float getPriority(string key)
		{
			// Priority is returned as a float; a missing row reads as 0f, which a caller comparing
			// shared parts cannot distinguish from a stored priority of 0.
			ParameterTable.Map map = this.get(key);
			if (map == null) {
				return default(float);
			}
			return PMath.NumericalConvert.ToSingle(map[(object)1655102503u]);
		}
		
		/// <summary>
		/// プレハブ
		/// </summary>
		public string getModelName(string key)
		{
			ParameterTable.Map map = this.get(key);
			if (map == null) {
				return string.Empty;
			}
			return ((string)(map[(object)3870925373u]));
		}
		
		/// <summary>
		/// 付着ID
		/// </summary>
		public ParameterTable.IArray<string> getAttachID(string key)
		{
			// The result is null only when no row matches; otherwise a new MsgPackArray<string>
			// wraps the stored Array, and a stored value that is not a ParameterTable.Array makes
			// the cast throw.
			ParameterTable.Map map = this.get(key);
			if (map == null) {
				return null;
			}
			return new ParameterTable.MsgPackArray<string>(((ParameterTable.Array)(map[(object)1794648558u])));
		}
		
		/// <summary>
		/// パーツカテゴリ
		/// </summary>
		public float getPartsCategory(string key)
		{
			ParameterTable.Map map = this.get(key);
			if (map == null) {
				return default(float);
			}
			return PMath.NumericalConvert.ToSingle(map[(object)212701023u]);
		}
		
		/// <summary>
		/// インターロックID (Infiltration時のみ)
		/// </summary>
		public float getInterlockId(string key)
		{
			// The interlock id is returned as a float despite the Id name, and a missing row gives
			// 0f.
			ParameterTable.Map map = this.get(key);
			if (map == null) {
				return default(float);
			}
			return PMath.NumericalConvert.ToSingle(map[(object)2745356810u]);
		}
		
		/// <summary>
		/// ID
		/// </summary>
		public string getId(uint keyHash)
		{
			// The uint overloads below repeat the nine string-key getters with identical constants
			// and defaults.
			ParameterTable.Map map = this.get(keyHash);
			if (map == null) {
				return string.Empty;
			}
			return ((string)(map[(object)3208210256u]));
		}
		
		/// <summary>
		/// 名前
		/// </summary>
		public string getName(uint keyHash)
		{
			ParameterTable.Map map = this.get(keyHash);
			if (map == null) {
				return string.Empty;
			}
			return ((string)(map[(object)1579384326u]));
		}
		
		/// <summary>
		/// 説明
		/// </summary>
		public string getDesc(uint keyHash)
		{
			ParameterTable.Map map = this.get(keyHash);
			if (map == null) {
				return string.Empty;
			}
			return ((string)(map[(object)196455508u]));
		}
		
		/// <summary>
		/// カテゴリ
		/// </summary>
		public float getCategory(uint keyHash)
		{
			ParameterTable.Map map = this.get(keyHash);
			if (map == null) {
				return default(float);
			}
			return PMath.NumericalConvert.ToSingle(map[(object)105650625u]);
		}
		
		/// <summary>
		/// 共有パーツにおける優先度
		/// </summary>
		public float getPriority(uint keyHash)
		{
			ParameterTable.Map map = this.get(keyHash);
			if (map == null) {
				return default(float);
			}
			return PMath.NumericalConvert.ToSingle(map[(object)1655102503u]);
		}
		
		/// <summary>
		/// プレハブ
		/// </summary>
		public string getModelName(uint keyHash)
		{
			ParameterTable.Map map = this.get(keyHash);
			if (map == null) {
				return string.Empty;
			}
			return ((string)(map[(object)3870925373u]));
		}
		
		/// <summary>
		/// 付着ID
		/// </summary>
		public ParameterTable.IArray<string> getAttachID(uint keyHash)
		{
			ParameterTable.Map map = this.get(keyHash);
			if (map == null) {
				return null;
			}
			return new ParameterTable.MsgPackArray<string>(((ParameterTable.Array)(map[(object)1794648558u])));
		}
		
		/// <summary>
		/// パーツカテゴリ
		/// </summary>
		public float getPartsCategory(uint keyHash)
		{
			ParameterTable.Map map = this.get(keyHash);
			if (map == null) {
				return default(float);
			}
			return PMath.NumericalConvert.ToSingle(map[(object)212701023u]);
		}
		
		/// <summary>
		/// インターロックID (Infiltration時のみ)
		/// </summary>
		public float getInterlockId(uint keyHash)
		{
			// As above, a missing row and a stored 0 both yield 0f.
			ParameterTable.Map map = this.get(keyHash);
			if (map == null) {
				return default(float);
			}
			return PMath.NumericalConvert.ToSingle(map[(object)2745356810u]);
		}
	}
}
