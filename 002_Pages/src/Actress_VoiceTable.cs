/*
 * Voice rows, each naming asset bundle and acb file pairs for general, battle, strengthen and home
 * use, plus a voice number and an identifier. OnEnable indexes the rows in keySlot_ by the CRC32
 * of their id. Every getter takes that hash, finds the row and slices the requested text out of
 * strBuffer_. It returns null when no row matches, or 0 for getVoiceNumber. Every field other than
 * voiceNumber is text.
 */
using UnityEngine;

public class Actress_VoiceTable : ScriptableTableBase
{
	[System.Serializable]
	private struct Data
	{
		/// <summary>
		/// Each text field is an offset and len pair, resolved with Substring when it is read.
		/// </summary>
		public ScriptableTableBase.StringType id;
		public ScriptableTableBase.StringType assetBundle;
		public ScriptableTableBase.StringType acbFile;
		public ScriptableTableBase.StringType battleAssetBundle;
		public ScriptableTableBase.StringType battleAcbFile;
		public ScriptableTableBase.StringType strengthenAssetBundle;
		public ScriptableTableBase.StringType strengthenAcbFile;
		public ScriptableTableBase.StringType homeAssetBundle;
		public ScriptableTableBase.StringType homeAcbFile;
		public int voiceNumber;
		public ScriptableTableBase.StringType voiceIdentifier;
	}

	/// <summary>
	/// Rows in serialized order. keySlot_ values are positions in this array.
	/// </summary>
	[SerializeField]
	private Data[] data_;

	public override string[] Keys
	{
		get
		{
			// Entry i holds the id text of row i.
			string[] array = new string[this.Count];
			for (int i = 0; i < this.data_.Length; i++)
			{
				array[i] = this.strBuffer_.Substring(this.data_[i].id.offset, this.data_[i].id.len);
			}
			return array;
		}
	}

	public override int Count
	{
		get
		{
			return this.data_.Length;
		}
	}

	private void OnEnable()
	{
		// No rows means no map is built and the asset is not made read-only.
		if (this.data_ == null || this.data_.Length == 0)
		{
			return;
		}
		this.keySlot_ = new System.Collections.Generic.Dictionary<uint, int>();
		for (int i = 0; i < this.data_.Length; i++)
		{
			// CRC32 with seed uint.MaxValue. Callers must hash an id the same way for a getter to
			// find it.
			uint key = PMath.CRC32.compute(this.strBuffer_.Substring(this.data_[i].id.offset, this.data_[i].id.len), uint.MaxValue);
			// Add throws on a duplicate hash, so colliding or repeated ids end the build.
			this.keySlot_.Add(key, i);
		}
		// Marks the asset read-only in the Inspector once indexing is done.
		base.hideFlags = HideFlags.NotEditable;
	}

	public string getId(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			ScriptableTableBase.StringType id = this.data_[index].id;
			return this.strBuffer_.Substring(id.offset, id.len);
		}
		return null;
	}

	/// <summary>
	/// Each bundle and acb getter reads its own field on its own. A stored slice of length 0 gives
	/// an empty string, while an unknown key gives null.
	/// </summary>
	public string getAssetBundle(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			ScriptableTableBase.StringType assetBundle = this.data_[index].assetBundle;
			return this.strBuffer_.Substring(assetBundle.offset, assetBundle.len);
		}
		return null;
	}

	public string getAcbFile(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			ScriptableTableBase.StringType acbFile = this.data_[index].acbFile;
			return this.strBuffer_.Substring(acbFile.offset, acbFile.len);
		}
		return null;
	}

	public string getBattleAssetBundle(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			ScriptableTableBase.StringType battleAssetBundle = this.data_[index].battleAssetBundle;
			return this.strBuffer_.Substring(battleAssetBundle.offset, battleAssetBundle.len);
		}
		return null;
	}

	public string getBattleAcbFile(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			ScriptableTableBase.StringType battleAcbFile = this.data_[index].battleAcbFile;
			return this.strBuffer_.Substring(battleAcbFile.offset, battleAcbFile.len);
		}
		return null;
	}

	public string getStrengthenAssetBundle(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			ScriptableTableBase.StringType strengthenAssetBundle = this.data_[index].strengthenAssetBundle;
			return this.strBuffer_.Substring(strengthenAssetBundle.offset, strengthenAssetBundle.len);
		}
		return null;
	}

	public string getStrengthenAcbFile(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			ScriptableTableBase.StringType strengthenAcbFile = this.data_[index].strengthenAcbFile;
			return this.strBuffer_.Substring(strengthenAcbFile.offset, strengthenAcbFile.len);
		}
		return null;
	}

	public string getHomeAssetBundle(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			ScriptableTableBase.StringType homeAssetBundle = this.data_[index].homeAssetBundle;
			return this.strBuffer_.Substring(homeAssetBundle.offset, homeAssetBundle.len);
		}
		return null;
	}

	public string getHomeAcbFile(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			ScriptableTableBase.StringType homeAcbFile = this.data_[index].homeAcbFile;
			return this.strBuffer_.Substring(homeAcbFile.offset, homeAcbFile.len);
		}
		return null;
	}

	/// <summary>
	/// 0 on a miss, indistinguishable from a stored 0.
	/// </summary>
	public int getVoiceNumber(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			return this.data_[index].voiceNumber;
		}
		return 0;
	}

	public string getVoiceIdentifier(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			ScriptableTableBase.StringType voiceIdentifier = this.data_[index].voiceIdentifier;
			return this.strBuffer_.Substring(voiceIdentifier.offset, voiceIdentifier.len);
		}
		return null;
	}
}
