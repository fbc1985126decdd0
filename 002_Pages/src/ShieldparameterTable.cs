/*
 * Serves shield parameter rows that are looked up by a CRC32 hash of each row's id text. Rows keep
 * their text fields as offset and length spans into the shared strBuffer_, alongside numeric stats
 * and a float array. OnEnable has to run before any getter, since it fills keySlot_ with
 * hash-to-row-index entries. Each getter looks up the caller's hash there and reads one field from
 * that row, or returns a default value when the hash is absent.
 */
using System.Collections.Generic;
using UnityEngine;
using PMath;

public class ShieldparameterTable : ScriptableTableBase
{
    /// <summary>
    /// One serialized row; each StringType holds an offset and len into strBuffer_ rather than
    /// text, so every read cuts a new substring.
    /// </summary>
    [System.Serializable]
    struct Data
    {
        public StringType id;
        public StringType prefabName;
        public StringType enterEffName;
        public StringType exitEffName;
        public float invincible;
        public float damageCutRatio;
        public float damageAbsorbRatio;
        public float hp;
        public float defence;
        public byte attribute;
        public FloatArray registAry;
    }

    [SerializeField]
    private Data[] data_;

    /// <summary>
    /// Rebuilds every id in row order on each read, so index i of the result is the same slot that
    /// keySlot_ maps that id's hash to.
    /// </summary>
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
        // With no rows, keySlot_ is not rebuilt and keeps whatever it held before.
        if (data_ == null || data_.Length == 0) return;

        keySlot_ = new Dictionary<uint, int>();

        for (var i = 0; i < data_.Length; ++i)
        {
            // Keys are the CRC32 of the id text with seed uint.MaxValue, so callers must hash ids
            // the same way; Dictionary.Add throws if two ids produce the same hash.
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

    public string getPrefabName( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return strBuffer_.Substring( data_[slot].prefabName.offset, data_[slot].prefabName.len );
        }
        return null;
    }

    public string getEnterEffName( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return strBuffer_.Substring( data_[slot].enterEffName.offset, data_[slot].enterEffName.len );
        }
        return null;
    }

    public string getExitEffName( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return strBuffer_.Substring( data_[slot].exitEffName.offset, data_[slot].exitEffName.len );
        }
        return null;
    }

    /// <summary>
    /// Numeric getters return 0f on a miss, so an absent key looks the same as a stored zero.
    /// </summary>
    public float getInvincible( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return data_[slot].invincible;
        }
        return 0f;
    }

    public float getDamageCutRatio( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return data_[slot].damageCutRatio;
        }
        return 0f;
    }

    public float getDamageAbsorbRatio( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return data_[slot].damageAbsorbRatio;
        }
        return 0f;
    }

    public float getHp( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return data_[slot].hp;
        }
        return 0f;
    }

    public float getDefence( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return data_[slot].defence;
        }
        return 0f;
    }

    public byte getAttribute( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return data_[slot].attribute;
        }
        return (byte)0;
    }

    /// <summary>
    /// Hands back the row's stored FloatArray as the interface, or null when the hash is not in
    /// keySlot_.
    /// </summary>
    public ParameterTable.IArray<float> getRegistAry( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return data_[slot].registAry;
        }
        return null;
    }

}
