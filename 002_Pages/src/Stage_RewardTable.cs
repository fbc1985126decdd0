/*
 * Read-only reward table keyed by the CRC32 of each row's id string. OnEnable hashes every id
 * (seed 0xFFFFFFFF) into keySlot_ together with its row index, and the getters use that index to
 * fetch the row. catalogIds and groups1 are string arrays, sliced from the inherited strBuffer_
 * into a new array on each call. indexes1, counts1 and ratios1 are float arrays returned from the
 * row.
 */
using System;
using System.Linq;
using System.Collections.Generic;

public class Stage_RewardTable : ScriptableTableBase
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
        // A null or empty data_ skips the build, so this method does not set keySlot_.
        if (data_ == null || data_.Length == 0)
        {
            return;
        }

        keySlot_ = new Dictionary<uint, int>();

        for (int index = 0; index < data_.Length; ++index)
        {
            var key = PMath.CRC32.compute(strBuffer_.Substring(data_[index].id.offset, data_[index].id.len), 0xFFFFFFFF);
            // Dictionary.Add throws if two ids hash to the same CRC32.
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
    /// Here catalogIds are strings, each entry sliced from strBuffer_ by its offset and len; a
    /// missing key returns null.
    /// </summary>
    public ParameterTable.IArray<string> getCatalogIds(uint key)
    {
        int index = -1;
        if (keySlot_.TryGetValue(key, out index))
        {
            return new ParameterTable.CSharpArray<string>(data_[index].catalogIds.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray());
        }
        return null;
    }

    /// <summary>
    /// indexes1, counts1 and ratios1 are read independently, and nothing here checks that their
    /// lengths match.
    /// </summary>
    public ParameterTable.IArray<float> getIndexes1(uint key)
    {
        int index = -1;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].indexes1;
        }
        return null;
    }

    public ParameterTable.IArray<float> getCounts1(uint key)
    {
        int index = -1;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].counts1;
        }
        return null;
    }

    public ParameterTable.IArray<float> getRatios1(uint key)
    {
        int index = -1;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].ratios1;
        }
        return null;
    }

    public ParameterTable.IArray<string> getGroups1(uint key)
    {
        int index = -1;
        if (keySlot_.TryGetValue(key, out index))
        {
            return new ParameterTable.CSharpArray<string>(data_[index].groups1.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray());
        }
        return null;
    }

    /// <summary>
    /// Row layout as serialized; string members hold an offset and len into strBuffer_.
    /// </summary>
    [Serializable]
    private struct Data
    {
        public ScriptableTableBase.StringType id;
        public ScriptableTableBase.StringArray catalogIds;
        public ScriptableTableBase.FloatArray indexes1;
        public ScriptableTableBase.FloatArray counts1;
        public ScriptableTableBase.FloatArray ratios1;
        public ScriptableTableBase.StringArray groups1;
    }
}
