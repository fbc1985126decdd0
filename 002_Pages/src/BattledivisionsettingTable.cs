/*
 * Stores eight float settings per id and serves them by the PMath.CRC32 hash of the row's id.
 * OnEnable indexes rows by that hash into keySlot_. The eight float getters share one pattern, a
 * lookup followed by a field read, and give 0 for unknown keys.
 */
using System;
using UnityEngine;
using PMath;

public class BattledivisionsettingTable : ScriptableTableBase
{
    [SerializeField]
    Data[] data_;
    public BattledivisionsettingTable()
    {
    }

    /// <summary>
    /// Builds a fresh array on each read, one id per row in data_ order, by slicing strBuffer_ with
    /// each row's offset and length; for an id at offset 12 with len 5, the key is characters 12
    /// through 16.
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
        // With no rows, keySlot_ is not rebuilt here and nothing is indexed.
        if (data_ == null || data_.Length == 0) return;

        keySlot_ = new System.Collections.Generic.Dictionary<uint, int>();
        for (int i = 0; i < data_.Length; ++i)
        {
            // Hashing the exact substring of the id is what ties a row to the uint key callers
            // pass; after this step, row i is reachable as keySlot_[hash] == i.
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
    /// This getter and the seven float getters below it each read one column of the row found
    /// through keySlot_ and return 0 when the key has no row.
    /// </summary>
    public float getAccelRatio(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].accelRatio;
        }
        else
        {
            return 0;
        }

    }

    public float getDecelRatio(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].decelRatio;
        }
        else
        {
            return 0;
        }

    }

    public float getDashStaminaSec(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].dashStaminaSec;
        }
        else
        {
            return 0;
        }

    }

    public float getDashForceMax(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].dashForceMax;
        }
        else
        {
            return 0;
        }

    }

    public float getDashStartForceMax(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].dashStartForceMax;
        }
        else
        {
            return 0;
        }

    }

    public float getDashStartSec(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].dashStartSec;
        }
        else
        {
            return 0;
        }

    }

    public float getStaminaRecoverSec(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].staminaRecoverSec;
        }
        else
        {
            return 0;
        }

    }

    public float getStaminaRecoverWait(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].staminaRecoverWait;
        }
        else
        {
            return 0;
        }

    }

    /// <summary>
    /// One serialized row: the id is an offset and length into strBuffer_, and the eight floats are
    /// returned as stored, with no conversion.
    /// </summary>
    [Serializable]
    private struct Data
    {
        public ScriptableTableBase.StringType id;
        public float accelRatio;
        public float decelRatio;
        public float dashStaminaSec;
        public float dashForceMax;
        public float dashStartForceMax;
        public float dashStartSec;
        public float staminaRecoverSec;
        public float staminaRecoverWait;
    }
}
