/*
 * Reads grade-up item rows: a string id, a uint target unit id and a byte target rarity. Each
 * value is fetched by row key through the inherited get, with a default of an empty string or 0
 * when no row matches. The target rarity column key is the same one the character grade-up
 * accessor reads for its own target rarity.
 */
#pragma warning disable 0105
using UniRx;
using UnityEngine;

namespace MsgPackTable {
	public class Chara_Gradeup_ItemTableAccessorBase : MsgPackTableAccessorBase {
		public Chara_Gradeup_ItemTableAccessorBase(string tableName, bool isResources = false)
		{
			reset(tableName + ".json", tableName, (bool)isResources);
		}
		public string getId(string key)
		{
			ParameterTable.Map obj = this.@get(key);
			if (obj == null)
			{
				return string.Empty;
			}
			return (((string)obj[(uint)3208210256u]));
		}
		public uint getTargetUnitId(string key)
		{
			ParameterTable.Map obj = this.@get(key);
			if (obj == null)
			{
				return (uint)0u;
			}
			return PMath.NumericalConvert.ToUInt32(obj[(uint)2208477011u]);
		}
		public byte getTargetRarity(string key)
		{
			ParameterTable.Map obj = this.@get(key);
			if (obj == null)
			{
				return (byte)0;
			}
			return PMath.NumericalConvert.ToByte(obj[(uint)2264911072u]);
		}
		/// <summary>
		/// Mirrors getId(string) for callers that already hold the uint row key; it reads the same
		/// column and returns the same default.
		/// </summary>
		public string getId(uint keyHash)
		{
			ParameterTable.Map obj = this.@get(keyHash);
			if (obj == null)
			{
				return string.Empty;
			}
			return (((string)obj[(uint)3208210256u]));
		}
		public uint getTargetUnitId(uint keyHash)
		{
			ParameterTable.Map obj = this.@get(keyHash);
			if (obj == null)
			{
				return (uint)0u;
			}
			return PMath.NumericalConvert.ToUInt32(obj[(uint)2208477011u]);
		}
		public byte getTargetRarity(uint keyHash)
		{
			ParameterTable.Map obj = this.@get(keyHash);
			if (obj == null)
			{
				return (byte)0;
			}
			return PMath.NumericalConvert.ToByte(obj[(uint)2264911072u]);
		}
	}
}
