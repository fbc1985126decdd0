/*
 * Maps a string id to a uint target id and a byte target rarity. OnEnable fills keySlot_ with the
 * CRC32 hash (seed uint.MaxValue) of each id's text from strBuffer_. The three getters then read
 * the matching row and return null or 0 when the key has no row.
 */
using System;
using System.Collections.Generic;
using PMath;
using UnityEngine;

public class Weapon_Gradeup_ItemTable : ScriptableTableBase
{
    [SerializeField]
    Data[]
    	data_;

    [Serializable]
    struct Data
    {
    	public StringType id;
    	public uint targetWeaponId;
    	public byte targetRarity;
    }

	public override string[] Keys
	{
		get {
		    string[]
		    	keys = new string[Count];
		    for (int i = 0; i < data_.Length; ++i) {
		        keys[i] = strBuffer_.Substring(data_[i].id.offset, data_[i].id.len);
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
            uint hash = CRC32.compute(strBuffer_.Substring(data_[i].id.offset, data_[i].id.len), uint.MaxValue);
            // Lookups only match when the caller hashes the id text the same way. A repeated hash
            // makes Add throw.
            keySlot_.Add(hash, i);
        }
        hideFlags = HideFlags.NotEditable;
    }

    public string getId(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            var t = data_[i].id;
            return strBuffer_.Substring(t.offset, t.len);
        }
        return null;
    }

    /// <summary>
    /// Returns the stored uint unchanged, or 0 on a missing key, so a stored 0 and a miss look the
    /// same.
    /// </summary>
    public uint getTargetWeaponId(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            return data_[i].targetWeaponId;
        }
        return 0;
    }

    public byte getTargetRarity(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            return data_[i].targetRarity;
        }
        return 0;
    }

}
