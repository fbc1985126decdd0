/*
 * Exposes each table row as two groups of values: a position reference node name with X, Y and Z
 * offsets, and a rotation reference node name with X, Y and Z offsets. Each getter fetches the row
 * through the base get, by string key or uint keyHash, then reads one field with a fixed uint
 * constant. Names come back by direct string cast and offsets as floats through NumericalConvert.
 * A missing row makes names string.Empty and offsets 0f, so a caller assembling a vector from
 * three calls gets (0, 0, 0) rather than an error.
 */
namespace MsgPackTable {
	public class Avatar_Dynamic_NodeTableAccessorBase : MsgPackTableAccessorBase {
		public Avatar_Dynamic_NodeTableAccessorBase(string tableName, bool isResources = false)
		{
			reset(tableName + ".json", tableName, isResources);
		}
		
		public string getPosRefNode(string key)
		{
			ParameterTable.Map map = this.get(key);
			if (map == null) {
				return string.Empty;
			}
			return ((string)(map[(object)1255033109u]));
		}
		
		/// <summary>
		/// Each axis getter does its own row lookup, so reading X, Y and Z performs three separate
		/// get calls on the same key.
		/// </summary>
		public float getPosXOffset(string key)
		{
			ParameterTable.Map map = this.get(key);
			if (map == null) {
				return default(float);
			}
			return PMath.NumericalConvert.ToSingle(map[(object)1268317309u]);
		}
		
		public float getPosYOffset(string key)
		{
			ParameterTable.Map map = this.get(key);
			if (map == null) {
				return default(float);
			}
			return PMath.NumericalConvert.ToSingle(map[(object)3991926729u]);
		}
		
		public float getPosZOffset(string key)
		{
			ParameterTable.Map map = this.get(key);
			if (map == null) {
				return default(float);
			}
			return PMath.NumericalConvert.ToSingle(map[(object)3691507028u]);
		}
		
		/// <summary>
		/// Rotation reads its own reference node field, apart from the position one, so the two may
		/// name different nodes; both are plain strings with no check that the node exists.
		/// </summary>
		public string getRotRefNode(string key)
		{
			ParameterTable.Map map = this.get(key);
			if (map == null) {
				return string.Empty;
			}
			return ((string)(map[(object)1157533745u]));
		}
		
		public float getRotXOffset(string key)
		{
			ParameterTable.Map map = this.get(key);
			if (map == null) {
				return default(float);
			}
			return PMath.NumericalConvert.ToSingle(map[(object)1168647513u]);
		}
		
		public float getRotYOffset(string key)
		{
			ParameterTable.Map map = this.get(key);
			if (map == null) {
				return default(float);
			}
			return PMath.NumericalConvert.ToSingle(map[(object)3823054573u]);
		}
		
		public float getRotZOffset(string key)
		{
			ParameterTable.Map map = this.get(key);
			if (map == null) {
				return default(float);
			}
			return PMath.NumericalConvert.ToSingle(map[(object)3526833264u]);
		}
		
		/// <summary>
		/// The uint keyHash overloads below read the same constants and return the same defaults as
		/// the string-key getters above.
		/// </summary>
		public string getPosRefNode(uint keyHash)
		{
			ParameterTable.Map map = this.get(keyHash);
			if (map == null) {
				return string.Empty;
			}
			return ((string)(map[(object)1255033109u]));
		}
		
		public float getPosXOffset(uint keyHash)
		{
			ParameterTable.Map map = this.get(keyHash);
			if (map == null) {
				return default(float);
			}
			return PMath.NumericalConvert.ToSingle(map[(object)1268317309u]);
		}
		
		public float getPosYOffset(uint keyHash)
		{
			ParameterTable.Map map = this.get(keyHash);
			if (map == null) {
				return default(float);
			}
			return PMath.NumericalConvert.ToSingle(map[(object)3991926729u]);
		}
		
		public float getPosZOffset(uint keyHash)
		{
			ParameterTable.Map map = this.get(keyHash);
			if (map == null) {
				return default(float);
			}
			return PMath.NumericalConvert.ToSingle(map[(object)3691507028u]);
		}
		
		public string getRotRefNode(uint keyHash)
		{
			ParameterTable.Map map = this.get(keyHash);
			if (map == null) {
				return string.Empty;
			}
			return ((string)(map[(object)1157533745u]));
		}
		
		public float getRotXOffset(uint keyHash)
		{
			ParameterTable.Map map = this.get(keyHash);
			if (map == null) {
				return default(float);
			}
			return PMath.NumericalConvert.ToSingle(map[(object)1168647513u]);
		}
		
		public float getRotYOffset(uint keyHash)
		{
			ParameterTable.Map map = this.get(keyHash);
			if (map == null) {
				return default(float);
			}
			return PMath.NumericalConvert.ToSingle(map[(object)3823054573u]);
		}
		
		public float getRotZOffset(uint keyHash)
		{
			ParameterTable.Map map = this.get(keyHash);
			if (map == null) {
				return default(float);
			}
			return PMath.NumericalConvert.ToSingle(map[(object)3526833264u]);
		}
	}
}
