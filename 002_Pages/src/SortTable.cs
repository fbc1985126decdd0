/*
 * A table whose rows hold only a uint id. OnEnable indexes each row under CRC32 of the id's
 * decimal text, and getId returns the stored id, or 0 for an unknown hash.
 */
using UnityEngine;
using System.Collections.Generic;

public class SortTable : ScriptableTableBase
{
	#region parameter classes
	[System.Serializable]
	private struct Data
	{
		public uint id;
	}

	#endregion

	#region fields and methods

	[SerializeField] private Data[] data_;


	public SortTable() {
	}

	public override string[] Keys {
		get {
			var keys = new string[Count];
			for (int i = 0; i < data_.Length; ++i) {
				keys[i] = data_[i].id.ToString();
			}
			return keys;
		}
	}
	
	public override int Count {
		get { return data_.Length; }
	}

	void OnEnable() {
		if (data_ == null || data_.Length == 0) {
			return;
		}
		keySlot_ = new Dictionary<uint, int> ();
		for (int idx = 0; idx < data_.Length; ++idx) {
			// Example: id 42 is hashed as CRC32("42"), so callers must hash the decimal string,
			// not the raw number.
			uint key = PMath.CRC32.compute (data_[idx].id.ToString());
			keySlot_.Add (key, idx);
		}
		this.hideFlags = HideFlags.NotEditable;
	}

	/// <summary>
	/// Returns 0 both for a stored id of 0 and for a missing key.
	/// </summary>
	public uint getId(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			return data_[slot].id;
		}
		return 0;
	}


	#endregion
}
