/*
 * Serves read-only lookups over a serialized array of quest-type rows, each holding a float id and
 * a message string. The message string is kept as an offset and length into the shared strBuffer_.
 * OnEnable maps each row's key hash to its row index, and every getter resolves the caller's hash
 * through that map.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ScriptableTable
/// </summary>
public class Bingo_Mission_QuesttypeTable : ScriptableTableBase
{

	[System.Serializable]
	struct Data
	{
		public float id;
		public ScriptableTableBase.StringType msgId;
	}

	[SerializeField]
	Data[] data_;

	public override string[] Keys {
		get {
			string[] keys = new string[Count];
			for (int i = 0; i < data_.Length; ++i) {
				keys[i] = data_[i].id.ToString();
			}
			return keys;
		}
	}

	public override int Count{
		get {
			return data_.Length;
		}
	}

	void OnEnable()
	{
		if (data_ == null || data_.Length == 0) {
			return;
		}

		keySlot_ = new Dictionary<uint, int>();
		for (int i = 0; i < data_.Length; ++i)
		{
			// The key is the CRC32 of the float id's text, so a caller must hash that same text;
			// for example, id 3 is hashed as "3". Add throws if two rows produce the same hash.
			uint key = PMath.CRC32.compute (data_ [i].id.ToString());
			keySlot_.Add(key, i);
		}
		hideFlags = HideFlags.NotEditable;
	}

	/// <summary>
	/// Getter function for Id column.
	/// </summary>
	public float getId( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[slot].id;
		}
		return (float)default;
	}

	/// <summary>
	/// Getter function for msgId column.
	/// </summary>
	public string getMsgId( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			StringType index = data_[slot].msgId;
			return strBuffer_.Substring(index.offset,index.len);
		}
		return null;
	}
}
