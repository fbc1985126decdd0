/*
 * Holds serialized rows with text, integer, float and integer-list fields, and serves each field
 * by the CRC32 of the row's id. Text fields are offset/length pairs into the shared strBuffer_ and
 * are cut out with Substring on each call. OnEnable builds keySlot_, the map from id hash to row
 * index that every getter uses, so it must run before any lookup. A missing key yields null for
 * text and the list, and the type's default for numbers.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

using ParameterTable;

public class SkilldetailTable : ScriptableTableBase
{
	[System.Serializable]
	struct Data
	{
		public StringType id;
		public StringType name;
		public StringType desc;
		public StringType notify;
		public StringType hudIconId;
		public int tag;
		public int tagPriority;
		public int type;
		/// <summary>
		/// getValue returns 0 both for a missing row and for a stored zero, so use getId to test
		/// whether the row exists.
		/// </summary>
		public float value;
		public StringType valueStr;
		/// <summary>
		/// getTarget returns this stored IntArray as its IArray result, unlike the text fields,
		/// which are rebuilt from strBuffer_ on each call.
		/// </summary>
		public IntArray target;
	}

	[SerializeField]
	Data[] data_;

	public override string[] Keys
	{
		get 
		{ 
			var keys = new string[Count];
			for(int i = 0; i < data_.Length; i++)
			{
				keys[i] = strBuffer_.Substring(data_[i].id.offset, data_[i].id.len);
			}
			return keys;
		}
	}
	public override int Count{get{return data_.Length;}}

	void OnEnable()
	{
		if(data_ == null || data_.Length == 0)
		{
			return;
		}

		// Replaces any previous map. A repeated id or a CRC32 collision throws at Add, which
		// leaves the map with only the rows before it.
		keySlot_ = new Dictionary<uint, int>();	
		for(int i = 0; i < data_.Length; i++)
		{
			var idHashCode = PMath.CRC32.compute(strBuffer_.Substring(data_[i].id.offset, data_[i].id.len));
			
			keySlot_.Add(idHashCode, i);
		}
		hideFlags = HideFlags.NotEditable;
	}


	public string getId(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return null;
		}
		var buffer = data_[slot].id;
		return strBuffer_.Substring(buffer.offset, buffer.len);
	}
	public string getName(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return null;
		}
		var buffer = data_[slot].name;
		return strBuffer_.Substring(buffer.offset, buffer.len);
	}
	public string getDesc(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return null;
		}
		var buffer = data_[slot].desc;
		return strBuffer_.Substring(buffer.offset, buffer.len);
	}
	public string getNotify(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return null;
		}
		var buffer = data_[slot].notify;
		return strBuffer_.Substring(buffer.offset, buffer.len);
	}
	public string getHudIconId(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return null;
		}
		var buffer = data_[slot].hudIconId;
		return strBuffer_.Substring(buffer.offset, buffer.len);
	}
	public int getTag(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return default(int);
		}
		return data_[slot].tag;
	}
	public int getTagPriority(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return default(int);
		}
		return data_[slot].tagPriority;
	}
	public int getType(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return default(int);
		}
		return data_[slot].type;
	}
	public float getValue(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return default(float);
		}
		return data_[slot].value;
	}
	public string getValueStr(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return null;
		}
		var buffer = data_[slot].valueStr;
		return strBuffer_.Substring(buffer.offset, buffer.len);
	}
	public ParameterTable.IArray<int> getTarget(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return null;
		}
		return data_[slot].target;
	}
}
