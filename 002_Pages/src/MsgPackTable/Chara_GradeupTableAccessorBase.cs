/*
 * Reads character grade-up rows from a table loaded through the MsgPackTableAccessorBase base
 * class and exposes each column as a typed getter. Every getter first fetches a row map with the
 * inherited get, either by string key or by uint key. It then indexes that map with a fixed
 * numeric column key and converts the value through PMath.NumericalConvert or a cast. A missing
 * row returns a default rather than throwing: an empty string, zero or null. The uint overloads
 * repeat the string-key getters with the same column keys, so a column key changed in one set has
 * to be changed in the other.
 */
#pragma warning disable 0105
using System;
using UniRx;
using UnityEngine;

namespace MsgPackTable {
	public class Chara_GradeupTableAccessorBase : MsgPackTableAccessorBase {
		/// <summary>
		/// Passes the base class the table name with ".json" appended, then the bare name and the
		/// resources flag; for tableName "Chara_Gradeup" the first argument is
		/// "Chara_Gradeup.json".
		/// </summary>
		public Chara_GradeupTableAccessorBase(string tableName, bool isResources = false)
		{
			reset(tableName + ".json", tableName, (bool)isResources);
		}
		/// <summary>
		/// Returns string.Empty when no row matches key, so callers cannot tell a missing row from
		/// a row whose stored id is empty.
		/// </summary>
		public string getId(string key)
		{
			ParameterTable.Map obj = this.@get(key);
			if (obj == null)
			{
				return string.Empty;
			}
			return (((string)obj[(uint)3208210256u]));
		}
		/// <summary>
		/// A missing row returns 0u, the same value a stored zero gives, so a zero result does not
		/// prove the row exists.
		/// </summary>
		public uint getTargetGradeupType(string key)
		{
			ParameterTable.Map obj = this.@get(key);
			if (obj == null)
			{
				return (uint)0u;
			}
			return PMath.NumericalConvert.ToUInt32(obj[(uint)1582154654u]);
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
		/// The HP, ATK, DEF and SPD getters all follow one pattern: a byte conversion of a single
		/// column, with (byte)0 for a missing row.
		/// </summary>
		public byte getGradeupHp(string key)
		{
			ParameterTable.Map obj = this.@get(key);
			if (obj == null)
			{
				return (byte)0;
			}
			return PMath.NumericalConvert.ToByte(obj[(uint)3216838849u]);
		}
		public byte getGradeupAtk(string key)
		{
			ParameterTable.Map obj = this.@get(key);
			if (obj == null)
			{
				return (byte)0;
			}
			return PMath.NumericalConvert.ToByte(obj[(uint)2399397600u]);
		}
		public byte getGradeupDef(string key)
		{
			ParameterTable.Map obj = this.@get(key);
			if (obj == null)
			{
				return (byte)0;
			}
			return PMath.NumericalConvert.ToByte(obj[(uint)2761980838u]);
		}
		public byte getGradeupSpd(string key)
		{
			ParameterTable.Map obj = this.@get(key);
			if (obj == null)
			{
				return (byte)0;
			}
			return PMath.NumericalConvert.ToByte(obj[(uint)1685211499u]);
		}
		/// <summary>
		/// Unlike the byte stat getters, the long and short attack values are read as int.
		/// </summary>
		public int getGradeupLongAtk(string key)
		{
			ParameterTable.Map obj = this.@get(key);
			if (obj == null)
			{
				return (int)0;
			}
			return PMath.NumericalConvert.ToInt32(obj[(uint)2328022979u]);
		}
		/// <summary>
		/// Returns null for a missing row. For an existing row the column value is cast to
		/// ParameterTable.Array and wrapped in a MsgPackArray&lt;int&gt;, so callers must
		/// null-check before reading elements.
		/// </summary>
		public ParameterTable.IArray<int> getGradeupLongAttr(string key)
		{
			ParameterTable.Map obj = this.@get(key);
			if (obj == null)
			{
				return null;
			}
			ParameterTable.Array value = (ParameterTable.Array)obj[(uint)2746523846u];
			return new ParameterTable.MsgPackArray<int>(value);
		}
		public int getGradeupShortAtk(string key)
		{
			ParameterTable.Map obj = this.@get(key);
			if (obj == null)
			{
				return (int)0;
			}
			return PMath.NumericalConvert.ToInt32(obj[(uint)569045424u]);
		}
		public ParameterTable.IArray<int> getGradeupShortAttr(string key)
		{
			ParameterTable.Map obj = this.@get(key);
			if (obj == null)
			{
				return null;
			}
			ParameterTable.Array value = (ParameterTable.Array)obj[(uint)1779673214u];
			return new ParameterTable.MsgPackArray<int>(value);
		}
		/// <summary>
		/// Takes a uint key instead of a string, but reads the same column as getId(string) and
		/// keeps the same empty-string default.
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
		public uint getTargetGradeupType(uint keyHash)
		{
			ParameterTable.Map obj = this.@get(keyHash);
			if (obj == null)
			{
				return (uint)0u;
			}
			return PMath.NumericalConvert.ToUInt32(obj[(uint)1582154654u]);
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
		public byte getGradeupHp(uint keyHash)
		{
			ParameterTable.Map obj = this.@get(keyHash);
			if (obj == null)
			{
				return (byte)0;
			}
			return PMath.NumericalConvert.ToByte(obj[(uint)3216838849u]);
		}
		public byte getGradeupAtk(uint keyHash)
		{
			ParameterTable.Map obj = this.@get(keyHash);
			if (obj == null)
			{
				return (byte)0;
			}
			return PMath.NumericalConvert.ToByte(obj[(uint)2399397600u]);
		}
		public byte getGradeupDef(uint keyHash)
		{
			ParameterTable.Map obj = this.@get(keyHash);
			if (obj == null)
			{
				return (byte)0;
			}
			return PMath.NumericalConvert.ToByte(obj[(uint)2761980838u]);
		}
		public byte getGradeupSpd(uint keyHash)
		{
			ParameterTable.Map obj = this.@get(keyHash);
			if (obj == null)
			{
				return (byte)0;
			}
			return PMath.NumericalConvert.ToByte(obj[(uint)1685211499u]);
		}
		public int getGradeupLongAtk(uint keyHash)
		{
			ParameterTable.Map obj = this.@get(keyHash);
			if (obj == null)
			{
				return (int)0;
			}
			return PMath.NumericalConvert.ToInt32(obj[(uint)2328022979u]);
		}
		public ParameterTable.IArray<int> getGradeupLongAttr(uint keyHash)
		{
			ParameterTable.Map obj = this.@get(keyHash);
			if (obj == null)
			{
				return null;
			}
			ParameterTable.Array value = (ParameterTable.Array)obj[(uint)2746523846u];
			return new ParameterTable.MsgPackArray<int>(value);
		}
		public int getGradeupShortAtk(uint keyHash)
		{
			ParameterTable.Map obj = this.@get(keyHash);
			if (obj == null)
			{
				return (int)0;
			}
			return PMath.NumericalConvert.ToInt32(obj[(uint)569045424u]);
		}
		/// <summary>
		/// Uses the same column key as getGradeupShortAttr(string); a null result again marks a row
		/// that was not found.
		/// </summary>
		public ParameterTable.IArray<int> getGradeupShortAttr(uint keyHash)
		{
			ParameterTable.Map obj = this.@get(keyHash);
			if (obj == null)
			{
				return null;
			}
			ParameterTable.Array value = (ParameterTable.Array)obj[(uint)1779673214u];
			return new ParameterTable.MsgPackArray<int>(value);
		}
	}
}
