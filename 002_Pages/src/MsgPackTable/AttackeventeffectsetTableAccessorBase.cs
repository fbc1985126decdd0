/*
 * Reads rows of an attack-event effect-set table through the base get, by string key or uint
 * keyHash, and exposes three columns: an id string, an effect id string and a string array of
 * sound ids. Missing rows yield string.Empty or null. The field constants are the same ones the
 * attack-event accessor reads for its id, effect id and sound id columns.
 */
namespace MsgPackTable {
	public class AttackeventeffectsetTableAccessorBase : MsgPackTableAccessorBase {
		public AttackeventeffectsetTableAccessorBase(string tableName, bool isResources = false)
		{
			reset(tableName + ".json", tableName, isResources);
		}
		
		public string getId(string key)
		{
			ParameterTable.Map map = this.get(key);
			if (map == null) {
				return string.Empty;
			}
			return ((string)(map[(object)3208210256u]));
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
			ParameterTable.Map map = this.get(key);
			if (map == null) {
				return null;
			}
			// The Array cast is held in a local before wrapping, which behaves like the one-line
			// form: null only for a missing row, a new MsgPackArray<string> otherwise, and a cast
			// exception for a non-Array value.
			ParameterTable.Array seIds = ((ParameterTable.Array)(map[(object)3279835737u]));
			return new ParameterTable.MsgPackArray<string>(seIds);
		}
		
		public string getId(uint keyHash)
		{
			ParameterTable.Map map = this.get(keyHash);
			if (map == null) {
				return string.Empty;
			}
			return ((string)(map[(object)3208210256u]));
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
			ParameterTable.Array seIds = ((ParameterTable.Array)(map[(object)3279835737u]));
			return new ParameterTable.MsgPackArray<string>(seIds);
		}
	}
}
