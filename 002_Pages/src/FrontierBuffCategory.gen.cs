/*
 * Keeps buff category rows, each with an id, up and down names and descriptions, and an integer
 * sign, and returns any column for a CRC32 hash of the id string. OnEnable maps each hash to its
 * row index in keySlot_. The getters look the key up there, then either cut the text out of
 * strBuffer_ by offset and length or return the stored number.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PMath;
using ParameterTable;
using ParameterTable.Internal;


public class Frontier_Buff_CategoryTable : ScriptableTableBase
{
    [SerializeField] Frontier_Buff_CategoryTable.Data[] data_;

    [Serializable] struct Data
    {
        public StringType id; public StringType nameUp; public StringType nameDown; public StringType descUp; public StringType descDown; public int buffSign;
    }

    public override string[] Keys
    {
        get 
        { 
            var keys = new string[Count];

            for (int i=0; i<data_.Length; ++i)
            {
                keys[i] = strBuffer_.Substring(data_[i].id.offset, data_[i].id.len);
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
            // The id text is cut from strBuffer_ before hashing, so callers must hash the same
            // characters with the same second argument to find the row.
            var key = CRC32.compute(strBuffer_.Substring(data_[i].id.offset, data_[i].id.len), uint.MaxValue); 
            keySlot_.Add(key, i)
                ;
        }

        // Reached only when data_ has at least one row; an empty table returns early and keeps its
        // editor flags.
        hideFlags = HideFlags.NotEditable;
    }
    public string getId(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return strBuffer_.Substring(data_[idx].id.offset, data_[idx].id.len);
        }

        return null;
    }
    public string getNameUp(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return strBuffer_.Substring(data_[idx].nameUp.offset, data_[idx].nameUp.len);
        }

        return null;
    }
    public string getNameDown(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return strBuffer_.Substring(data_[idx].nameDown.offset, data_[idx].nameDown.len);
        }

        return null;
    }
    public string getDescUp(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return strBuffer_.Substring(data_[idx].descUp.offset, data_[idx].descUp.len);
        }

        return null;
    }
    public string getDescDown(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return strBuffer_.Substring(data_[idx].descDown.offset, data_[idx].descDown.len);
        }

        return null;
    }
    public int getBuffSign(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return data_[idx].buffSign;
        }

        // A missing key gives 0, which cannot be told apart from a row whose buffSign is stored as
        // 0.
        return 0;
    }
}
