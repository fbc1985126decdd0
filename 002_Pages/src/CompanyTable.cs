/*
 * Company rows of id, name and icon text, each stored as an offset and length into the shared
 * strBuffer_. OnEnable maps the CRC32 of each id to its row index in keySlot_, and every getter
 * resolves the caller's key through that map, returning the sliced text or null for an unknown
 * key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
#pragma warning disable 219

public class CompanyTable : ScriptableTableBase {

	[SerializeField]
	private Data[] data_;

	public CompanyTable() {
	}

	public override string[] Keys {
		get {
			String[] keys = new string[Count];
			for (int i = 0; i < data_.Length; i++) {
				keys[i] = strBuffer_.Substring (data_ [i].id.offset, data_ [i].id.len);
			}
			return keys;
		}
	}

	public override int Count {
		get {
			return data_.Length;
		}
	}

	[System.Serializable]
	private struct Data {

		public StringType id;
		public StringType name;
		public StringType icon;
	}

	private void OnEnable() {
		if (data_ == null || data_.Length == 0) {
			return;
		}

		keySlot_ = new Dictionary<uint, int>();
		for (int i = 0; i < data_.Length; i++) {
			uint key = PMath.CRC32.compute (strBuffer_.Substring (data_ [i].id.offset, data_ [i].id.len), UInt32.MaxValue);
			// A repeated id, or a CRC32 collision between ids, makes Add throw and leaves later
			// rows unindexed.
			keySlot_.Add (key, i);
		}

		hideFlags = HideFlags.NotEditable;
	}

	/// <summary>
	/// id 0
	/// </summary>
	public String getId(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			StringType idType = data_ [tmpFindIndex].id;
			return strBuffer_.Substring (idType.offset, idType.len);
		}
		return null;
	}
	/// <summary>
	/// 名前 1
	/// </summary>
	public String getName(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			StringType nameType = data_ [tmpFindIndex].name;
			// An empty name is returned as an empty string; only an unknown key gives null.
			return strBuffer_.Substring (nameType.offset, nameType.len);
		}
		return null;
	}
	/// <summary>
	/// アイコン 2
	/// </summary>
	public String getIcon(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			StringType iconType = data_ [tmpFindIndex].icon;
			return strBuffer_.Substring (iconType.offset, iconType.len);
		}
		return null;
	}
}
