/*
 * Describes up to four slots per id, each made of a sbyte play type, a float delay and a list of
 * uint voice ids, and serves them by the PMath.CRC32 hash of the id. OnEnable indexes rows into
 * keySlot_. The getters for slots 01 to 04 are identical apart from the field they read. Reads of
 * the same key through different getters all land on the same row, so a caller can gather one slot
 * by calling its three getters with one key.
 */
using System;
using UnityEngine;
using PMath;

public class BattlenavigatorcombinationTable : ScriptableTableBase
{
    [SerializeField]
    Data[] data_;
    public BattlenavigatorcombinationTable()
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

        // A new dictionary replaces any earlier map each time the asset is enabled, so entries
        // from a previous enable don't linger.
        keySlot_ = new System.Collections.Generic.Dictionary<uint, int>();
        for (int i = 0; i < data_.Length; ++i)
        {
            var val = strBuffer_.Substring(data_[i].id.offset, data_[i].id.len);
            // Two rows whose ids hash the same make Add throw, which leaves the map partly built
            // and hideFlags unset.
            var hash = PMath.CRC32.compute(val, uint.MaxValue);
            keySlot_.Add(hash, i);
        }

        hideFlags = HideFlags.NotEditable;
    }

    /// <summary>
    /// A successful Substring returns a string, so a null result here marks an unknown key; this
    /// makes getId a way to test a key before reading columns whose miss value is 0.
    /// </summary>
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
    /// Returns 0 on a miss; a stored play type of 0 reads the same, so check the key with getId
    /// first if absence matters.
    /// </summary>
    public sbyte getPlayType01(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].playType01;
        }
        else
        {
            return 0;
        }
    }

    public float getDelayTime01(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].delayTime01;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Hands back the row's UIntArray as an IArray&lt;uint&gt;, or null on a miss, so callers must
    /// null-check before reading voice ids.
    /// </summary>
    public ParameterTable.IArray<uint> getVoiceIds01(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].voiceIds01;
        }
        else
        {
            return null;
        }
    }

    public sbyte getPlayType02(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].playType02;
        }
        else
        {
            return 0;
        }
    }

    public float getDelayTime02(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].delayTime02;
        }
        else
        {
            return 0;
        }
    }

    public ParameterTable.IArray<uint> getVoiceIds02(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].voiceIds02;
        }
        else
        {
            return null;
        }
    }

    public sbyte getPlayType03(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].playType03;
        }
        else
        {
            return 0;
        }
    }

    public float getDelayTime03(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].delayTime03;
        }
        else
        {
            return 0;
        }
    }

    public ParameterTable.IArray<uint> getVoiceIds03(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].voiceIds03;
        }
        else
        {
            return null;
        }
    }

    public sbyte getPlayType04(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].playType04;
        }
        else
        {
            return 0;
        }
    }

    public float getDelayTime04(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].delayTime04;
        }
        else
        {
            return 0;
        }
    }

    public ParameterTable.IArray<uint> getVoiceIds04(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].voiceIds04;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// One serialized row; the four slots are separate fields suffixed 01 to 04, and each slot is
    /// read by its own trio of getters.
    /// </summary>
    [Serializable]
    private struct Data
    {
        public ScriptableTableBase.StringType id;
        public sbyte playType01;
        public float delayTime01;
        public ScriptableTableBase.UIntArray voiceIds01;
        public sbyte playType02;
        public float delayTime02;
        public ScriptableTableBase.UIntArray voiceIds02;
        public sbyte playType03;
        public float delayTime03;
        public ScriptableTableBase.UIntArray voiceIds03;
        public sbyte playType04;
        public float delayTime04;
        public ScriptableTableBase.UIntArray voiceIds04;
    }
}
