/*
 * Holds a small serialized table of rows and returns their fields by the CRC32 of a row id.
 * OnEnable maps each id hash to its row index, and each getter looks up that index, returning null
 * or the numeric default when the key has no row.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

using ParameterTable;

public class SkillactiveextensionTable : ScriptableTableBase
{
	[System.Serializable]
	struct Data
	{
		public StringType id;
		public byte categoryFinishMove;
		public int finishMoveCommandId;
		public FloatArray finishMoveEndTime;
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

		keySlot_ = new Dictionary<uint, int>();	
		for(int i = 0; i < data_.Length; i++)
		{
			var idHashCode = PMath.CRC32.compute(strBuffer_.Substring(data_[i].id.offset, data_[i].id.len));
			
			// A repeated id or a CRC32 collision makes Add throw, leaving the map partly built and
			// the asset still editable.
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
	public byte getCategoryFinishMove(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return default(byte);
		}
		return data_[slot].categoryFinishMove;
	}
	public int getFinishMoveCommandId(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return default(int);
		}
		return data_[slot].finishMoveCommandId;
	}
	public ParameterTable.IArray<float> getFinishMoveEndTime(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return null;
		}
		return data_[slot].finishMoveEndTime;
	}
}
