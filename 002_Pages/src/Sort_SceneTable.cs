/*
 * A keyed table that gives each id one sortKind list and four filterKind lists of uint values.
 * OnEnable indexes rows by CRC32 of the id slice taken from strBuffer_. Each getter maps the
 * caller's hash to a row and returns one list, or null if the hash is unknown.
 */
using UnityEngine;
using System.Collections.Generic;

public class Sort_SceneTable : ScriptableTableBase
{
	#region parameter classes
	[System.Serializable]
	private struct Data
	{
		public StringType id;
		public UIntArray sortKind;
		public UIntArray filterKind1;
		public UIntArray filterKind2;
		public UIntArray filterKind3;
		public UIntArray filterKind4;
	}

	#endregion

	#region fields and methods

	[SerializeField] private Data[] data_;


	public Sort_SceneTable() {
	}

	/// <summary>
	/// Rebuilds the ids from strBuffer_ on each read, in the same order as data_.
	/// </summary>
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
	/// An empty data_ leaves keySlot_ untouched. Otherwise every id must hash to a distinct value,
	/// or Add throws.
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
	/// Returns the row's sortKind as an IArray&lt;uint&gt;. It is null only when the hash is
	/// absent.
	/// </summary>
	public ParameterTable.IArray<uint> getSortKind(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			return data_[slot].sortKind;
		}
		return null;
	}

	/// <summary>
	/// The four filterKind getters differ only in which field they read.
	/// </summary>
	public ParameterTable.IArray<uint> getFilterKind1(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			return data_[slot].filterKind1;
		}
		return null;
	}

	public ParameterTable.IArray<uint> getFilterKind2(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			return data_[slot].filterKind2;
		}
		return null;
	}

	public ParameterTable.IArray<uint> getFilterKind3(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			return data_[slot].filterKind3;
		}
		return null;
	}

	public ParameterTable.IArray<uint> getFilterKind4(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			return data_[slot].filterKind4;
		}
		return null;
	}


	#endregion
}
