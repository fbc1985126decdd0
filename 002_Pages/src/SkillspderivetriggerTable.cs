/*
 * A lookup table that maps CRC32 of each row's id text to that row's list of skillTriggerIds.
 * OnEnable builds the index in keySlot_ from the id slices in strBuffer_, and the getters return
 * null when a hash is unknown.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillspderivetriggerTable : ScriptableTableBase
{
	#region parameter classes
	[System.Serializable]
	private struct Data
	{
		public StringType id;
		public UIntArray skillTriggerIds;
	}

	#endregion

	#region fields and methods

	[SerializeField] private Data[] data_;


	public SkillspderivetriggerTable() {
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
	/// Indexes rows by CRC32 of the id text. A repeated id or hash makes Dictionary.Add throw
	/// before hideFlags is set.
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

	/// <summary>
	/// Returns null only for an unknown hash. An empty list means the row exists but has no trigger
	/// ids.
	/// </summary>
	public ParameterTable.IArray<uint> getSkillTriggerIds(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			return data_[slot].skillTriggerIds;
		}
		return null;
	}


	#endregion
}
