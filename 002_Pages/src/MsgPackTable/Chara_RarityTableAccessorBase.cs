/*
 * Reads character rarity rows: an id converted to float, an exp value returned as a string, and
 * four short amounts numbered one to four. All getters share one lookup: they fetch the row map
 * through the inherited get by string or uint key, return a default when it is null, and otherwise
 * read one fixed column. The id uses the same column key as the string id getters in the other
 * accessors here, but it is converted with ToSingle.
 */
#pragma warning disable 0105
using UniRx;
using UnityEngine;

namespace MsgPackTable {
	public class Chara_RarityTableAccessorBase : MsgPackTableAccessorBase {
		public Chara_RarityTableAccessorBase(string tableName, bool isResources = false)
		{
			reset(tableName + ".json", tableName, (bool)isResources);
		}
		public float getId(string key)
		{
			ParameterTable.Map obj = this.@get(key);
			if (obj == null)
			{
				return (float)0f;
			}
			return PMath.NumericalConvert.ToSingle(obj[(uint)3208210256u]);
		}
		/// <summary>
		/// Reads exp with a direct string cast instead of a numeric conversion; a missing row
		/// yields string.Empty.
		/// </summary>
		public string getExp(string key)
		{
			ParameterTable.Map obj = this.@get(key);
			if (obj == null)
			{
				return string.Empty;
			}
			return (((string)obj[(uint)113136155u]));
		}
		/// <summary>
		/// Each of the four RarityNAmount getters reads its own column as short and returns
		/// (short)0 when the row is absent. A new amount column needs a getter in both the string
		/// and the uint sets.
		/// </summary>
		public short getRarity1Amount(string key)
		{
			ParameterTable.Map obj = this.@get(key);
			if (obj == null)
			{
				return (short)0;
			}
			return PMath.NumericalConvert.ToInt16(obj[(uint)3306949105u]);
		}
		public short getRarity2Amount(string key)
		{
			ParameterTable.Map obj = this.@get(key);
			if (obj == null)
			{
				return (short)0;
			}
			return PMath.NumericalConvert.ToInt16(obj[(uint)4109636460u]);
		}
		public short getRarity3Amount(string key)
		{
			ParameterTable.Map obj = this.@get(key);
			if (obj == null)
			{
				return (short)0;
			}
			return PMath.NumericalConvert.ToInt16(obj[(uint)1384323288u]);
		}
		public short getRarity4Amount(string key)
		{
			ParameterTable.Map obj = this.@get(key);
			if (obj == null)
			{
				return (short)0;
			}
			return PMath.NumericalConvert.ToInt16(obj[(uint)2535728726u]);
		}
		/// <summary>
		/// The uint-key overloads below repeat the string-key set with identical column keys and
		/// defaults.
		/// </summary>
		public float getId(uint keyHash)
		{
			ParameterTable.Map obj = this.@get(keyHash);
			if (obj == null)
			{
				return (float)0f;
			}
			return PMath.NumericalConvert.ToSingle(obj[(uint)3208210256u]);
		}
		public string getExp(uint keyHash)
		{
			ParameterTable.Map obj = this.@get(keyHash);
			if (obj == null)
			{
				return string.Empty;
			}
			return (((string)obj[(uint)113136155u]));
		}
		public short getRarity1Amount(uint keyHash)
		{
			ParameterTable.Map obj = this.@get(keyHash);
			if (obj == null)
			{
				return (short)0;
			}
			return PMath.NumericalConvert.ToInt16(obj[(uint)3306949105u]);
		}
		public short getRarity2Amount(uint keyHash)
		{
			ParameterTable.Map obj = this.@get(keyHash);
			if (obj == null)
			{
				return (short)0;
			}
			return PMath.NumericalConvert.ToInt16(obj[(uint)4109636460u]);
		}
		public short getRarity3Amount(uint keyHash)
		{
			ParameterTable.Map obj = this.@get(keyHash);
			if (obj == null)
			{
				return (short)0;
			}
			return PMath.NumericalConvert.ToInt16(obj[(uint)1384323288u]);
		}
		public short getRarity4Amount(uint keyHash)
		{
			ParameterTable.Map obj = this.@get(keyHash);
			if (obj == null)
			{
				return (short)0;
			}
			return PMath.NumericalConvert.ToInt16(obj[(uint)2535728726u]);
		}
	}
}
