/*
 * Holds bad-status resistance rows read from a Unity asset, each an id string, an int array and a
 * float array. OnEnable maps the PMath.CRC32 hash of each id to its row index in keySlot_, and all
 * three getters resolve their uint key through that map. Callers must therefore pass the CRC32 of
 * the id text, computed with the same second argument. Strings live as offset and length slices of
 * the inherited strBuffer_.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BadstatusresistTable : ScriptableTableBase
{
    // state

    public override string[] Keys
    {
        get
        {
            // A row with id offset 10 and len 4 yields characters 10 through 13 of strBuffer_.
            var keys = new string[Count];
            for (int i = 0; i < data_.Length; ++i)
                keys[i] = strBuffer_.Substring(data_[i].id.offset, data_[i].id.len);
            return keys;
        }
    }
    public override int Count { get { return data_.Length; } }
    [SerializeField] private Data[] data_;
    [Serializable]
    private struct Data
    {
        public ScriptableTableBase.StringType id;
        public ScriptableTableBase.IntArray targetTypes;
        public ScriptableTableBase.FloatArray values;
    }

    // methods

    private void OnEnable()
    {
        // A null or empty table returns before keySlot_ is built and before hideFlags is set.
        if (data_ == null)
            return;
        if (data_.Length == 0)
            return;

        keySlot_ = new Dictionary<uint, int>();
        for (int i = 0; i < data_.Length; ++i)
        {
            var strToHash_ = strBuffer_.Substring(data_[i].id.offset, data_[i].id.len);
            var crc_ = PMath.CRC32.compute (strToHash_, uint.MaxValue);
            keySlot_.Add(crc_, i);
        }
        
        hideFlags = HideFlags.NotEditable;
    }

    public string getId(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
        {
            ScriptableTableBase.StringType slotValue = data_[slot].id;
            return strBuffer_.Substring(slotValue.offset, slotValue.len);
        }
        return null;
    }
    /// <summary>
    /// An unknown key gives null here, not an empty array.
    /// </summary>
    public ParameterTable.IArray<int> getTargetTypes(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
            return data_[slot].targetTypes;
        return null;
    }
    public ParameterTable.IArray<float> getValues(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
            return data_[slot].values;
        return null;
    }
}
