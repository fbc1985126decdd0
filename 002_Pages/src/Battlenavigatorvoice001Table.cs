/*
 * Maps each id string to a second string, voiceId, and keeps both as offset and length pairs into
 * strBuffer_. OnEnable hashes every id with PMath.CRC32 into keySlot_. getId and getVoiceId
 * resolve a hash through that map and slice out the matching substring.
 */
using System;
using UnityEngine;
using PMath;

public class Battlenavigatorvoice001Table : ScriptableTableBase
{
    [SerializeField]
    Data[] data_;
    public Battlenavigatorvoice001Table()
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
    /// For a found row this returns a string, which is empty when len is 0; null means the key is
    /// unknown.
    /// </summary>
    public string getVoiceId(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            var param = data_[index].voiceId;
            return strBuffer_.Substring(param.offset, param.len);
        }
        else
        {
            return null;
        }

    }

    /// <summary>
    /// Both fields are string references of the same kind, so either one is resolved with
    /// Substring(offset, len) on strBuffer_.
    /// </summary>
    [Serializable]
    private struct Data
    {
        public ScriptableTableBase.StringType id;
        public ScriptableTableBase.StringType voiceId;
    }
}
