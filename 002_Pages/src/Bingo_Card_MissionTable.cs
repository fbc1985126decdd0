/*
 * Keys mission rows by a float id: the PMath.CRC32 hash is taken over the id's ToString() text
 * rather than over a string in strBuffer_. OnEnable builds keySlot_ from those hashes. The getters
 * then read a row's string list, two uint lists, a uint and a sbyte.
 */
using System;
using System.Linq;
using UnityEngine;

public class Bingo_Card_MissionTable : ScriptableTableBase
{
    [SerializeField]
    Data[] data_;
    public Bingo_Card_MissionTable()
    {
    }

    public override string[] Keys {
        get
        {
            var keys = new string[Count];
            for (int i = 0; i < data_.Length; ++i)
            {
                // Key text is float.ToString() under the current culture, so an id of 3 becomes
                // "3", while 2.5 may become "2.5" or "2,5" depending on locale; callers must hash
                // the same text.
                keys[i] = data_[i].id.ToString();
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
            var val = data_[i].id.ToString();
            var hash = PMath.CRC32.compute(val, uint.MaxValue);
            keySlot_.Add(hash, i);
        }

        hideFlags = HideFlags.NotEditable;
    }

    /// <summary>
    /// Returns the float id itself rather than a string, and 0 on a miss.
    /// </summary>
    public float getId(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].id;
        }
        else
        {
            return 0;
        }

    }

    public ParameterTable.IArray<string> getValues(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            // Builds a new string array on every call by slicing strBuffer_ once per StringType in
            // values, then wraps it in CSharpArray; a values list of three entries costs three
            // substrings and one array on each call.
            return new ParameterTable.CSharpArray<string>(data_[index].values.Select(i => (strBuffer_.Substring(i.offset, i.len))).ToArray());
        }
        else
        {
            return null;
        }

    }

    public ParameterTable.IArray<uint> getCatalogIds(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].catalogIds;
        }
        else
        {
            return null;
        }

    }

    public ParameterTable.IArray<uint> getCounts(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].counts;
        }
        else
        {
            return null;
        }

    }

    public uint getCategoryId(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].categoryId;
        }
        else
        {
            return 0;
        }

    }

    public sbyte getSpriteId(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].spriteId;
        }
        else
        {
            return 0;
        }

    }

    [Serializable]
    private struct Data
    {
        /// <summary>
        /// id is a plain float rather than a string reference; values is the only column read
        /// through strBuffer_.
        /// </summary>
        public float id;
        public ScriptableTableBase.StringArray values;
        public ScriptableTableBase.UIntArray catalogIds;
        public ScriptableTableBase.UIntArray counts;
        public uint categoryId;
        public sbyte spriteId;
    }
}
