/*
 * Tip rows with an id, a list of texture names and a from and to date, stored as offset and length
 * pairs into strBuffer_. OnEnable maps the CRC32 of each id to its row, and getters resolve the
 * caller's key through that map. Date columns are stored as text and parsed by
 * TableExType.stringToDateTime on every read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
#pragma warning disable 219

public class Date_TipsTable : ScriptableTableBase {

	[SerializeField]
	private Data[] data_;

	public Date_TipsTable() {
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
		public StringArray texName;
		public StringType fromDate;
		public StringType toDate;
	}

	private void OnEnable() {
		if (data_ == null || data_.Length == 0) {
			return;
		}

		keySlot_ = new Dictionary<uint, int>();
		for (int i = 0; i < data_.Length; i++) {
			uint key = PMath.CRC32.compute (strBuffer_.Substring (data_ [i].id.offset, data_ [i].id.len), UInt32.MaxValue);
			// Add throws on a duplicate id, so indexing stops at the first repeat.
			keySlot_.Add (key, i);
		}

		hideFlags = HideFlags.NotEditable;
	}

	/// <summary>
	/// Id	0～の連番	0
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
	/// テクスチャ名	1
	/// </summary>
	public ParameterTable.IArray<string> getTexName(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			// A new string array is built on every call from the stored pairs.
			return new ParameterTable.CSharpArray<string> (((IEnumerable<StringType>)data_ [tmpFindIndex].texName).Select (i => strBuffer_.Substring (i.offset, i.len)).ToArray ());
		}
		return null;
	}
	/// <summary>
	/// 日付始め	Toとセットで使用 もしくは 空欄はずっと適用	2
	/// </summary>
	public DateTimeOffset getFromDate(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			StringType fromDateType = data_ [tmpFindIndex].fromDate;
			// Parsed anew on each call; what empty text turns into is decided by
			// TableExType.stringToDateTime.
			return TableExType.stringToDateTime(strBuffer_.Substring (fromDateType.offset, fromDateType.len));
		}
		// An unknown key gives default(DateTimeOffset), which equals DateTimeOffset.MinValue with
		// a zero offset.
		return new DateTimeOffset();
	}
	/// <summary>
	/// 日付終わり	3
	/// </summary>
	public DateTimeOffset getToDate(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			StringType toDateType = data_ [tmpFindIndex].toDate;
			return TableExType.stringToDateTime(strBuffer_.Substring (toDateType.offset, toDateType.len));
		}
		return new DateTimeOffset();
	}
}
