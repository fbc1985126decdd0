/*
 * Reads badge category rows, each holding an id string and a numeric code returned as a float,
 * fetched by string key or uint keyHash. A missing row gives string.Empty and 0f.
 */
namespace MsgPackTable {
	public class Badge_CategoryTableAccessorBase : MsgPackTableAccessorBase {
		public Badge_CategoryTableAccessorBase(string tableName, bool isResources = false)
		{
			reset(tableName + ".json", tableName, isResources);
		}
		
		/// <summary>
		/// カテゴリコード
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
		/// カテゴリ
		/// </summary>
		public float getCode(string key)
		{
			// The code goes through NumericalConvert to float, so a whole-number code such as 3
			// comes back as 3f and must be compared or cast with that in mind.
			ParameterTable.Map map = this.get(key);
			if (map == null) {
				return default(float);
			}
			return PMath.NumericalConvert.ToSingle(map[(object)1997877400u]);
		}
		
		/// <summary>
		/// カテゴリコード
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
		/// カテゴリ
		/// </summary>
		public float getCode(uint keyHash)
		{
			ParameterTable.Map map = this.get(keyHash);
			if (map == null) {
				return default(float);
			}
			return PMath.NumericalConvert.ToSingle(map[(object)1997877400u]);
		}
	}
}
