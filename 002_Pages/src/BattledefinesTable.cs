/*
 * Keeps a serialized list of id, float and string entries and serves them by the PMath.CRC32 hash
 * of each entry's id. OnEnable must run before any getter, since it fills keySlot_ from data_.
 * Each getter then looks the key up and either reads the matching row or returns a default.
 */
using System;
using UnityEngine;
using PMath;

public class BattledefinesTable : ScriptableTableBase
{
    [SerializeField]
    Data[] data_;
    public BattledefinesTable()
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

        // NotEditable locks the asset against edits in the Unity inspector; it is set only when
        // rows exist, because the early return above skips it.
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
    /// Returns 0 on a miss, so a caller can't tell an absent key from a stored value of 0.
    /// </summary>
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
        public float value;
        public ScriptableTableBase.StringType str;
    }
}
