/*
 * Read-only lookup table whose rows are keyed by an id string. The rows' text lives in the
 * inherited strBuffer_, and each row stores only offset and length pairs into it. OnEnable must
 * run before any get method, because it fills keySlot_ with the CRC32 of every id mapped to that
 * row's index. Every getter takes that CRC32 as its key, finds the row, and slices the requested
 * field out of strBuffer_. When the key is absent, the getter returns null.
 */
using System;
using System.Linq;
using System.Collections.Generic;

public class SpskillanimeventdataTable : ScriptableTableBase
{
    /// <summary>
    /// Rows in serialized order; a row's position here is the index that keySlot_ stores for its
    /// id.
    /// </summary>
    [UnityEngine.SerializeField]
    private Data[] data_;

    /// <summary>
    /// Rebuilds the id strings on every read, in row order, so Keys[i] belongs to data_[i].
    /// </summary>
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
        // With no rows, the method returns before building keySlot_ or setting hideFlags.
        if (data_ == null || data_.Length == 0)
        {
            return;
        }

        keySlot_ = new Dictionary<uint, int>();

        for (int index = 0; index < data_.Length; ++index)
        {
            // Hashes the id text with seed 0xFFFFFFFF, so callers must hash with the same seed for
            // their keys to match. Dictionary.Add throws when two ids give the same CRC32, which
            // ends the build at that row.
            var key = PMath.CRC32.compute(strBuffer_.Substring(data_[index].id.offset, data_[index].id.len), 0xFFFFFFFF);
            keySlot_.Add(key, index);
        }

        // Marks the asset as not editable in the Unity inspector once the index is built.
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

    public string getDesc(uint key)
    {
        int index = -1;
        if (keySlot_.TryGetValue(key, out index))
        {
            ScriptableTableBase.StringType field = data_[index].desc;
            return strBuffer_.Substring(field.offset, field.len);
        }
        return null;
    }

    /// <summary>
    /// Each call builds a new string array by slicing every entry of se from strBuffer_. For
    /// example, an entry with offset 12 and len 3 yields strBuffer_.Substring(12, 3).
    /// </summary>
    public ParameterTable.IArray<string> getSe(uint key)
    {
        int index = -1;
        if (keySlot_.TryGetValue(key, out index))
        {
            return new ParameterTable.CSharpArray<string>(data_[index].se.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray());
        }
        return null;
    }

    public ParameterTable.IArray<string> getVoice(uint key)
    {
        int index = -1;
        if (keySlot_.TryGetValue(key, out index))
        {
            return new ParameterTable.CSharpArray<string>(data_[index].voice.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray());
        }
        return null;
    }

    public ParameterTable.IArray<string> getMusic(uint key)
    {
        int index = -1;
        if (keySlot_.TryGetValue(key, out index))
        {
            return new ParameterTable.CSharpArray<string>(data_[index].music.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray());
        }
        return null;
    }

    public string getEffectId(uint key)
    {
        int index = -1;
        if (keySlot_.TryGetValue(key, out index))
        {
            ScriptableTableBase.StringType field = data_[index].effectId;
            return strBuffer_.Substring(field.offset, field.len);
        }
        return null;
    }

    public string getNode(uint key)
    {
        int index = -1;
        if (keySlot_.TryGetValue(key, out index))
        {
            ScriptableTableBase.StringType field = data_[index].node;
            return strBuffer_.Substring(field.offset, field.len);
        }
        return null;
    }

    /// <summary>
    /// Unlike the string-array getters, this returns the row's float array with no array built
    /// here.
    /// </summary>
    public ParameterTable.IArray<float> getOffset(uint key)
    {
        int index = -1;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].offset;
        }
        return null;
    }

    [Serializable]
    private struct Data
    {
        public ScriptableTableBase.StringType id;
        public ScriptableTableBase.StringType name;
        public ScriptableTableBase.StringType desc;
        public ScriptableTableBase.StringArray se;
        public ScriptableTableBase.StringArray voice;
        public ScriptableTableBase.StringArray music;
        public ScriptableTableBase.StringType effectId;
        public ScriptableTableBase.StringType node;
        public ScriptableTableBase.FloatArray offset;
    }
}
