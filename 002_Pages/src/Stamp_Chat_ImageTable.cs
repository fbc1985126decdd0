/*
 * Read-only two-column table pairing each id string with a textureName string, both stored as an
 * offset and length into the inherited strBuffer_. OnEnable indexes the rows in keySlot_ by the
 * CRC32 of the id with seed 0xFFFFFFFF. getId and getTextureName look rows up by that hash and
 * return null when it is absent.
 */
using System;
using System.Collections.Generic;

public class Stamp_Chat_ImageTable : ScriptableTableBase
{
    [UnityEngine.SerializeField]
    private Data[] data_;

    public override string[] Keys
    {
        get
        {
            string[] keys = new string[Count];

            for (int i = 0; i < data_.Length; ++i)
            {
                keys[i] = strBuffer_.Substring(data_[i].id.offset, data_[i].id.len);
            }

            return keys;
        }
    }

    public override int Count
    {
        get
        {
            return data_.Length;
        }
    }

    void OnEnable()
    {
        if (data_ == null || data_.Length == 0)
        {
            return;
        }

        keySlot_ = new Dictionary<uint, int>();

        for (int index = 0; index < data_.Length; ++index)
        {
            // Duplicate ids, or ids with equal CRC32 values, make Dictionary.Add throw.
            var key = PMath.CRC32.compute(strBuffer_.Substring(data_[index].id.offset, data_[index].id.len), 0xFFFFFFFF);
            keySlot_.Add(key, index);
        }

        hideFlags = UnityEngine.HideFlags.NotEditable;
    }


    public string getId(uint key)
    {
        int index = -1;
        if (keySlot_.TryGetValue(key, out index))
        {
            ScriptableTableBase.StringType field = data_[index].id;
            return strBuffer_.Substring(field.offset, field.len);
        }
        return null;
    }

    /// <summary>
    /// Returns a new substring on each call. A stored len of 0 yields an empty string, which
    /// differs from the null returned for a missing key.
    /// </summary>
    public string getTextureName(uint key)
    {
        int index = -1;
        if (keySlot_.TryGetValue(key, out index))
        {
            ScriptableTableBase.StringType field = data_[index].textureName;
            return strBuffer_.Substring(field.offset, field.len);
        }
        return null;
    }

    [Serializable]
    private struct Data
    {
        public ScriptableTableBase.StringType id;
        public ScriptableTableBase.StringType textureName;
    }
}
