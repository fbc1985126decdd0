/*
 * Maps a string id, stored as offset and len into strBuffer_, to a byte phase. OnEnable must run
 * first: it keys keySlot_ by the CRC32 hash (seed uint.MaxValue) of each id's text. getId and
 * getPhase look the row up by that hash and return null or 0 when it is absent.
 */
using System;
using System.Collections.Generic;
using PMath;
using UnityEngine;

public class Weapon_Evo_PhaseTable : ScriptableTableBase
{
    [SerializeField]
    Data[]
    	data_;

    [Serializable]
    struct Data
    {
    	public StringType id;
    	public byte phase;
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
            // A repeated id, or two ids with the same hash, makes Dictionary.Add throw and leaves
            // the later rows unmapped.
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

    public byte getPhase(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            return data_[i].phase;
        }
        // A missing key gives 0, which cannot be told apart from a stored phase of 0.
        return 0;
    }

}
