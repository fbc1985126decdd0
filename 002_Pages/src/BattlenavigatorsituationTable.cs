/*
 * Holds, per id, a uint type, two int priorities, a byte category, two floats and three uint
 * lists, served by the PMath.CRC32 hash of the id. keySlot_ is built in OnEnable and maps each
 * hash to its row, and each getter reads one column of that row. Numeric getters return 0 and list
 * getters return null for a key with no row.
 */
using System;
using UnityEngine;
using PMath;

public class BattlenavigatorsituationTable : ScriptableTableBase
{
    [SerializeField]
    Data[] data_;
    public BattlenavigatorsituationTable()
    {
    }

    /// <summary>
    /// Keys are listed in row order, which is also the index order stored in keySlot_, so keys[i]
    /// hashes to the key whose slot is i.
    /// </summary>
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
        // When there are no rows, no map is built here and the asset keeps its current hideFlags.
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

    public uint getSituationType(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].situationType;
        }
        else
        {
            return 0;
        }

    }

    /// <summary>
    /// firstPriority and secondPriority are separate int columns; each getter reads only its own,
    /// and 0 comes back both for a miss and for a stored 0.
    /// </summary>
    public int getFirstPriority(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].firstPriority;
        }
        else
        {
            return 0;
        }

    }

    /// <summary>
    /// category is a byte, so stored values span 0 to 255, and a miss reads as 0.
    /// </summary>
    public byte getCategory(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].category;
        }
        else
        {
            return 0;
        }

    }

    public int getSecondPriority(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].secondPriority;
        }
        else
        {
            return 0;
        }

    }

    public float getIgnoreTime(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].ignoreTime;
        }
        else
        {
            return 0;
        }

    }

    public float getPlayRatio(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].playRatio;
        }
        else
        {
            return 0;
        }

    }

    /// <summary>
    /// The three list getters hand back the row's UIntArray as an IArray&lt;uint&gt;, or null when
    /// the key has no row.
    /// </summary>
    public ParameterTable.IArray<uint> getVoiceIds(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].voiceIds;
        }
        else
        {
            return null;
        }

    }

    public ParameterTable.IArray<uint> getCombinations(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].combinations;
        }
        else
        {
            return null;
        }

    }

    public ParameterTable.IArray<uint> getOverrideTypes(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].overrideTypes;
        }
        else
        {
            return null;
        }

    }

    /// <summary>
    /// One row as Unity serializes it; only id refers into strBuffer_, and all other fields hold
    /// their values directly.
    /// </summary>
    [Serializable]
    private struct Data
    {
        public ScriptableTableBase.StringType id;
        public uint situationType;
        public int firstPriority;
        public byte category;
        public int secondPriority;
        public float ignoreTime;
        public float playRatio;
        public ScriptableTableBase.UIntArray voiceIds;
        public ScriptableTableBase.UIntArray combinations;
        public ScriptableTableBase.UIntArray overrideTypes;
    }
}
