/*
 * Rows with id, name and two description texts plus two numeric lists, uint ids and ushort
 * amounts. Text columns are offset and length pairs into strBuffer_ sliced on each call, while the
 * lists are handed back as stored arrays. OnEnable maps the CRC32 of each id to its row index, and
 * every getter resolves the caller's key through that map, returning null when no row matches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
#pragma warning disable 219

public class Dictio_DataTable : ScriptableTableBase {

	[SerializeField]
	private Data[] data_;

	public Dictio_DataTable() {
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
		public StringType desc;
		public StringType shortDesc;
		public UIntArray relIds;
		/// <summary>
		/// ushort elements, so each amount is limited to 0 through 65535.
		/// </summary>
		public UShortArray relPows;
	}

	private void OnEnable() {
		if (data_ == null || data_.Length == 0) {
			return;
		}

		keySlot_ = new Dictionary<uint, int>();
		for (int i = 0; i < data_.Length; i++) {
			uint key = PMath.CRC32.compute (strBuffer_.Substring (data_ [i].id.offset, data_ [i].id.len), UInt32.MaxValue);
			// A repeated id makes Add throw, leaving the remaining rows unindexed.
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
			// Null means no row; a row with empty id text gives an empty string.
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
			return strBuffer_.Substring (nameType.offset, nameType.len);
		}
		return null;
	}
	/// <summary>
	/// 説明 2
	/// </summary>
	public String getDesc(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			StringType descType = data_ [tmpFindIndex].desc;
			return strBuffer_.Substring (descType.offset, descType.len);
		}
		return null;
	}
	/// <summary>
	/// 短い説明 3
	/// </summary>
	public String getShortDesc(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			StringType shortDescType = data_ [tmpFindIndex].shortDesc;
			return strBuffer_.Substring (shortDescType.offset, shortDescType.len);
		}
		return null;
	}
	/// <summary>
	/// 関連ステータス増加のId
	/// 	　値指定で「;」で区切る 4
	/// </summary>
	public ParameterTable.IArray<uint> getRelIds(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			// The stored uint array is returned through ParameterTable.IArray<uint>; null for an
			// unknown key.
			return data_ [tmpFindIndex].relIds;
		}
		return null;
	}
	/// <summary>
	/// 関連ステータス増加量	　値指定で「;」で区切る 5
	/// </summary>
	public ParameterTable.IArray<ushort> getRelPows(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			// Returned like getRelIds; nothing here checks that both lists have the same length.
			return data_ [tmpFindIndex].relPows;
		}
		return null;
	}
}
