/*
 * Maps a string id to a list of string catalog ids, with all text stored as offset/len slices of
 * strBuffer_. OnEnable fills keySlot_ with the CRC32 hash (seed uint.MaxValue) of each id. getId
 * and getCatalogIds read the matching row and return null when the key is absent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PMath;
using ParameterTable;
using UnityEngine;

public class Weapon_SkillsTable : ScriptableTableBase
{
    [SerializeField]
    Data[]
    	data_;

    [Serializable]
    struct Data
    {
    	public StringType id;
    	public StringArray catalogIds;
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
            // Callers must hash the same id text to find a row. A repeated hash makes Add throw.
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

    public IArray<string> getCatalogIds(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            // Builds a new array on every call, one Substring per stored pair in stored order, and
            // wraps it in CSharpArray. An empty list gives an empty array.
            return new CSharpArray<string>(data_[i].catalogIds.Select((var_i) => {
                return strBuffer_.Substring(var_i.offset, var_i.len);
            }).ToArray());
        }
        return null;
    }

}
