/*
 * Stores buff rows whose string fields are offset/len pairs into the shared strBuffer_, and serves
 * per-column lookups keyed by the CRC32 of the id text. OnEnable must run first: it fills keySlot_
 * with hash-to-row entries, and every getter resolves the key through that map before reading
 * data_. A key with no row yields the column type's default, null for strings and 0 for numbers,
 * so a stored zero and a missing row look alike.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PMath;
using ParameterTable;
using ParameterTable.Internal;


public class Frontier_BuffTable : ScriptableTableBase
{
    /// <summary>
    /// Rows in import order; each row's position is the index stored in keySlot_.
    /// </summary>
    [SerializeField] Frontier_BuffTable.Data[] data_;

    [Serializable] struct Data
    {
        public StringType id; public uint categoryId; public int value; public uint targetId; public sbyte length; public float sortPriority; public StringType icon;
    }

    public override string[] Keys
    {
        get 
        { 
            var keys = new string[Count];

            for (int i=0; i<data_.Length; ++i)
            {
                // Keys come back in data_ order, decoded from strBuffer_, not in hash order.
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
            var key = CRC32.compute(strBuffer_.Substring(data_[i].id.offset, data_[i].id.len), uint.MaxValue); 
            // Dictionary.Add throws on a repeated hash, so two rows with the same id end OnEnable
            // before hideFlags is set.
            keySlot_.Add(key, i)
                ;
        }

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
    public uint getCategoryId(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return data_[idx].categoryId;
        }

        return 0;
    }
    public int getValue(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return data_[idx].value;
        }

        return 0;
    }
    public uint getTargetId(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return data_[idx].targetId;
        }

        return 0;
    }
    public sbyte getLength(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return data_[idx].length;
        }

        return 0;
    }
    public float getSortPriority(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return data_[idx].sortPriority;
        }

        return 0f;
    }
    public string getIcon(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            var data = data_[idx].icon;
            return strBuffer_.Substring(data.offset, data.len);
        }

        return null;
    }
}
