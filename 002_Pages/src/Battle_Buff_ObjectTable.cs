/*
 * Holds battle buff object rows read from a Unity asset. Each row has an id, a signed byte timing
 * code, a message id, counts, a probability, a limit, a time to add and a list of uint buff
 * values. OnEnable maps the PMath.CRC32 hash of each id to its row index in keySlot_. Each getter
 * reads one field of that row and returns 0 or null for an unknown key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Battle_Buff_ObjectTable : ScriptableTableBase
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
        /// <summary>
        /// timing is an sbyte, so it holds -128 to 127 and may be negative.
        /// </summary>
        public sbyte timing;
        public ScriptableTableBase.StringType messageId;
        public int defeatNum;
        public int incidenceNum;
        public float probability;
        public int activateLimit;
        public float addQuestTime;
        public ScriptableTableBase.UIntArray buffs;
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
            // A duplicate hash makes Dictionary.Add throw, leaving the map part filled.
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
    /// An unknown key also reads as 0, which cannot be told apart from a stored timing of 0.
    /// </summary>
    public sbyte getTiming(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
            return data_[slot].timing;
        return 0;
    }
    public string getMessageId(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
        {
            ScriptableTableBase.StringType slotValue = data_[slot].messageId;
            return strBuffer_.Substring(slotValue.offset, slotValue.len);
        }
        return null;
    }
    public int getDefeatNum(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
            return data_[slot].defeatNum;
        return 0;
    }
    public int getIncidenceNum(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
            return data_[slot].incidenceNum;
        return 0;
    }
    /// <summary>
    /// probability is returned as stored; nothing here checks that it lies between 0 and 1 or in
    /// any other range.
    /// </summary>
    public float getProbability(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
            return data_[slot].probability;
        return 0;
    }
    /// <summary>
    /// activateLimit and addQuestTime are raw values; this table does not count activations or
    /// change quest time.
    /// </summary>
    public int getActivateLimit(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
            return data_[slot].activateLimit;
        return 0;
    }
    public float getAddQuestTime(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
            return data_[slot].addQuestTime;
        return 0;
    }
    /// <summary>
    /// The buff list comes back as the stored UIntArray viewed as IArray&lt;uint&gt;, or null for
    /// an unknown key.
    /// </summary>
    public ParameterTable.IArray<uint> getBuffs(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
            return data_[slot].buffs;
        return null;
    }
}
