/*
 * Read-only table of per-id numeric parameters, holding two float values and six float arrays per
 * row; only the id is stored as text, in the inherited strBuffer_. OnEnable fills keySlot_ with
 * the CRC32 of each id (seed 0xFFFFFFFF) mapped to its row index, and every getter uses it to
 * reach the row. Numbers are returned from the row as they are. A missing key yields 0 for the
 * scalars and null for the arrays.
 */
using System;
using System.Collections.Generic;

public class StepparamsTable : ScriptableTableBase
{
    /// <summary>
    /// Serialized rows in order; the values in keySlot_ index into this array.
    /// </summary>
    [UnityEngine.SerializeField]
    private Data[] data_;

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
            var key = PMath.CRC32.compute(strBuffer_.Substring(data_[index].id.offset, data_[index].id.len), 0xFFFFFFFF);
            // Add throws on a repeated CRC32, which stops the build at that row.
            keySlot_.Add(key, index);
        }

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

    /// <summary>
    /// A missing key returns 0, the same as a stored needStamina of 0; getUseStamina works the same
    /// way.
    /// </summary>
    public float getNeedStamina(uint key)
    {
        int index = -1;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].needStamina;
        }
        return 0;
    }

    public float getUseStamina(uint key)
    {
        int index = -1;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].useStamina;
        }
        return 0;
    }

    /// <summary>
    /// The six array getters each return one stored float array. Nothing here checks that time,
    /// peakTiming, invTime, moveScale, enableCancelTiming and correctCancelRange have equal
    /// lengths.
    /// </summary>
    public ParameterTable.IArray<float> getTime(uint key)
    {
        int index = -1;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].time;
        }
        return null;
    }

    public ParameterTable.IArray<float> getPeakTiming(uint key)
    {
        int index = -1;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].peakTiming;
        }
        return null;
    }

    public ParameterTable.IArray<float> getInvTime(uint key)
    {
        int index = -1;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].invTime;
        }
        return null;
    }

    public ParameterTable.IArray<float> getMoveScale(uint key)
    {
        int index = -1;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].moveScale;
        }
        return null;
    }

    public ParameterTable.IArray<float> getEnableCancelTiming(uint key)
    {
        int index = -1;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].enableCancelTiming;
        }
        return null;
    }

    public ParameterTable.IArray<float> getCorrectCancelRange(uint key)
    {
        int index = -1;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].correctCancelRange;
        }
        return null;
    }

    [Serializable]
    private struct Data
    {
        public ScriptableTableBase.StringType id;
        public float needStamina;
        public float useStamina;
        public ScriptableTableBase.FloatArray time;
        public ScriptableTableBase.FloatArray peakTiming;
        public ScriptableTableBase.FloatArray invTime;
        public ScriptableTableBase.FloatArray moveScale;
        public ScriptableTableBase.FloatArray enableCancelTiming;
        public ScriptableTableBase.FloatArray correctCancelRange;
    }
}
