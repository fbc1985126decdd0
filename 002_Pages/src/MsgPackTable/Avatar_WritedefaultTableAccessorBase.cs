/*
 * Reads an id string and a byte battle flag from each table row, fetched by string key or uint
 * keyHash. A missing row yields string.Empty and 0.
 */
namespace MsgPackTable {
	public class Avatar_WritedefaultTableAccessorBase : MsgPackTableAccessorBase {
		public Avatar_WritedefaultTableAccessorBase(string tableName, bool isResources = false)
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
		/// The flag is converted to a byte through NumericalConvert rather than read as a bool, so
		/// its range is 0 to 255, not just 0 and 1.
		/// </summary>
		public byte getBattleFlag(string key)
		{
			ParameterTable.Map map = this.get(key);
			if (map == null) {
				return default(byte);
			}
			return PMath.NumericalConvert.ToByte(map[(object)870051370u]);
		}
		
		public string getId(uint keyHash)
		{
			ParameterTable.Map map = this.get(keyHash);
			if (map == null) {
				return string.Empty;
			}
			return ((string)(map[(object)3208210256u]));
		}
		
		public byte getBattleFlag(uint keyHash)
		{
			ParameterTable.Map map = this.get(keyHash);
			if (map == null) {
				return default(byte);
			}
			return PMath.NumericalConvert.ToByte(map[(object)870051370u]);
		}
	}
}
