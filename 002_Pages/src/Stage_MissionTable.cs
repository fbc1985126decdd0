/*
 * Read-only mission table keyed by the CRC32 of each row's id string; OnEnable builds this index
 * into keySlot_, and every getter reads it. Text lives in the inherited strBuffer_, and rows hold
 * offset and length pairs into it. getValues turns a stored string array into a new array on each
 * call, while the uint arrays and category are returned from the row.
 */
using System;
using System.Linq;
using System.Collections.Generic;

public class Stage_MissionTable : ScriptableTableBase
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

    /// <summary>
    /// Must run before any getter, since all of them read keySlot_.
    /// </summary>
    void OnEnable()
    {
        if (data_ == null || data_.Length == 0)
        {
            return;
        }

        keySlot_ = new Dictionary<uint, int>();

        for (int index = 0; index < data_.Length; ++index)
        {
            // Each key is the CRC32 of the id text with seed 0xFFFFFFFF, and a repeated key makes
            // Dictionary.Add throw.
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

    public string getName(uint key)
    {
        int index = -1;
        if (keySlot_.TryGetValue(key, out index))
        {
            ScriptableTableBase.StringType field = data_[index].name;
            return strBuffer_.Substring(field.offset, field.len);
        }
        return null;
    }

    /// <summary>
    /// Builds a fresh string array on each call from the entries of values, in stored order.
    /// </summary>
    public ParameterTable.IArray<string> getValues(uint key)
    {
        int index = -1;
        if (keySlot_.TryGetValue(key, out index))
        {
            return new ParameterTable.CSharpArray<string>(data_[index].values.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray());
        }
        return null;
    }

    /// <summary>
    /// catalogIds and counts are separate arrays, and nothing here checks that their lengths match.
    /// </summary>
    public ParameterTable.IArray<uint> getCatalogIds(uint key)
    {
        int index = -1;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].catalogIds;
        }
        return null;
    }

    public ParameterTable.IArray<uint> getCounts(uint key)
    {
        int index = -1;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].counts;
        }
        return null;
    }

    /// <summary>
    /// category is stored as a float, and a missing key returns 0, the same as a stored 0.
    /// </summary>
    public float getCategory(uint key)
    {
        int index = -1;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].category;
        }
        return 0;
    }

    [Serializable]
    private struct Data
    {
        public ScriptableTableBase.StringType id;
        public ScriptableTableBase.StringType name;
        public ScriptableTableBase.StringArray values;
        public ScriptableTableBase.UIntArray catalogIds;
        public ScriptableTableBase.UIntArray counts;
        public float category;
    }
}
