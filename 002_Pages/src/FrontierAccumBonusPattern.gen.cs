/*
 * Holds rows made of a float id and a list of catalog id strings, and answers lookups by a CRC32
 * hash of the id's text. OnEnable hashes each row's id.ToString() into keySlot_, which maps the
 * hash to the row index. Both getters resolve their key through that map and return 0f or null
 * when the hash is absent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using PMath;
using ParameterTable;
using ParameterTable.Internal;


public class Frontier_Accum_Bonus_Pattern_DetailTable : ScriptableTableBase
{
    [SerializeField] Frontier_Accum_Bonus_Pattern_DetailTable.Data[] data_;

    [Serializable] struct Data
    {
        public float id; public StringArray catalogIds;
    }

    public override string[] Keys
    {
        get 
        { 
            var keys = new string[Count];

            for (int i=0; i<data_.Length; ++i)
            {
                keys[i] = data_[i].id.ToString();
            }

            return keys;
        }
    }

    public override int Count { get { return data_.Length; } }

    void OnEnable()
    {
        if (data_ == null || data_.Length == 0)
        {
            return;
        }

        keySlot_ = new Dictionary<uint, int>(); 
        for (int i = 0; i < data_.Length; ++i)
        { 
            // The hashed text is the float's default ToString, so a caller must hash that same
            // text; an id of 3 is hashed as "3".
            var key = CRC32.compute(data_[i].id.ToString(), uint.MaxValue); 
            keySlot_.Add(key, i)
                ;
        }

        hideFlags = HideFlags.NotEditable;
    }
    public float getId(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return data_[idx].id;
        }

        return 0f;
    }
    public IArray<string> getCatalogIds(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            // Builds a fresh string array on each call by cutting each offset/len pair out of
            // strBuffer_.
            return new CSharpArray<string>(data_[idx].catalogIds.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray());
        }

        return null;
    }
}
