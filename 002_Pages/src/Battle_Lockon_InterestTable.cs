/*
 * Holds lock-on interest rows read from a Unity asset, each an id, an interest id, a type string,
 * a parameter string and an int weight. OnEnable maps the PMath.CRC32 hash of each id to its row
 * index. The getters read fields through that map, and several rows may share an interest_id while
 * their ids stay distinct.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Battle_Lockon_InterestTable : ScriptableTableBase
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
        public ScriptableTableBase.StringType interest_id;
        public ScriptableTableBase.StringType type;
        public ScriptableTableBase.StringType prm1;
        public int weight;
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
            // Only id is hashed, so the lookup key is the id; interest_id is not indexed and
            // cannot be used as a key here.
            keySlot_.Add(crc_, i);
        }
        
        // NotEditable is set only after the loop, so a throw from Add leaves the asset editable.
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
    public string getInterest_id(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
        {
            ScriptableTableBase.StringType slotValue = data_[slot].interest_id;
            return strBuffer_.Substring(slotValue.offset, slotValue.len);
        }
        return null;
    }
    /// <summary>
    /// type and prm1 are returned as raw strings; no parsing into enums or numbers is done here.
    /// </summary>
    public string getType(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
        {
            ScriptableTableBase.StringType slotValue = data_[slot].type;
            return strBuffer_.Substring(slotValue.offset, slotValue.len);
        }
        return null;
    }
    public string getPrm1(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
        {
            ScriptableTableBase.StringType slotValue = data_[slot].prm1;
            return strBuffer_.Substring(slotValue.offset, slotValue.len);
        }
        return null;
    }
    /// <summary>
    /// weight is returned as stored and may be 0 or negative; an unknown key also gives 0.
    /// </summary>
    public int getWeight(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
            return data_[slot].weight;
        return 0;
    }
}
