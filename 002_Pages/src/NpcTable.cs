/*
 * Serves rows of text columns keyed by the CRC32 hash of each row id. OnEnable runs every row's id
 * through CRC32.compute with UInt32.MaxValue and records hash-to-index in keySlot_. The getters
 * look up the index there and slice the requested column out of strBuffer_ by offset and length.
 * When the array is null or empty, OnEnable leaves keySlot_ and hideFlags as they were.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PMath;

#pragma warning disable 1591

public class NpcTable: ScriptableTableBase
{
	
	[System.Serializable]
	private struct Data
	{
		public ScriptableTableBase.StringType id;
		public ScriptableTableBase.StringType name;
		public ScriptableTableBase.StringType icon;
		public ScriptableTableBase.StringType handleName;
		public ScriptableTableBase.StringType handleIcon;
		public ScriptableTableBase.StringType voiceAB;
		public ScriptableTableBase.StringType voiceId;
		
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
			// Two rows whose ids hash alike make Add throw, so ids must be unique and must not
			// collide under CRC32.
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
			// Substring allocates a new string on every call, so callers that read a field often
			// can keep the result.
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
	public System.String getIcon(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			var v = data_[i].icon;
			return strBuffer_.Substring(v.offset, v.len);
		}
		return null;
	}
	public System.String getHandleName(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			var v = data_[i].handleName;
			return strBuffer_.Substring(v.offset, v.len);
		}
		return null;
	}
	public System.String getHandleIcon(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			var v = data_[i].handleIcon;
			return strBuffer_.Substring(v.offset, v.len);
		}
		return null;
	}
	/// <summary>
	/// Like the other text getters, this returns null rather than an empty string when the key is
	/// absent.
	/// </summary>
	public System.String getVoiceAB(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			var v = data_[i].voiceAB;
			return strBuffer_.Substring(v.offset, v.len);
		}
		return null;
	}
	public System.String getVoiceId(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			var v = data_[i].voiceId;
			return strBuffer_.Substring(v.offset, v.len);
		}
		return null;
	}
	
}
