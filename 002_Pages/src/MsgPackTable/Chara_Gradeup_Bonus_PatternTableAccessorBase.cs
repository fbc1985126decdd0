/*
 * Reads grade-up bonus pattern rows. Each getter fetches a row map through the inherited get by
 * string or uint key and converts one fixed column. The id column uses the same numeric key as the
 * string id getters in the sibling accessors, but here it is converted to a float with ToSingle.
 * The four remaining columns come back as short, and every getter returns 0 when the row is
 * missing.
 */
#pragma warning disable 0105
using UniRx;
using UnityEngine;

namespace MsgPackTable {
	public class Chara_Gradeup_Bonus_PatternTableAccessorBase : MsgPackTableAccessorBase {
		/// <summary>
		/// Passes tableName + ".json", tableName and isResources to reset, the same construction
		/// the other accessors here use.
		/// </summary>
		public Chara_Gradeup_Bonus_PatternTableAccessorBase(string tableName, bool isResources = false)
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
		public short getGradeupCount(string key)
		{
			ParameterTable.Map obj = this.@get(key);
			if (obj == null)
			{
				return (short)0;
			}
			return PMath.NumericalConvert.ToInt16(obj[(uint)297326549u]);
		}
		public short getCostCapacityBonus(string key)
		{
			ParameterTable.Map obj = this.@get(key);
			if (obj == null)
			{
				return (short)0;
			}
			return PMath.NumericalConvert.ToInt16(obj[(uint)3478483485u]);
		}
		/// <summary>
		/// Returns (short)0 for a missing row, like getSpStockBonusPercent, which is the same value
		/// a row storing zero would give.
		/// </summary>
		public short getSpPointMaxBonusPercent(string key)
		{
			ParameterTable.Map obj = this.@get(key);
			if (obj == null)
			{
				return (short)0;
			}
			return PMath.NumericalConvert.ToInt16(obj[(uint)902814717u]);
		}
		public short getSpStockBonusPercent(string key)
		{
			ParameterTable.Map obj = this.@get(key);
			if (obj == null)
			{
				return (short)0;
			}
			return PMath.NumericalConvert.ToInt16(obj[(uint)2932105786u]);
		}
		/// <summary>
		/// The uint overloads from here on mirror the string-key getters above, column for column,
		/// with identical defaults.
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
		public short getGradeupCount(uint keyHash)
		{
			ParameterTable.Map obj = this.@get(keyHash);
			if (obj == null)
			{
				return (short)0;
			}
			return PMath.NumericalConvert.ToInt16(obj[(uint)297326549u]);
		}
		public short getCostCapacityBonus(uint keyHash)
		{
			ParameterTable.Map obj = this.@get(keyHash);
			if (obj == null)
			{
				return (short)0;
			}
			return PMath.NumericalConvert.ToInt16(obj[(uint)3478483485u]);
		}
		public short getSpPointMaxBonusPercent(uint keyHash)
		{
			ParameterTable.Map obj = this.@get(keyHash);
			if (obj == null)
			{
				return (short)0;
			}
			return PMath.NumericalConvert.ToInt16(obj[(uint)902814717u]);
		}
		public short getSpStockBonusPercent(uint keyHash)
		{
			ParameterTable.Map obj = this.@get(keyHash);
			if (obj == null)
			{
				return (short)0;
			}
			return PMath.NumericalConvert.ToInt16(obj[(uint)2932105786u]);
		}
	}
}
