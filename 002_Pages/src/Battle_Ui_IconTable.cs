/*
 * Holds battle UI icon rows read from a Unity asset, each an id, an icon name string, a positive
 * flag and an int priority. OnEnable maps the PMath.CRC32 hash of each id to its row index, and
 * the getters each read one field through that map.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Battle_Ui_IconTable : ScriptableTableBase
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
        public ScriptableTableBase.StringType icon;
        public bool isPositive;
        public int priority;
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
            // A repeated hash throws from Dictionary.Add and halts the build.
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
    /// getIcon returns the icon name text, not a loaded asset.
    /// </summary>
    public string getIcon(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
        {
            ScriptableTableBase.StringType slotValue = data_[slot].icon;
            return strBuffer_.Substring(slotValue.offset, slotValue.len);
        }
        return null;
    }
    /// <summary>
    /// An unknown key reads as false, so a missing row looks like a row with isPositive false.
    /// </summary>
    public bool getIsPositive(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
            return data_[slot].isPositive;
        return false;
    }
    /// <summary>
    /// priority is a signed int returned as stored; an unknown key gives 0, which is also a valid
    /// stored value.
    /// </summary>
    public int getPriority(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
            return data_[slot].priority;
        return 0;
    }
}
