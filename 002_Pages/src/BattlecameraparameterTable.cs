/*
 * Holds serialized rows, each with a string id, a bool flag, a float and a second string, and
 * answers lookups by the PMath.CRC32 hash of a row's id. OnEnable builds keySlot_, which maps each
 * id's hash to its row index. Each getter resolves a key through that map before reading one field
 * of data_. Strings are not stored in the rows but as offset and length pairs cut out of
 * strBuffer_.
 */
using System;
using UnityEngine;
using PMath;

public class BattlecameraparameterTable : ScriptableTableBase
{
    [SerializeField]
    Data[] data_;
    public BattlecameraparameterTable()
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

        // Each hash uses seed uint.MaxValue, so a caller must hash the id string the same way to
        // get a hit; Dictionary.Add throws if two ids give the same hash.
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
    /// A key with no row yields false, the same result as a row whose flag is false.
    /// </summary>
    public bool getFlag(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].flag;
        }
        else
        {
            return false;
        }

    }

    public float getValue(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].value;
        }
        else
        {
            return 0;
        }

    }

    public string getStr(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            var param = data_[index].str;
            return strBuffer_.Substring(param.offset, param.len);
        }
        else
        {
            return null;
        }

    }

    [Serializable]
    private struct Data
    {
        public ScriptableTableBase.StringType id;
        public bool flag;
        public float value;
        public ScriptableTableBase.StringType str;
    }
}
