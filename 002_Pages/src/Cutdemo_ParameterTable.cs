/*
 * Cut-demo rows with an id, two text arguments and one list of texts, all stored as offset and
 * length pairs into strBuffer_. OnEnable maps the CRC32 of each id to its row, and every getter
 * resolves the caller's key through that map, returning null when nothing matches.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
#pragma warning disable 219

public class Cutdemo_ParameterTable : ScriptableTableBase {

	[SerializeField]
	private Data[] data_;

	public Cutdemo_ParameterTable() {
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
		public StringType arg0;
		/// <summary>
		/// Several StringType pairs per row; getArg1 turns them into a string array.
		/// </summary>
		public StringArray arg1;
		public StringType arg2;
	}

	private void OnEnable() {
		if (data_ == null || data_.Length == 0) {
			return;
		}

		keySlot_ = new Dictionary<uint, int>();
		for (int i = 0; i < data_.Length; i++) {
			uint key = PMath.CRC32.compute (strBuffer_.Substring (data_ [i].id.offset, data_ [i].id.len), UInt32.MaxValue);
			// Add throws if two rows share an id or its CRC32, leaving later rows unindexed.
			keySlot_.Add (key, i);
		}

		hideFlags = HideFlags.NotEditable;
	}

	/// <summary>
	/// カットデモ名称テキスト　	Floor0_Start	 
	/// 	。ここを変えたら 0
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
	/// arg0	cutdemo/wmdc00b_cd0000_2	 
	/// 	。 1
	/// </summary>
	public String getArg0(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			StringType arg0Type = data_ [tmpFindIndex].arg0;
			return strBuffer_.Substring (arg0Type.offset, arg0Type.len);
		}
		return null;
	}
	/// <summary>
	/// arg1 複数の値を;で分割		 	 	。ここをRecords.CSVにセットしてください 2
	/// 	。 wmdc_cd0
	/// </summary>
	public ParameterTable.IArray<string> getArg1(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			// Builds a new string array on every call by slicing each stored pair; for example,
			// with strBuffer_ "ab;cd" and pairs (0,2) and (3,2), the result holds "ab" and "cd".
			return new ParameterTable.CSharpArray<string> (((IEnumerable<StringType>)data_ [tmpFindIndex].arg1).Select (i => strBuffer_.Substring (i.offset, i.len)).ToArray ());
		}
		return null;
	}
	/// <summary>
	/// arg2	B1F,Bar		3
	/// </summary>
	public String getArg2(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			StringType arg2Type = data_ [tmpFindIndex].arg2;
			return strBuffer_.Substring (arg2Type.offset, arg2Type.len);
		}
		return null;
	}
}
