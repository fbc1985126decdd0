/*
 * Stores rows keyed by a string id in strBuffer_, each holding uint ids, a uint list, a float list
 * and two more strings. OnEnable maps the CRC32 hash (seed uint.MaxValue) of each id to its row in
 * keySlot_. The getters resolve a key through that map, cut string fields from strBuffer_ on each
 * call, and return null or 0 when the key has no row.
 */
using System;
using System.Collections.Generic;
using PMath;
using ParameterTable;
using UnityEngine;

public class Weapon_RecipeTable : ScriptableTableBase
{
    [SerializeField]
    Data[]
    	data_;

    [Serializable]
    struct Data
    {
    	public StringType id;
    	public uint catalogId;
    	public uint remodelId;
    	/// <summary>
    	/// materialIds and materialAmounts are separate lists. Pairing them by index depends on the
    	/// data giving both the same length, since nothing here compares them.
    	/// </summary>
    	public UIntArray materialIds;
    	public FloatArray materialAmounts;
    	/// <summary>
    	/// startAt is returned as raw text. Nothing here parses it.
    	/// </summary>
    	public StringType startAt;
    	/// <summary>
    	/// Despite its name this is a uint, so callers get a number, not a bool.
    	/// </summary>
    	public uint isTakeOverLevel;
    	public uint remodelType;
    	public StringType evoDesc;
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
            // A repeated id hash makes Dictionary.Add throw, leaving later rows unmapped.
            uint hash = CRC32.compute(strBuffer_.Substring(data_[i].id.offset, data_[i].id.len), uint.MaxValue);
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

    public uint getCatalogId(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            return data_[i].catalogId;
        }
        return 0;
    }

    public uint getRemodelId(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            return data_[i].remodelId;
        }
        return 0;
    }

    /// <summary>
    /// Returns the stored list as IArray&lt;uint&gt;, or null on a missing key, so check for null
    /// before indexing.
    /// </summary>
    public IArray<uint> getMaterialIds(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            return data_[i].materialIds;
        }
        return null;
    }

    public IArray<float> getMaterialAmounts(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            return data_[i].materialAmounts;
        }
        return null;
    }

    /// <summary>
    /// Cuts startAt out of strBuffer_ with offset and len, making a new string on each call.
    /// Returns null on a missing key.
    /// </summary>
    public string getStartAt(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            var t = data_[i].startAt;
            return strBuffer_.Substring(t.offset, t.len);
        }
        return null;
    }

    public uint getIsTakeOverLevel(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            return data_[i].isTakeOverLevel;
        }
        return 0;
    }

    public uint getRemodelType(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            return data_[i].remodelType;
        }
        return 0;
    }

    /// <summary>
    /// Same slicing as getStartAt, reading evoDesc. Returns null when the key has no row.
    /// </summary>
    public string getEvoDesc(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            var t = data_[i].evoDesc;
            return strBuffer_.Substring(t.offset, t.len);
        }
        return null;
    }

}
