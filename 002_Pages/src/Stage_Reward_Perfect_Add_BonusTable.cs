/*
 * Read-only table whose rows have an integer id. The key for a row is the CRC32 (seed 0xFFFFFFFF)
 * of that id's decimal text, so id 25 is looked up by the CRC32 of "25". OnEnable builds this
 * index into keySlot_, and no getter can find a row until it has run.
 */
using System;
using System.Collections.Generic;

public class Stage_Reward_Perfect_Add_BonusTable : ScriptableTableBase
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
                // Keys come from id.ToString(), which matches the text hashed in OnEnable.
                keys[i] = data_[i].id.ToString();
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
            var key = PMath.CRC32.compute(data_[index].id.ToString(), 0xFFFFFFFF);
            keySlot_.Add(key, index);
        }

        hideFlags = UnityEngine.HideFlags.NotEditable;
    }


    /// <summary>
    /// Returns 0 for a missing key, which matches a row whose id is 0.
    /// </summary>
    public int getId(uint key)
    {
        int index = -1;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].id;
        }
        return 0;
    }

    public uint getLoop(uint key)
    {
        int index = -1;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].loop;
        }
        return 0;
    }

    /// <summary>
    /// reward_msg is the only text field and is sliced from strBuffer_; missing keys give null.
    /// </summary>
    public string getReward_msg(uint key)
    {
        int index = -1;
        if (keySlot_.TryGetValue(key, out index))
        {
            ScriptableTableBase.StringType field = data_[index].reward_msg;
            return strBuffer_.Substring(field.offset, field.len);
        }
        return null;
    }

    [Serializable]
    private struct Data
    {
        public int id;
        public uint loop;
        public ScriptableTableBase.StringType reward_msg;
    }
}
