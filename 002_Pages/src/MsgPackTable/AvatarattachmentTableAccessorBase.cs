/*
 * Reads attachment rows: id, name and description strings, two animation-type values, a category
 * string, a model name and a shader-change flag. Each getter fetches the row through the base get,
 * by string key or uint keyHash, and converts one field. Strings use a direct cast, the two
 * animation types go through NumericalConvert to float and sbyte respectively, and the flag is
 * unboxed to bool. A missing row gives string.Empty, 0 or false, so those defaults double as the
 * not-found signal.
 */
namespace MsgPackTable {
	public class AvatarattachmentTableAccessorBase : MsgPackTableAccessorBase {
		public AvatarattachmentTableAccessorBase(string tableName, bool isResources = false)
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
		/// アニメーション対象
		/// </summary>
		public float getAnimationType(string key)
		{
			// The two animation-type getters read different field constants and return different
			// types, float here and sbyte in getAnimationType2, so they are separate columns
			// rather than one value in two forms.
			ParameterTable.Map map = this.get(key);
			if (map == null) {
				return default(float);
			}
			return PMath.NumericalConvert.ToSingle(map[(object)3184954657u]);
		}
		
		/// <summary>
		/// アニメーション対象
		/// </summary>
		public sbyte getAnimationType2(string key)
		{
			ParameterTable.Map map = this.get(key);
			if (map == null) {
				return default(sbyte);
			}
			return PMath.NumericalConvert.ToSByte(map[(object)1442937054u]);
		}
		
		/// <summary>
		/// カテゴリ
		/// </summary>
		public string getCategoryType(string key)
		{
			// Category comes back as a string here, unlike the float category that the avatar
			// parts accessor returns.
			ParameterTable.Map map = this.get(key);
			if (map == null) {
				return string.Empty;
			}
			return ((string)(map[(object)1145392311u]));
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
		/// シェーダー切り替えフラグ
		/// </summary>
		public bool getShaderChangeFlag(string key)
		{
			// The (bool) cast is an unboxing conversion, so the stored value must be a boxed bool;
			// a stored number such as 1, or a null, throws instead of being read as true or false.
			ParameterTable.Map map = this.get(key);
			if (map == null) {
				return default(bool);
			}
			return ((bool)(map[(object)534429570u]));
		}
		
		/// <summary>
		/// ID
		/// </summary>
		public string getId(uint keyHash)
		{
			// The uint keyHash overloads repeat the eight getters above with identical constants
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
		/// アニメーション対象
		/// </summary>
		public float getAnimationType(uint keyHash)
		{
			ParameterTable.Map map = this.get(keyHash);
			if (map == null) {
				return default(float);
			}
			return PMath.NumericalConvert.ToSingle(map[(object)3184954657u]);
		}
		
		/// <summary>
		/// アニメーション対象
		/// </summary>
		public sbyte getAnimationType2(uint keyHash)
		{
			ParameterTable.Map map = this.get(keyHash);
			if (map == null) {
				return default(sbyte);
			}
			return PMath.NumericalConvert.ToSByte(map[(object)1442937054u]);
		}
		
		/// <summary>
		/// カテゴリ
		/// </summary>
		public string getCategoryType(uint keyHash)
		{
			ParameterTable.Map map = this.get(keyHash);
			if (map == null) {
				return string.Empty;
			}
			return ((string)(map[(object)1145392311u]));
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
		/// シェーダー切り替えフラグ
		/// </summary>
		public bool getShaderChangeFlag(uint keyHash)
		{
			// The same unboxing rule as in the string overload applies: only a stored bool is
			// accepted.
			ParameterTable.Map map = this.get(keyHash);
			if (map == null) {
				return default(bool);
			}
			return ((bool)(map[(object)534429570u]));
		}
	}
}
