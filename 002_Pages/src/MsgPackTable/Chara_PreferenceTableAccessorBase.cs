/*
 * Reads character preference rows and returns a string id and two ushort arrays of liked and
 * disliked categories. Each getter looks up the row through the inherited get by string or uint
 * key. A missing row yields string.Empty for the id and null for either array.
 */
#pragma warning disable 0105
using System;
using UniRx;
using UnityEngine;

namespace MsgPackTable {
	public class Chara_PreferenceTableAccessorBase : MsgPackTableAccessorBase {
		public Chara_PreferenceTableAccessorBase(string tableName, bool isResources = false)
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
		/// Casts the column value to ParameterTable.Array and wraps it in a
		/// MsgPackArray&lt;ushort&gt;; a new wrapper is built on every call and is not cached in
		/// the accessor.
		/// </summary>
		public ParameterTable.IArray<ushort> getLikeCategory(string key)
		{
			ParameterTable.Map obj = this.@get(key);
			if (obj == null)
			{
				return null;
			}
			ParameterTable.Array value = (ParameterTable.Array)obj[(uint)3640643785u];
			return new ParameterTable.MsgPackArray<ushort>(value);
		}
		/// <summary>
		/// Follows the same steps as getLikeCategory with a different column key. A null result
		/// means the row was not found, while an existing row always gets a wrapper.
		/// </summary>
		public ParameterTable.IArray<ushort> getDislikeCategory(string key)
		{
			ParameterTable.Map obj = this.@get(key);
			if (obj == null)
			{
				return null;
			}
			ParameterTable.Array value = (ParameterTable.Array)obj[(uint)2567853538u];
			return new ParameterTable.MsgPackArray<ushort>(value);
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
		public ParameterTable.IArray<ushort> getLikeCategory(uint keyHash)
		{
			ParameterTable.Map obj = this.@get(keyHash);
			if (obj == null)
			{
				return null;
			}
			ParameterTable.Array value = (ParameterTable.Array)obj[(uint)3640643785u];
			return new ParameterTable.MsgPackArray<ushort>(value);
		}
		public ParameterTable.IArray<ushort> getDislikeCategory(uint keyHash)
		{
			ParameterTable.Map obj = this.@get(keyHash);
			if (obj == null)
			{
				return null;
			}
			ParameterTable.Array value = (ParameterTable.Array)obj[(uint)2567853538u];
			return new ParameterTable.MsgPackArray<ushort>(value);
		}
	}
}
