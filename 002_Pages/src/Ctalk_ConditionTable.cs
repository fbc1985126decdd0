/*
 * Condition rows: an id, an area value, a check function name, two argument strings, and a script
 * file and label, deserialized by Unity into data_. Text columns are offset and length pairs into
 * strBuffer_ that each getter slices on demand. OnEnable indexes rows in keySlot_ by the CRC32 of
 * their id text, and every getter resolves the caller's key through it, returning null for text or
 * 0f for area when nothing matches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
#pragma warning disable 219

public class Ctalk_ConditionTable : ScriptableTableBase {

	[SerializeField]
	private Data[] data_;

	public Ctalk_ConditionTable() {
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
		/// <summary>
		/// The only numeric column; every other field is text.
		/// </summary>
		public float area;
		public StringType check_func;
		public StringType arg1;
		public StringType arg2;
		public StringType scriptFile;
		public StringType scriptLabel;
	}

	private void OnEnable() {
		if (data_ == null || data_.Length == 0) {
			return;
		}

		keySlot_ = new Dictionary<uint, int>();
		for (int i = 0; i < data_.Length; i++) {
			uint key = PMath.CRC32.compute (strBuffer_.Substring (data_ [i].id.offset, data_ [i].id.len), UInt32.MaxValue);
			// Add throws on a repeated key, so duplicate ids or CRC32 collisions stop indexing
			// before hideFlags is set.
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
	/// エリア(単位:m) 1
	/// </summary>
	public float getArea(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			// 0f for an unknown key, which matches a stored area of 0, so use getId to tell the
			// cases apart.
			float tmpRV = (float)data_ [tmpFindIndex].area;
			return tmpRV;
		}
		return 0f;
	}
	/// <summary>
	/// 条件判定関数 2
	/// </summary>
	public String getCheck_func(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			StringType check_funcType = data_ [tmpFindIndex].check_func;
			// Returned as text only; nothing here resolves or calls the named function.
			return strBuffer_.Substring (check_funcType.offset, check_funcType.len);
		}
		return null;
	}
	/// <summary>
	/// 汎用引数1 3
	/// </summary>
	public String getArg1(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			StringType arg1Type = data_ [tmpFindIndex].arg1;
			return strBuffer_.Substring (arg1Type.offset, arg1Type.len);
		}
		return null;
	}
	/// <summary>
	/// 汎用引数2 4
	/// </summary>
	public String getArg2(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			StringType arg2Type = data_ [tmpFindIndex].arg2;
			// Empty arg2 text comes back as an empty string, not null.
			return strBuffer_.Substring (arg2Type.offset, arg2Type.len);
		}
		return null;
	}
	/// <summary>
	/// 開始するスクリプトファイル名 5
	/// </summary>
	public String getScriptFile(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			StringType scriptFileType = data_ [tmpFindIndex].scriptFile;
			return strBuffer_.Substring (scriptFileType.offset, scriptFileType.len);
		}
		return null;
	}
	/// <summary>
	/// 開始するスクリプトラベル 6
	/// </summary>
	public String getScriptLabel(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			StringType scriptLabelType = data_ [tmpFindIndex].scriptLabel;
			// Sliced like the file name; null only when the key matches no row.
			return strBuffer_.Substring (scriptLabelType.offset, scriptLabelType.len);
		}
		return null;
	}
}
