/*
 * Daily mission rows with text, text lists, small integers and a uint list, deserialized by Unity
 * into data_. Text is stored as StringType offset and length pairs into strBuffer_; single texts
 * are sliced per call, and text lists are rebuilt into new string arrays each time they are read.
 * OnEnable indexes rows in keySlot_ by the CRC32 of their id text, and every getter needs that
 * map, returning null or 0 when the caller's key matches no row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
#pragma warning disable 219

public class Daily_MissionTable : ScriptableTableBase {

	[SerializeField]
	private Data[] data_;

	public Daily_MissionTable() {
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
		public StringArray value1;
		/// <summary>
		/// An sbyte, so stored values range from -128 to 127.
		/// </summary>
		public sbyte value2;
		public StringArray rewardCatalogIds;
		public UIntArray rewardAmounts;
		public int category;
		public int group;
		/// <summary>
		/// A ushort, limited to 0 through 65535.
		/// </summary>
		public ushort sortPriority;
	}

	private void OnEnable() {
		if (data_ == null || data_.Length == 0) {
			return;
		}

		keySlot_ = new Dictionary<uint, int>();
		for (int i = 0; i < data_.Length; i++) {
			uint key = PMath.CRC32.compute (strBuffer_.Substring (data_ [i].id.offset, data_ [i].id.len), UInt32.MaxValue);
			// A repeated id makes Add throw, so each row's id text must be unique.
			keySlot_.Add (key, i);
		}

		hideFlags = HideFlags.NotEditable;
	}

	/// <summary>
	/// ID 0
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
			return strBuffer_.Substring (nameType.offset, nameType.len);
		}
		return null;
	}
	/// <summary>
	/// Value1 2
	/// </summary>
	public ParameterTable.IArray<string> getValue1(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			// Allocates a fresh string array per call, one entry per stored pair; an empty list
			// gives an empty array, while an unknown key gives null.
			return new ParameterTable.CSharpArray<string> (((IEnumerable<StringType>)data_ [tmpFindIndex].value1).Select (i => strBuffer_.Substring (i.offset, i.len)).ToArray ());
		}
		return null;
	}
	/// <summary>
	/// Value2 3
	/// </summary>
	public sbyte getValue2(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			sbyte tmpRV = (sbyte)data_ [tmpFindIndex].value2;
			return tmpRV;
		}
		return 0;
	}
	/// <summary>
	/// Catalog id texts are rebuilt into a new string array on each call, the same way getValue1
	/// does.
	/// </summary>
	public ParameterTable.IArray<string> getRewardCatalogIds(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			return new ParameterTable.CSharpArray<string> (((IEnumerable<StringType>)data_ [tmpFindIndex].rewardCatalogIds).Select (i => strBuffer_.Substring (i.offset, i.len)).ToArray ());
		}
		return null;
	}
	/// <summary>
	/// ;で区切って数を指定する 5
	/// </summary>
	public ParameterTable.IArray<uint> getRewardAmounts(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			// Returned as the stored uint array; null only for an unknown key.
			return data_ [tmpFindIndex].rewardAmounts;
		}
		return null;
	}
	/// <summary>
	/// カテゴリ 6
	/// </summary>
	public int getCategory(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			int tmpRV = (int)data_ [tmpFindIndex].category;
			return tmpRV;
		}
		return 0;
	}
	/// <summary>
	/// グループ 7
	/// </summary>
	public int getGroup(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			int tmpRV = (int)data_ [tmpFindIndex].group;
			return tmpRV;
		}
		return 0;
	}
	/// <summary>
	/// 経過表示 8
	/// </summary>
	public ushort getSortPriority(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			// 0 on a missing key, the same as a stored priority of 0.
			ushort tmpRV = (ushort)data_ [tmpFindIndex].sortPriority;
			return tmpRV;
		}
		return 0;
	}
}
