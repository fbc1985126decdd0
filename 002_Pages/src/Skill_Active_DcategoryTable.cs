/*
 * Serves a two-column table of id and name text, both stored as spans of strBuffer_ and looked up
 * by the CRC32 hash of the id. OnEnable fills keySlot_ with hash-to-row-index pairs, and getId and
 * getName read through it, returning null on a miss.
 */
using System.Collections.Generic;
using UnityEngine;
using PMath;

public class Skill_Active_DcategoryTable : ScriptableTableBase
{
    [System.Serializable]
    struct Data
    {
        public StringType id;
        public StringType name;
    }

    [SerializeField]
    private Data[] data_;

    public override string[] Keys
    {
        get
        {
            string[] ret = new string[Count];
            for (int i = 0; i < data_.Length; ++i)
            {
                ret[i] = strBuffer_.Substring(data_[i].id.offset, data_[i].id.len);
            }
            return ret;
        }
    }

    public override int Count
    {
        get { return data_.Length; }
    }


    private void OnEnable()
    {
        if (data_ == null || data_.Length == 0) return;

        keySlot_ = new Dictionary<uint, int>();

        for (var i = 0; i < data_.Length; ++i)
        {
            // Uses the same seed, uint.MaxValue, as the other tables; a repeated hash makes Add
            // throw.
            var crc32 = CRC32.compute(strBuffer_.Substring(data_[i].id.offset, data_[i].id.len), uint.MaxValue);
            keySlot_.Add(crc32, i);
        }
        hideFlags = HideFlags.NotEditable;
    }

    public string getId( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return strBuffer_.Substring( data_[slot].id.offset, data_[slot].id.len );
        }
        return null;
    }

    /// <summary>
    /// Cuts the name span into a new string on each call; an empty span gives an empty string, and
    /// a missing row gives null.
    /// </summary>
    public string getName( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return strBuffer_.Substring( data_[slot].name.offset, data_[slot].name.len );
        }
        return null;
    }

}
