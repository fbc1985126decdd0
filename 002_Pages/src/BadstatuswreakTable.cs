/*
 * Holds bad-status rows read from a Unity asset, each pairing an id with a list of status id
 * strings and a float array. OnEnable maps the PMath.CRC32 hash of each id to its row index in
 * keySlot_. The getters look rows up through that map and return null when the key is absent.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class BadstatuswreakTable : ScriptableTableBase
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
        public ScriptableTableBase.StringArray statusIds;
        public ScriptableTableBase.FloatArray values;
    }

    // methods

    private void OnEnable()
    {
        if (data_ == null)
            return;
        if (data_.Length == 0)
            return;

        keySlot_ = new Dictionary<uint, int>();
        for (int i = 0; i < data_.Length; ++i)
        {
            var strToHash_ = strBuffer_.Substring(data_[i].id.offset, data_[i].id.len);
            var crc_ = PMath.CRC32.compute (strToHash_, uint.MaxValue);
            // Dictionary.Add throws on a repeated hash, so two rows whose ids hash alike stop the
            // map from being built.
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
    public ParameterTable.IArray<string> getStatusIds(uint key)
    {
        int slot = -1;
        // Each call allocates a new string array by slicing strBuffer_ once per stored offset and
        // length pair, so a caller may keep the result across calls.
        if (keySlot_.TryGetValue(key, out slot))
            return new ParameterTable.CSharpArray<string>(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(this.data_[slot].statusIds, i => this.strBuffer_.Substring(i.offset, i.len))));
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
