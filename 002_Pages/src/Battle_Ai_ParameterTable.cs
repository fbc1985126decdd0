/*
 * Holds three float trend values per id, read from a Unity asset. OnEnable maps the PMath.CRC32
 * hash of each id to its row index, and the three getters each read one float through that map.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Battle_Ai_ParameterTable : ScriptableTableBase
{
    // state

    public override string[] Keys
    {
        get
        {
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
        public float trendDistance;
        public float trendStyle;
        public float trendAggress;
    }

    // methods

    private void OnEnable()
    {
        // An empty or null table leaves keySlot_ unbuilt and hideFlags unchanged.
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

    /// <summary>
    /// The table has no getId, so 0 from these getters can mean either a stored 0 or a key missing
    /// from keySlot_.
    /// </summary>
    public float getTrendDistance(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
            return data_[slot].trendDistance;
        return 0;
    }
    public float getTrendStyle(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
            return data_[slot].trendStyle;
        return 0;
    }
    /// <summary>
    /// trendAggress is returned as stored; no range is enforced.
    /// </summary>
    public float getTrendAggress(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
            return data_[slot].trendAggress;
        return 0;
    }
}
