/*
 * Serves mission rows keyed by the CRC32 hash of each row id, mixing text, string lists, an
 * unsigned-int list and several integer columns. OnEnable maps each id hash to its row index in
 * keySlot_, and the getters use that map to reach their row. Single text columns are sliced from
 * strBuffer_ by offset and length. String-list columns hold one offset and length per element and
 * are turned into a new string array on every call. Absent keys give null for text and lists and 0
 * for numbers.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using PMath;

#pragma warning disable 1591

public class Offerboard_MissionTable: ScriptableTableBase
{
	
	[System.Serializable]
	private struct Data
	{
		public ScriptableTableBase.StringType id;
		public ScriptableTableBase.StringType name;
		public ScriptableTableBase.StringArray value1;
		public System.SByte value2;
		public ScriptableTableBase.StringArray rewardCatalogIds;
		public ScriptableTableBase.UIntArray rewardAmounts;
		public System.Int32 playerExp;
		public System.Int32 gold;
		public System.Int32 energy;
		public System.Int32 category;
		public System.Int32 group;
		
	}
	
	[UnityEngine.SerializeField]
	private Data[] data_;
	
	public override string[] Keys
	{
		get
		{
			var keys = new string[Count];
			for (var i = 0; i < data_.Length; ++i)
			{
				keys[i] = strBuffer_.Substring(data_[i].id.offset, data_[i].id.len);
			}
			return keys;
		}
	}
	
	public override int Count
	{
		get
		{
			return data_.Length;
		}
	}
	
	private void OnEnable()
	{
		if (data_ == null || data_.Length == 0)
		{
			return;
		}
		keySlot_ = new Dictionary<uint, int>();
		for (var i = 0; i < data_.Length; ++i)
		{
			var key = CRC32.compute(strBuffer_.Substring(data_[i].id.offset, data_[i].id.len), UInt32.MaxValue);
			// Add throws on a repeated hash, which ends the loop early.
			keySlot_.Add(key, i);
		}
		hideFlags = HideFlags.NotEditable;
	}
	
	public System.String getId(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			var v = data_[i].id;
			return strBuffer_.Substring(v.offset, v.len);
		}
		return null;
	}
	public System.String getName(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			var v = data_[i].name;
			return strBuffer_.Substring(v.offset, v.len);
		}
		return null;
	}
	public ParameterTable.IArray<System.String> getValue1(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			// Each call builds a fresh CSharpArray. For entries (0,3) and (3,4), the result is two
			// strings: strBuffer_ characters 0 to 2 and 3 to 6.
			return new ParameterTable.CSharpArray<System.String>(data_[i].value1.Select(s => strBuffer_.Substring(s.offset, s.len)).ToArray());
		}
		return null;
	}
	public System.SByte getValue2(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			return data_[i].value2;
		}
		// A miss returns 0, so use getId to test whether the row exists.
		return default(System.SByte);
	}
	public ParameterTable.IArray<System.String> getRewardCatalogIds(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			return new ParameterTable.CSharpArray<System.String>(data_[i].rewardCatalogIds.Select(s => strBuffer_.Substring(s.offset, s.len)).ToArray());
		}
		return null;
	}
	public ParameterTable.IArray<System.UInt32> getRewardAmounts(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			// Unsigned amounts need no strBuffer_ lookup, so the stored list is returned directly
			// as IArray<uint>.
			return data_[i].rewardAmounts;
		}
		return null;
	}
	public System.Int32 getPlayerExp(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			return data_[i].playerExp;
		}
		// As with every integer getter below, zero means either a stored 0 or no row.
		return default(System.Int32);
	}
	public System.Int32 getGold(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			return data_[i].gold;
		}
		return default(System.Int32);
	}
	public System.Int32 getEnergy(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			return data_[i].energy;
		}
		return default(System.Int32);
	}
	public System.Int32 getCategory(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			return data_[i].category;
		}
		return default(System.Int32);
	}
	public System.Int32 getGroup(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			return data_[i].group;
		}
		return default(System.Int32);
	}
	
}
