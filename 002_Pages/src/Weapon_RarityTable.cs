/*
 * Maps a float id to four short amounts, one per numbered rarity. OnEnable hashes each id's
 * ToString() text with CRC32.compute (seed uint.MaxValue) into keySlot_. Every getter returns that
 * row's value, or 0 when the key has no row.
 */
using System;
using System.Collections.Generic;
using PMath;
using UnityEngine;

public class Weapon_RarityTable : ScriptableTableBase
{
    [SerializeField]
    Data[]
    	data_;

    [Serializable]
    struct Data
    {
    	/// <summary>
    	/// The id is a float, so its key text comes from ToString() rather than strBuffer_. The
    	/// amounts are shorts, which range from -32768 to 32767.
    	/// </summary>
    	public float id;
    	public short rarity1Amount;
    	public short rarity2Amount;
    	public short rarity3Amount;
    	public short rarity4Amount;
    }

	public override string[] Keys
	{
		get {
		    string[]
		    	keys = new string[Count];
		    for (int i = 0; i < data_.Length; ++i) {
		        keys[i] = data_[i].id.ToString();
		    }
		    return keys;
		}
	}

	public override int Count { get { return data_.Length; } }

    void OnEnable()
    {
        if (data_ == null || data_.Length == 0) {
            return;
        }

        keySlot_ = new Dictionary<uint, int>();
        for (int i = 0; i < data_.Length; ++i)
        {
            // float.ToString() depends on the current culture, so 0.5 can print as "0.5" or "0,5".
            // Callers must hash that same text, and ids that print alike make Add throw.
            uint hash = CRC32.compute(data_[i].id.ToString(), uint.MaxValue);
            keySlot_.Add(hash, i);
        }
        hideFlags = HideFlags.NotEditable;
    }

    public float getId(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            return data_[i].id;
        }
        return 0;
    }

    /// <summary>
    /// The four amount getters differ only in the field they read. Each returns 0 on a missing key.
    /// </summary>
    public short getRarity1Amount(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            return data_[i].rarity1Amount;
        }
        return 0;
    }

    public short getRarity2Amount(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            return data_[i].rarity2Amount;
        }
        return 0;
    }

    public short getRarity3Amount(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            return data_[i].rarity3Amount;
        }
        return 0;
    }

    public short getRarity4Amount(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            return data_[i].rarity4Amount;
        }
        return 0;
    }

}
