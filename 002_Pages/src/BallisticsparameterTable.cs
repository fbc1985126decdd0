/*
 * Holds ballistics parameter rows read from a Unity asset. Each row has an id, a long run of float
 * settings, a bool, a node name string, two float arrays and two more floats. OnEnable builds
 * keySlot_ from the PMath.CRC32 hash of each id to its row index, and each getter is a single
 * keyed read of one field. A getter given an unknown key returns 0, false or null by type rather
 * than throwing. Callers therefore cannot tell a missing row from a stored zero without checking
 * getId first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BallisticsparameterTable : ScriptableTableBase
{
    // state

    public override string[] Keys
    {
        get
        {
            var keys = new string[Count];
            for (int i = 0; i < data_.Length; ++i)
                keys[i] = strBuffer_.Substring(data_[i].id.offset, data_[i].id.len);
            return keys;
        }
    }
    public override int Count { get { return data_.Length; } }
    [SerializeField] private Data[] data_;
    /// <summary>
    /// Unity serializes these fields by name into the asset, so renaming one without migrating the
    /// asset data leaves its values at default when loaded.
    /// </summary>
    [Serializable]
    private struct Data
    {
        public ScriptableTableBase.StringType id;
        public float typeId;
        public float speed;
        public float accel;
        public float accelStart;
        public float speedMax;
        public float lifeTime;
        public float rangeMax;
        public float rangeMin;
        public float decayStartRatio;
        public float decayMaxRatio;
        public float decayBSTStartRatio;
        public float decayBSTEndRatio;
        public float decayBSTMaxRatio;
        public float correctRatio;
        public float correctAdd;
        public float correctMax;
        public float correctStart;
        public float correctTime;
        public float correctEndRange;
        public float correctAngleMax;
        public float correctDistMax;
        public float correctDistDecay;
        public bool satelliteAttach;
        public ScriptableTableBase.StringType satelliteNode;
        public ScriptableTableBase.FloatArray satelliteOffset;
        public ScriptableTableBase.FloatArray satelliteAxis;
        public float satelliteRadius;
        public float satelliteAngleStart;
    }

    // methods

    private void OnEnable()
    {
        // With no rows the method returns before keySlot_ is assigned and before hideFlags is set,
        // so the asset stays editable in that case.
        if (data_ == null)
            return;
        if (data_.Length == 0)
            return;

        keySlot_ = new Dictionary<uint, int>();
        for (int i = 0; i < data_.Length; ++i)
        {
            // Hashing passes uint.MaxValue as the second argument, and a caller's key matches only
            // if it is produced by PMath.CRC32.compute with that same argument.
            var strToHash_ = strBuffer_.Substring(data_[i].id.offset, data_[i].id.len);
            var crc_ = PMath.CRC32.compute (strToHash_, uint.MaxValue);
            keySlot_.Add(crc_, i);
        }
        
        // NotEditable makes Unity show the loaded table as read-only in the Inspector.
        hideFlags = HideFlags.NotEditable;
    }

    /// <summary>
    /// getId turns a hash back into the id text, returning null when the key is not in keySlot_.
    /// </summary>
    public string getId(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
        {
            ScriptableTableBase.StringType slotValue = data_[slot].id;
            return strBuffer_.Substring(slotValue.offset, slotValue.len);
        }
        return null;
    }
    /// <summary>
    /// These float getters return the stored value unchanged, with no clamping or unit conversion,
    /// and 0 for an unknown key.
    /// </summary>
    public float getTypeId(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
            return data_[slot].typeId;
        return 0;
    }
    public float getSpeed(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
            return data_[slot].speed;
        return 0;
    }
    public float getAccel(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
            return data_[slot].accel;
        return 0;
    }
    public float getAccelStart(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
            return data_[slot].accelStart;
        return 0;
    }
    /// <summary>
    /// speedMax is read independently of speed and accel; no getter combines them or checks them
    /// against each other.
    /// </summary>
    public float getSpeedMax(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
            return data_[slot].speedMax;
        return 0;
    }
    public float getLifeTime(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
            return data_[slot].lifeTime;
        return 0;
    }
    public float getRangeMax(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
            return data_[slot].rangeMax;
        return 0;
    }
    public float getRangeMin(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
            return data_[slot].rangeMin;
        return 0;
    }
    /// <summary>
    /// The decay ratios are raw table values; nothing here keeps a start value below its max or
    /// limits them to a range.
    /// </summary>
    public float getDecayStartRatio(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
            return data_[slot].decayStartRatio;
        return 0;
    }
    public float getDecayMaxRatio(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
            return data_[slot].decayMaxRatio;
        return 0;
    }
    public float getDecayBSTStartRatio(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
            return data_[slot].decayBSTStartRatio;
        return 0;
    }
    public float getDecayBSTEndRatio(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
            return data_[slot].decayBSTEndRatio;
        return 0;
    }
    public float getDecayBSTMaxRatio(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
            return data_[slot].decayBSTMaxRatio;
        return 0;
    }
    public float getCorrectRatio(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
            return data_[slot].correctRatio;
        return 0;
    }
    public float getCorrectAdd(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
            return data_[slot].correctAdd;
        return 0;
    }
    public float getCorrectMax(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
            return data_[slot].correctMax;
        return 0;
    }
    public float getCorrectStart(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
            return data_[slot].correctStart;
        return 0;
    }
    public float getCorrectTime(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
            return data_[slot].correctTime;
        return 0;
    }
    /// <summary>
    /// correctEndRange, correctAngleMax and the distance fields come back as stored floats; this
    /// table applies none of the limits they name.
    /// </summary>
    public float getCorrectEndRange(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
            return data_[slot].correctEndRange;
        return 0;
    }
    public float getCorrectAngleMax(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
            return data_[slot].correctAngleMax;
        return 0;
    }
    public float getCorrectDistMax(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
            return data_[slot].correctDistMax;
        return 0;
    }
    public float getCorrectDistDecay(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
            return data_[slot].correctDistDecay;
        return 0;
    }
    /// <summary>
    /// An unknown key reads as false, the same as a row that stores false.
    /// </summary>
    public bool getSatelliteAttach(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
            return data_[slot].satelliteAttach;
        return false;
    }
    /// <summary>
    /// An unknown key gives null, while a row whose node slice has length 0 gives an empty string,
    /// so the two cases stay distinguishable.
    /// </summary>
    public string getSatelliteNode(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
        {
            ScriptableTableBase.StringType slotValue = data_[slot].satelliteNode;
            return strBuffer_.Substring(slotValue.offset, slotValue.len);
        }
        return null;
    }
    /// <summary>
    /// Returns the row's stored float array, or null for an unknown key; its length is whatever the
    /// table holds, with no check here.
    /// </summary>
    public ParameterTable.IArray<float> getSatelliteOffset(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
            return data_[slot].satelliteOffset;
        return null;
    }
    public ParameterTable.IArray<float> getSatelliteAxis(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
            return data_[slot].satelliteAxis;
        return null;
    }
    /// <summary>
    /// The last two satellite getters follow the float pattern: the stored value, or 0 when the key
    /// is unknown.
    /// </summary>
    public float getSatelliteRadius(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
            return data_[slot].satelliteRadius;
        return 0;
    }
    public float getSatelliteAngleStart(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
            return data_[slot].satelliteAngleStart;
        return 0;
    }
}
