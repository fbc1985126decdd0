/*
 * Holds two string lists per row, keyed by the CRC32 hash of the row id, which OnEnable puts into
 * keySlot_ along with the row's index. Each getter rebuilds its list on every call by slicing each
 * element's offset and length out of strBuffer_. No getter returns the id itself, so an absent key
 * shows only as a null list.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using PMath;

#pragma warning disable 1591

public class Parts_ChangeTable: ScriptableTableBase
{
	
	[System.Serializable]
	private struct Data
	{
		public ScriptableTableBase.StringType id;
		public ScriptableTableBase.StringArray accesoryList;
		public ScriptableTableBase.StringArray changeIdList;
		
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
			keySlot_.Add(key, i);
		}
		hideFlags = HideFlags.NotEditable;
	}
	
	public ParameterTable.IArray<System.String> getAccesoryList(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			// A row with zero entries yields an empty array, not null. Null means the key was not
			// found.
			return new ParameterTable.CSharpArray<System.String>(data_[i].accesoryList.Select(s => strBuffer_.Substring(s.offset, s.len)).ToArray());
		}
		return null;
	}
	public ParameterTable.IArray<System.String> getChangeIdList(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			return new ParameterTable.CSharpArray<System.String>(data_[i].changeIdList.Select(s => strBuffer_.Substring(s.offset, s.len)).ToArray());
		}
		return null;
	}
	
}
