/*
 * Reads skill rows and returns a string id and a string array of catalog ids for a row looked up
 * by string or uint key. A missing row returns string.Empty for the id and null for the array.
 */
#pragma warning disable 0105
using System;
using UniRx;
using UnityEngine;

namespace MsgPackTable {
	public class Chara_SkillsTableAccessorBase : MsgPackTableAccessorBase {
		public Chara_SkillsTableAccessorBase(string tableName, bool isResources = false)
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
		/// <summary>
		/// Casts the column value to ParameterTable.Array and wraps it directly in a new
		/// MsgPackArray&lt;string&gt;, without the intermediate local used by the other array
		/// getters.
		/// </summary>
		public ParameterTable.IArray<string> getCatalogIds(string key)
		{
			ParameterTable.Map obj = this.@get(key);
			if (obj == null)
			{
				return null;
			}
			return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)obj[(uint)3807003316u]);
		}
		public string getId(uint keyHash)
		{
			ParameterTable.Map obj = this.@get(keyHash);
			if (obj == null)
			{
				return string.Empty;
			}
			return (((string)obj[(uint)3208210256u]));
		}
		/// <summary>
		/// Reads the same column as getCatalogIds(string), so for a given row both overloads wrap
		/// the same stored array.
		/// </summary>
		public ParameterTable.IArray<string> getCatalogIds(uint keyHash)
		{
			ParameterTable.Map obj = this.@get(keyHash);
			if (obj == null)
			{
				return null;
			}
			return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)obj[(uint)3807003316u]);
		}
	}
}
