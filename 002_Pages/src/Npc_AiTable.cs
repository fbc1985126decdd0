/*
 * Serves AI settings per row, keyed by the CRC32 hash of the row id: a text type, a float time and
 * a float array of positions. OnEnable builds keySlot_ from id hashes to row indices. Each getter
 * finds its row there and returns the field, slicing text out of strBuffer_ by offset and length.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using PMath;

#pragma warning disable 1591

public class Npc_AiTable: ScriptableTableBase
{
	
	[System.Serializable]
	private struct Data
	{
		public ScriptableTableBase.StringType id;
		public ScriptableTableBase.StringType aiType;
		public System.Single aiTime;
		public ScriptableTableBase.FloatArray aiPos;
		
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
	public System.String getAiType(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			var v = data_[i].aiType;
			return strBuffer_.Substring(v.offset, v.len);
		}
		return null;
	}
	public System.Single getAiTime(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			return data_[i].aiTime;
		}
		// An absent key gives 0f, the same as a stored time of zero. A null result from getId
		// tells the two apart.
		return default(System.Single);
	}
	public ParameterTable.IArray<System.Single> getAiPos(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			// No strBuffer_ slicing is needed here because the elements are floats, so the field
			// is returned typed as IArray<float>.
			return data_[i].aiPos;
		}
		return null;
	}
	
}
