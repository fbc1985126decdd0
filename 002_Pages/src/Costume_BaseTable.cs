/*
 * Costume rows mixing text columns, numbers and a uint array, deserialized by Unity into data_.
 * Text columns are StringType offset and length pairs into strBuffer_ and are cut out with
 * Substring on each getter call. OnEnable builds keySlot_ from the CRC32 of each row's id text to
 * its row index, and it must run before the getters, which all look the caller's key up there. An
 * unknown key gives null for text and arrays, 0 for the int, 0u for the uint columns and 0f for
 * the floats.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
#pragma warning disable 219

public class Costume_BaseTable : ScriptableTableBase {

	[SerializeField]
	private Data[] data_;

	public Costume_BaseTable() {
	}

	/// <summary>
	/// Lists every id text in row order, built fresh on each read, so index i matches data_[i].
	/// </summary>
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

		/// <summary>
		/// The CRC32 of this id text, hashed with UInt32.MaxValue as in OnEnable, is the key every
		/// getter expects.
		/// </summary>
		public StringType id;
		public StringType name;
		public StringType desc;
		public StringType shortDesc;
		public StringType reading;
		public int costumeNumber;
		public uint actressId;
		public float pantyPitchF;
		public float pantyPitchB;
		/// <summary>
		/// Several uint values per row, returned by getDefaultAccessories through
		/// ParameterTable.IArray&lt;uint&gt;.
		/// </summary>
		public UIntArray defaultAccessories;
		public StringType hairId;
		public StringType faceId;
		public StringType resourceIcon;
		public uint company;
	}

	private void OnEnable() {
		if (data_ == null || data_.Length == 0) {
			return;
		}

		keySlot_ = new Dictionary<uint, int>();
		for (int i = 0; i < data_.Length; i++) {
			uint key = PMath.CRC32.compute (strBuffer_.Substring (data_ [i].id.offset, data_ [i].id.len), UInt32.MaxValue);
			// Dictionary.Add throws on a repeated key, so duplicate ids abort indexing and leave
			// hideFlags unset.
			keySlot_.Add (key, i);
		}

		// Runs only once all rows are indexed, marking the asset NotEditable in the Unity editor.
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
			return strBuffer_.Substring (nameType.offset, nameType.len);
		}
		return null;
	}
	/// <summary>
	/// 説明テキスト 2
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
	/// 読み方 4
	/// </summary>
	public String getReading(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			StringType readingType = data_ [tmpFindIndex].reading;
			return strBuffer_.Substring (readingType.offset, readingType.len);
		}
		return null;
	}
	/// <summary>
	/// コスチュームナンバー 5
	/// </summary>
	public int getCostumeNumber(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			// A missing key returns 0, the same as a stored costume number of 0.
			int tmpRV = (int)data_ [tmpFindIndex].costumeNumber;
			return tmpRV;
		}
		return 0;
	}
	/// <summary>
	/// 女優ID 6
	/// </summary>
	public uint getActressId(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			// A uint column returned without a cast; 0u when the key is unknown.
			uint tmpRV = data_ [tmpFindIndex].actressId;
			return tmpRV;
		}
		return 0u;
	}
	/// <summary>
	/// パンティーずらし角度（前） 7
	/// </summary>
	public float getPantyPitchF(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			// The fallback 0f cannot be told apart from a stored angle of 0, so check getId for
			// null first if that matters.
			float tmpRV = (float)data_ [tmpFindIndex].pantyPitchF;
			return tmpRV;
		}
		return 0f;
	}
	/// <summary>
	/// パンティーずらし角度（後） 8
	/// </summary>
	public float getPantyPitchB(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			float tmpRV = (float)data_ [tmpFindIndex].pantyPitchB;
			return tmpRV;
		}
		return 0f;
	}
	/// <summary>
	/// デフォルトアクセサリー 9
	/// </summary>
	public ParameterTable.IArray<uint> getDefaultAccessories(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			// Null only for an unknown key; a found row returns its stored array.
			return data_ [tmpFindIndex].defaultAccessories;
		}
		return null;
	}
	/// <summary>
	/// ヘアーＩＤ 10
	/// </summary>
	public String getHairId(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			StringType hairIdType = data_ [tmpFindIndex].hairId;
			return strBuffer_.Substring (hairIdType.offset, hairIdType.len);
		}
		return null;
	}
	/// <summary>
	/// フェイスＩＤ 11
	/// </summary>
	public String getFaceId(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			StringType faceIdType = data_ [tmpFindIndex].faceId;
			return strBuffer_.Substring (faceIdType.offset, faceIdType.len);
		}
		return null;
	}
	/// <summary>
	/// リソースアイコン用ＩＤ 12
	/// </summary>
	public String getResourceIcon(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			StringType resourceIconType = data_ [tmpFindIndex].resourceIcon;
			// An empty resourceIcon yields an empty string, distinct from the null of a missing
			// row.
			return strBuffer_.Substring (resourceIconType.offset, resourceIconType.len);
		}
		return null;
	}
	/// <summary>
	/// 会社 13
	/// </summary>
	public uint getCompany(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			uint tmpRV = data_ [tmpFindIndex].company;
			return tmpRV;
		}
		return 0u;
	}
}
