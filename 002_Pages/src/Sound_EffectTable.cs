/*
 * A keyed table of sound-effect rows: a float id, a text key, file and bundle names, and playback
 * numbers such as volume, a cent range and step, and a delay. OnEnable indexes rows under CRC32 of
 * id.ToString(). The lookup hash therefore comes from the id's formatted text, not from the key
 * field. Getters map that hash to a row and read one field, with null, 0 or false for an unknown
 * hash.
 */
using UnityEngine;
using System.Collections.Generic;

public class Sound_EffectTable : ScriptableTableBase
{
	#region parameter classes
	[System.Serializable]
	private struct Data
	{
		/// <summary>
		/// float.ToString() follows the current culture, so both Keys and the hash built in
		/// OnEnable depend on it. For example, 2.5 may format as "2.5" or as "2,5".
		/// </summary>
		public float id;
		public StringType key;
		public StringType fileName;
		public StringType bundleName;
		public float volume;
		public bool loop;
		public float lowCent;
		public float highCent;
		public float stepCent;
		public float delaySec;
		public bool isLowLatency;
	}

	#endregion

	#region fields and methods

	[SerializeField] private Data[] data_;


	public Sound_EffectTable() {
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
			// Example: id 7 formats as "7" and is stored under CRC32("7"). A caller needs that
			// same text to build the lookup hash.
			uint key = PMath.CRC32.compute (data_[idx].id.ToString());
			keySlot_.Add (key, idx);
		}
		this.hideFlags = HideFlags.NotEditable;
	}

	/// <summary>
	/// Returns 0 for a missing key, the same as a stored id of 0.
	/// </summary>
	public float getId(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			return data_[slot].id;
		}
		return 0;
	}

	/// <summary>
	/// Returns the text key field, which is separate from the uint hash that the method takes.
	/// </summary>
	public string getKey(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			var value = data_[slot].key;
			return strBuffer_.Substring(value.offset, value.len);
		}
		return null;
	}

	public string getFileName(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			var value = data_[slot].fileName;
			return strBuffer_.Substring(value.offset, value.len);
		}
		return null;
	}

	public string getBundleName(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			var value = data_[slot].bundleName;
			return strBuffer_.Substring(value.offset, value.len);
		}
		return null;
	}

	public float getVolume(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			return data_[slot].volume;
		}
		return 0;
	}

	/// <summary>
	/// Returns false for a missing key, the same as a stored false.
	/// </summary>
	public bool getLoop(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			return data_[slot].loop;
		}
		return false;
	}

	public float getLowCent(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			return data_[slot].lowCent;
		}
		return 0;
	}

	public float getHighCent(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			return data_[slot].highCent;
		}
		return 0;
	}

	public float getStepCent(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			return data_[slot].stepCent;
		}
		return 0;
	}

	public float getDelaySec(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			return data_[slot].delaySec;
		}
		return 0;
	}

	/// <summary>
	/// Returns false for an unknown hash, so a missing row reads the same as a row with
	/// isLowLatency off.
	/// </summary>
	public bool getIsLowLatency(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			return data_[slot].isLowLatency;
		}
		return false;
	}


	#endregion
}
