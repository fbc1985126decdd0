/*
 * Stores, per id, a message id string and a uint list, with the strings held as offset and length
 * pairs into strBuffer_, and answers lookups by the PMath.CRC32 hash of the id. OnEnable fills
 * keySlot_. After that, getId, getMsgId and getArgTypes each resolve a key to the matching row.
 */
using System;
using UnityEngine;
using PMath;

public class Bingo_Mission_CategoryTable : ScriptableTableBase
{
    [SerializeField]
    Data[] data_;
    public Bingo_Mission_CategoryTable()
    {
    }

    public override string[] Keys {
        get
        {
            var keys = new string[Count];
            for (int i = 0; i < data_.Length; ++i)
            {
                keys[i] = strBuffer_.Substring(data_[i].id.offset, data_[i].id.len);
            }
            return keys;
        }
    }

    public override int Count {
        get
        {
            return data_.Length;
        }
    }

    void OnEnable()
    {
        if (data_ == null || data_.Length == 0) return;

        keySlot_ = new System.Collections.Generic.Dictionary<uint, int>();
        for (int i = 0; i < data_.Length; ++i)
        {
            var val = strBuffer_.Substring(data_[i].id.offset, data_[i].id.len);
            var hash = PMath.CRC32.compute(val, uint.MaxValue);
            keySlot_.Add(hash, i);
        }

        hideFlags = HideFlags.NotEditable;
    }

    public string getId(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            var param = data_[index].id;
            return strBuffer_.Substring(param.offset, param.len);
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Gives the msgId substring for a found row, or null for an unknown key; a row whose msgId len
    /// is 0 gives an empty string instead.
    /// </summary>
    public string getMsgId(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            var param = data_[index].msgId;
            return strBuffer_.Substring(param.offset, param.len);
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Returns null on a miss; otherwise the row's argTypes list is handed back as an
    /// IArray&lt;uint&gt;.
    /// </summary>
    public ParameterTable.IArray<uint> getArgTypes(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].argTypes;
        }
        else
        {
            return null;
        }

    }

    /// <summary>
    /// Each row holds two offset-and-length references into strBuffer_ and one uint list.
    /// </summary>
    [Serializable]
    private struct Data
    {
        public ScriptableTableBase.StringType id;
        public ScriptableTableBase.StringType msgId;
        public ScriptableTableBase.UIntArray argTypes;
    }
}
