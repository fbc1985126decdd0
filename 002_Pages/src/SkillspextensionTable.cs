/*
 * A keyed table of extension rows, each a Data value with scalars, float and byte lists, and
 * string lists. OnEnable maps CRC32 of each id slice to its row index in keySlot_. The getters do
 * no hashing themselves: they look up the caller's hash and read one field. Text comes from
 * offset/length slices of strBuffer_, and the string-list getters build a new string array on
 * every call. Unknown hashes give null or 0.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

public class SkillspextensionTable : ScriptableTableBase
{
	#region parameter classes
	[System.Serializable]
	private struct Data
	{
		public StringType id;
		public FloatArray shineColor;
		public StringArray extraSpIds;
		public byte deriveType;
		public float deriveTimeOut;
		public byte defaultDeriveId;
		public StringArray activateTriggerIds;
		public ByteArray deriveIdx;
		public byte useHitCheck;
		public StringType hitCheckNode;
		public float hitCheckRadius;
		public FloatArray finishSpTiming;
		public FloatArray releaseSpModeWait;
		public FloatArray transAmParam;
		public StringArray effectIds;
		public StringArray effectNodes;
	}

	#endregion

	#region fields and methods

	[SerializeField] private Data[] data_;


	public SkillspextensionTable() {
	}

	/// <summary>
	/// Rebuilds the id strings from their slices in data_ order, with a new array on each read.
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
	/// Does nothing when there are no rows. Otherwise it hashes and adds each id, and Add throws on
	/// a repeated hash, so duplicate ids stop indexing partway.
	/// </summary>
	void OnEnable() {
		if (data_ == null || data_.Length == 0) {
			return;
		}
		keySlot_ = new Dictionary<uint, int> ();
		for (int idx = 0; idx < data_.Length; ++idx) {
			uint key = PMath.CRC32.compute (strBuffer_.Substring(data_[idx].id.offset, data_[idx].id.len));
			// The stored value is the row's position in data_, and the getters index data_ with it
			// directly.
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

	public ParameterTable.IArray<float> getShineColor(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			return data_[slot].shineColor;
		}
		return null;
	}

	/// <summary>
	/// Maps each slice in extraSpIds to a new substring and wraps the result in a CSharpArray. A
	/// row with no entries yields an empty array, and an unknown hash yields null.
	/// </summary>
	public ParameterTable.IArray<string> getExtraSpIds(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			return new ParameterTable.CSharpArray<string>(data_[slot].extraSpIds.Select((i) => {
				return strBuffer_.Substring(i.offset, i.len);
			}).ToArray());
		}
		return null;
	}

	/// <summary>
	/// Returns 0 both for an absent hash and for a stored 0.
	/// </summary>
	public byte getDeriveType(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			return data_[slot].deriveType;
		}
		return 0;
	}

	public float getDeriveTimeOut(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			return data_[slot].deriveTimeOut;
		}
		return 0;
	}

	public byte getDefaultDeriveId(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			return data_[slot].defaultDeriveId;
		}
		return 0;
	}

	/// <summary>
	/// Builds strings from activateTriggerIds in the same per-call way as getExtraSpIds.
	/// </summary>
	public ParameterTable.IArray<string> getActivateTriggerIds(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			return new ParameterTable.CSharpArray<string>(data_[slot].activateTriggerIds.Select((i) => {
				return strBuffer_.Substring(i.offset, i.len);
			}).ToArray());
		}
		return null;
	}

	/// <summary>
	/// Returns the byte list for the row, or null when the hash is absent.
	/// </summary>
	public ParameterTable.IArray<byte> getDeriveIdx(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			return data_[slot].deriveIdx;
		}
		return null;
	}

	public byte getUseHitCheck(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			return data_[slot].useHitCheck;
		}
		return 0;
	}

	/// <summary>
	/// A zero-length slice gives an empty string, which differs from the null returned for a
	/// missing key.
	/// </summary>
	public string getHitCheckNode(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			var value = data_[slot].hitCheckNode;
			return strBuffer_.Substring(value.offset, value.len);
		}
		return null;
	}

	public float getHitCheckRadius(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			return data_[slot].hitCheckRadius;
		}
		return 0;
	}

	public ParameterTable.IArray<float> getFinishSpTiming(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			return data_[slot].finishSpTiming;
		}
		return null;
	}

	public ParameterTable.IArray<float> getReleaseSpModeWait(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			return data_[slot].releaseSpModeWait;
		}
		return null;
	}

	public ParameterTable.IArray<float> getTransAmParam(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			return data_[slot].transAmParam;
		}
		return null;
	}

	/// <summary>
	/// Builds strings from effectIds in the same per-call way as getExtraSpIds.
	/// </summary>
	public ParameterTable.IArray<string> getEffectIds(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			return new ParameterTable.CSharpArray<string>(data_[slot].effectIds.Select((i) => {
				return strBuffer_.Substring(i.offset, i.len);
			}).ToArray());
		}
		return null;
	}

	/// <summary>
	/// Builds strings from effectNodes in the same per-call way as getExtraSpIds.
	/// </summary>
	public ParameterTable.IArray<string> getEffectNodes(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			return new ParameterTable.CSharpArray<string>(data_[slot].effectNodes.Select((i) => {
				return strBuffer_.Substring(i.offset, i.len);
			}).ToArray());
		}
		return null;
	}


	#endregion
}
