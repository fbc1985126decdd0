/*
 * Serves rows keyed by a numeric float id instead of a text span; each row has up and down name
 * and description spans into strBuffer_ and an int sign. Keys and the lookup map both turn the id
 * into text with float.ToString, and OnEnable hashes that text with CRC32 into keySlot_, so
 * callers must hash the same text. Getters return null, 0 or 0f on a miss.
 */
using System.Collections.Generic;
using UnityEngine;
using PMath;

public class Skill_Detail_TypeTable : ScriptableTableBase
{
    [System.Serializable]
    struct Data
    {
        public float id;
        public StringType nameUp;
        public StringType nameDown;
        public StringType descUp;
        public StringType descDown;
        public int buffSign;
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
                // The key text is the float's ToString form, so id 3f becomes "3"; that form
                // follows the current culture.
                ret[i] = data_[i].id.ToString() ;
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
            // Hashes the same ToString text as Keys, so a caller hashing "3" with seed
            // uint.MaxValue finds id 3f. Two ids that print the same text make Add throw.
            var crc32 = CRC32.compute(data_[i].id.ToString(), uint.MaxValue);
            keySlot_.Add(crc32, i);
        }
        hideFlags = HideFlags.NotEditable;
    }

    /// <summary>
    /// Returns the id as a float; a miss gives 0f, the same as a stored id of 0.
    /// </summary>
    public float getId( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return data_[slot].id;
        }
        return 0f;
    }

    public string getNameUp( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return strBuffer_.Substring( data_[slot].nameUp.offset, data_[slot].nameUp.len );
        }
        return null;
    }

    public string getNameDown( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return strBuffer_.Substring( data_[slot].nameDown.offset, data_[slot].nameDown.len );
        }
        return null;
    }

    public string getDescUp( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return strBuffer_.Substring( data_[slot].descUp.offset, data_[slot].descUp.len );
        }
        return null;
    }

    public string getDescDown( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return strBuffer_.Substring( data_[slot].descDown.offset, data_[slot].descDown.len );
        }
        return null;
    }

    /// <summary>
    /// Returns the stored int unchanged, or 0 when the hash is absent.
    /// </summary>
    public int getBuffSign( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return data_[slot].buffSign;
        }
        return 0;
    }

}
