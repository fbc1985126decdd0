using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ScriptableTable
/// </summary>
public class BulleteffectsetTable : ScriptableTableBase
{

	/// <summary>
	/// One effect/sound set row keyed by a string id. String columns are offset and length pairs
	/// into strBuffer_.
	/// </summary>
	[System.Serializable]
	struct Data
	{
		public ScriptableTableBase.StringType id;
		public ScriptableTableBase.StringType effectId;
		public ScriptableTableBase.StringType muzzleEffectId;
		public ScriptableTableBase.StringType endLifeTimeEffectId;
		public ScriptableTableBase.UIntArray muzzleSeIds;
		public ScriptableTableBase.StringType hitEffectId;
		public ScriptableTableBase.UIntArray hitSeIds;
		public uint eventBulletSeId;
		public ScriptableTableBase.StringType badStatusWreak;
	}

	[SerializeField]
	Data[] data_;

	/// <summary>
	/// Keys is built in data_ order from the id substrings.
	/// </summary>
	public override string[] Keys {
		get {
			string[] keys = new string[Count];
			for (int i = 0; i < data_.Length; ++i) {
				keys[i] = strBuffer_.Substring(data_[i].id.offset, data_[i].id.len);
			}
			return keys;
		}
	}

	public override int Count{
		get {
			return data_.Length;
		}
	}

	/// <summary>
	/// Builds the hash-to-row index. It returns early on an empty table and does not set
	/// NotEditable in that case.
	/// </summary>
	void OnEnable()
	{
		if (data_ == null || data_.Length == 0) {
			return;
		}

		keySlot_ = new Dictionary<uint, int>();
		for (int i = 0; i < data_.Length; ++i)
		{
			// The hash input is the raw id substring. Callers must compute CRC32 over identical
			// text.
			uint key = PMath.CRC32.compute (strBuffer_.Substring(data_[i].id.offset, data_[i].id.len));
			// Add throws on a repeated id or a CRC32 collision between two ids.
			keySlot_.Add(key, i);
		}
		hideFlags = HideFlags.NotEditable;
	}

	/// <summary>
	/// Getter function for Id column.
	/// </summary>
	public string getId( uint key )
	{
		int slot = -1;
		// A miss returns null for string and array columns.
		if( keySlot_.TryGetValue( key, out slot ) ) {
			StringType index = data_[slot].id;
			return strBuffer_.Substring(index.offset,index.len);
		}
		return null;
	}

	/// <summary>
	/// Getter function for Effect Id column.
	/// </summary>
	public string getEffectId( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			StringType index = data_[slot].effectId;
			return strBuffer_.Substring(index.offset,index.len);
		}
		return null;
	}

	/// <summary>
	/// Getter function for Muzzle Effect Id column.
	/// </summary>
	public string getMuzzleEffectId( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			StringType index = data_[slot].muzzleEffectId;
			return strBuffer_.Substring(index.offset,index.len);
		}
		return null;
	}

	/// <summary>
	/// Getter function for End LifeTime Effect Id column.
	/// </summary>
	public string getEndLifeTimeEffectId( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			StringType index = data_[slot].endLifeTimeEffectId;
			return strBuffer_.Substring(index.offset,index.len);
		}
		return null;
	}

	/// <summary>
	/// Getter function for Muzzle SE Id column.
	/// </summary>
	public ParameterTable.IArray<uint> getMuzzleSeIds( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			// This returns null when the key is absent, not an empty list.
			return data_[slot].muzzleSeIds;
		}
		return null;
	}

	/// <summary>
	/// Getter function for Hit Effect Id column.
	/// </summary>
	public string getHitEffectId( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			StringType index = data_[slot].hitEffectId;
			return strBuffer_.Substring(index.offset,index.len);
		}
		return null;
	}

	/// <summary>
	/// Getter function for Hit SE Id column.
	/// </summary>
	public ParameterTable.IArray<uint> getHitSeIds( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[slot].hitSeIds;
		}
		return null;
	}

	/// <summary>
	/// Getter function for EventBullet SE ID column.
	/// </summary>
	public uint getEventBulletSeId( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			// A miss returns 0, which cannot be told apart from a stored sound id of 0.
			return data_[slot].eventBulletSeId;
		}
		return (uint)default;
	}

	/// <summary>
	/// Getter function for badStatusWreak column.
	/// </summary>
	public string getBadStatusWreak( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			StringType index = data_[slot].badStatusWreak;
			return strBuffer_.Substring(index.offset,index.len);
		}
		return null;
	}
}
