/*
 * Countdown rows holding an id, a prefab name and a message, all as offset and length pairs into
 * strBuffer_. OnEnable maps the CRC32 of each id text to its row, and each getter turns a caller's
 * key into the sliced text, or null when no row matches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
#pragma warning disable 219

public class Count_DownTable : ScriptableTableBase {

	[SerializeField]
	private Data[] data_;

	public Count_DownTable() {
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
		public StringType prefabName;
		public StringType rwdWinMessage;
	}

	private void OnEnable() {
		if (data_ == null || data_.Length == 0) {
			return;
		}

		keySlot_ = new Dictionary<uint, int>();
		for (int i = 0; i < data_.Length; i++) {
			uint key = PMath.CRC32.compute (strBuffer_.Substring (data_ [i].id.offset, data_ [i].id.len), UInt32.MaxValue);
			// A duplicate id makes Add throw, so each id text must be unique for the table to
			// index fully.
			keySlot_.Add (key, i);
		}

		hideFlags = HideFlags.NotEditable;
	}

	/// <summary>
	/// カウント数	0～3の数字 もしくは Startを指定 	Mission.csv入力値 0
	/// </summary>
	public String getId(uint key) {
		int tmpFindIndex;

		// Callers reach the Start row, or a numbered one, by hashing that exact text with
		// PMath.CRC32.compute and UInt32.MaxValue.
		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			StringType idType = data_ [tmpFindIndex].id;
			return strBuffer_.Substring (idType.offset, idType.len);
		}
		return null;
	}
	/// <summary>
	/// カウントダウンで使用するプレハブの名前	1
	/// </summary>
	public String getPrefabName(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			StringType prefabNameType = data_ [tmpFindIndex].prefabName;
			return strBuffer_.Substring (prefabNameType.offset, prefabNameType.len);
		}
		return null;
	}
	/// <summary>
	/// 勝利メッセージ(
	/// 	Idが「Start」の場合はミッション開始メッセージ) 2
	/// </summary>
	public String getRwdWinMessage(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			StringType rwdWinMessageType = data_ [tmpFindIndex].rwdWinMessage;
			// Null means an unknown key; a found row with no message text gives an empty string.
			return strBuffer_.Substring (rwdWinMessageType.offset, rwdWinMessageType.len);
		}
		return null;
	}
}
