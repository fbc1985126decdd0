/*
 * Serves read-only lookups into Hitokoe rows stored in a Unity asset. Each row holds a list of
 * message strings, an icon, a scenario id and label, and two UInt32 values, tutoFlagId and nextId.
 * Rows are found by the CRC32 hash of their id through keySlot_, which OnEnable builds. Strings,
 * whether single or in the message list, are cut out of the shared strBuffer_ by offset and
 * length.
 */
using UnityEngine;
using PMath;
using System;
using System.Linq;
using System.Collections.Generic;

public class Tutorial_HitokoeTable : ScriptableTableBase
{
	[SerializeField]
	Tutorial_HitokoeTable.Data[] data_;
	[Serializable]
	struct Data
	{
		public StringType id;
		public StringArray message;
		public StringType icon;
		public UInt32 tutoFlagId;
		public StringType scenarioId;
		public StringType scenarioLabel;
		public UInt32 nextId;
	}
	public override string[] Keys
	{
		get
		{
			string[] ret = new string[Count];
			for (int i = 0; i < data_.Length; ++i) {
				ret[i] = strBuffer_.Substring(data_[i].id.offset, data_[i].id.len);
			}
			return ret;
		}
	}
	public override int Count
	{
		get { return data_.Length; }
	}

	void OnEnable()
	{
		if(data_ == null || data_.Length == 0)
		{
			return;
		}
		keySlot_ = new Dictionary<uint, int>();
		for (int i = 0; i < data_.Length; ++i) {
			// Keys passed to the getters must be hashed the same way for lookups to hit.
			var key = CRC32.compute(strBuffer_.Substring(data_[i].id.offset, data_[i].id.len), uint.MaxValue);
			keySlot_.Add(key, i);
		}
		hideFlags = HideFlags.NotEditable;
	}
	
	public string getId(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			var _s = data_[index].id;
			return strBuffer_.Substring(_s.offset, _s.len);
		}
		return null;
	}

	/// <summary>
	/// Allocates a new string array on every call, with one substring of strBuffer_ per stored
	/// entry, in stored order.
	/// </summary>
	public ParameterTable.IArray<string> getMessage(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			return new ParameterTable.CSharpArray<string>(data_[index].message.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray());
		}
		return null;
	}

	public string getIcon(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			var _s = data_[index].icon;
			return strBuffer_.Substring(_s.offset, _s.len);
		}
		return null;
	}

	public UInt32 getTutoFlagId(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			return data_[index].tutoFlagId;
		}
		return 0;
	}

	public string getScenarioId(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			var _s = data_[index].scenarioId;
			return strBuffer_.Substring(_s.offset, _s.len);
		}
		return null;
	}

	public string getScenarioLabel(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			var _s = data_[index].scenarioLabel;
			return strBuffer_.Substring(_s.offset, _s.len);
		}
		return null;
	}

	/// <summary>
	/// A miss returns 0, so a stored 0 and an unknown key look the same to callers.
	/// </summary>
	public UInt32 getNextId(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			return data_[index].nextId;
		}
		return 0;
	}

}
