/*
 * Maps a float id to an int cost. OnEnable hashes each id's ToString() text with CRC32.compute
 * (seed uint.MaxValue) into keySlot_. getId and getCost then read the matching row and return 0
 * when the key is absent.
 */
using System;
using System.Collections.Generic;
using PMath;
using UnityEngine;

public class Weapon_Cost_Rarity_3Table : ScriptableTableBase
{
    [SerializeField]
    Data[]
    	data_;

    [Serializable]
    struct Data
    {
    	public float id;
    	public int cost;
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
            // The hashed text is the culture-dependent float.ToString() form, for example "2" for
            // 2.0. Lookup keys must hash that exact text, and ids that print alike make Add throw.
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

    public int getCost(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            return data_[i].cost;
        }
        return 0;
    }

}
