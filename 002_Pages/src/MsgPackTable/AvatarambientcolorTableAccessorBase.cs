/*
 * Reads one colour column per row as a float array, looked up by string key or uint keyHash
 * through the base get, and returns null when no row matches.
 */
namespace MsgPackTable {
	public class AvatarambientcolorTableAccessorBase : MsgPackTableAccessorBase {
		public AvatarambientcolorTableAccessorBase(string tableName, bool isResources = false)
		{
			reset(tableName + ".json", tableName, isResources);
		}
		
		/// <summary>
		/// シェーダープロパティ_反射光
		/// </summary>
		public ParameterTable.IArray<float> getColor(string key)
		{
			// Each call wraps the stored Array in a new MsgPackArray<float>; the number of
			// components is whatever the row holds, since nothing here checks it.
			ParameterTable.Map map = this.get(key);
			if (map == null) {
				return null;
			}
			ParameterTable.Array color = ((ParameterTable.Array)(map[(object)"color"]));
			return new ParameterTable.MsgPackArray<float>(color);
		}
		
		/// <summary>
		/// シェーダープロパティ_反射光
		/// </summary>
		public ParameterTable.IArray<float> getColor(uint keyHash)
		{
			ParameterTable.Map map = this.get(keyHash);
			if (map == null) {
				return null;
			}
			ParameterTable.Array color = ((ParameterTable.Array)(map[(object)1716930793u]));
			return new ParameterTable.MsgPackArray<float>(color);
		}
	}
}
