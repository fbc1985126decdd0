/*
 * A keyed table of trigger rows, each with a text name, desc and valueStr, an int type and a float
 * value. OnEnable indexes rows by CRC32 of their id text. Each getter turns the caller's hash into
 * a row index and reads one field, taking text from slices of strBuffer_. An unknown hash yields
 * null for strings and 0 for type and value.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkilltriggerTable : ScriptableTableBase
{
	#region parameter classes
	[System.Serializable]
	private struct Data
	{
		public StringType id;
		public StringType name;
		public StringType desc;
		public int type;
		public float value;
		public StringType valueStr;
	}

	#endregion

	#region fields and methods

	[SerializeField] private Data[] data_;


	public SkilltriggerTable() {
	}

	public override string[] Keys {
		get {
			var keys = new string[Count];
			for (int i = 0; i < data_.Length; ++i) {
				keys[i] = strBuffer_.Substring(data_[i].id.offset, data_[i].id.len);
			}
			return keys;
		}
	}
	
	public override int Count {
		get { return data_.Length; }
	}

	/// <summary>
	/// Builds keySlot_ from the id slices. A repeated id or hash makes Dictionary.Add throw partway
	/// through the rows.
	/// </summary>
	void OnEnable() {
		if (data_ == null || data_.Length == 0) {
			return;
		}
		keySlot_ = new Dictionary<uint, int> ();
		for (int idx = 0; idx < data_.Length; ++idx) {
			uint key = PMath.CRC32.compute (strBuffer_.Substring(data_[idx].id.offset, data_[idx].id.len));
			keySlot_.Add (key, idx);
		}
		this.hideFlags = HideFlags.NotEditable;
	}

	public string getId(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			var value = data_[slot].id;
			return strBuffer_.Substring(value.offset, value.len);
		}
		return null;
	}

	public string getName(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			var value = data_[slot].name;
			return strBuffer_.Substring(value.offset, value.len);
		}
		return null;
	}

	public string getDesc(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			var value = data_[slot].desc;
			return strBuffer_.Substring(value.offset, value.len);
		}
		return null;
	}

	/// <summary>
	/// Returns 0 for a missing key, the same as a row whose type is 0.
	/// </summary>
	public int getType(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			return data_[slot].type;
		}
		return 0;
	}

	/// <summary>
	/// Returns 0 for a missing key, which cannot be told apart from a stored value of 0.
	/// </summary>
	public float getValue(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			return data_[slot].value;
		}
		return 0;
	}

	/// <summary>
	/// valueStr is its own slice, separate from the float value. Both are stored in each row and
	/// read independently.
	/// </summary>
	public string getValueStr(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			var value = data_[slot].valueStr;
			return strBuffer_.Substring(value.offset, value.len);
		}
		return null;
	}


	#endregion
}
