/*
 * Serves shot event rows looked up by a CRC32 hash of each row's id text; each row is a long
 * record of timing, motion, freeze, bullet, deviation, charge and recoil settings. OnEnable must
 * run first: it hashes each id, taken as a span of strBuffer_, and stores hash-to-row-index pairs
 * in keySlot_. Every getter resolves the caller's hash through keySlot_ and returns one field of
 * that row, or null, 0, 0f or false when the hash is missing. Scalar and numeric-array fields come
 * back as stored, while string spans and string-array spans are cut from strBuffer_ on each call.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using PMath;

public class ShoteventTable : ScriptableTableBase
{
    /// <summary>
    /// One serialized row. StringType and StringArray entries hold offset and len spans into
    /// strBuffer_, while UIntArray and FloatArray hold numbers directly; bytes, floats and bools
    /// are read back unchanged.
    /// </summary>
    [System.Serializable]
    struct Data
    {
        public StringType id;
        public byte commandType;
        public float eventTiming;
        public byte eventType;
        public byte justType;
        public byte varId;
        public StringType effectId;
        public UIntArray seIds;
        public StringArray motionIds;
        public float motionSpeed;
        public FloatArray motionSpeeds;
        public bool motionFirst;
        public float stamina;
        public float attach;
        public StringArray nodes;
        public float freeze;
        public bool forceFreeze;
        public float actionFreeze;
        public byte shotType;
        public byte fixForward;
        public float interval;
        public float count;
        public byte axisType;
        public float angle;
        public float angleEnd;
        public FloatArray bulletOffset;
        public FloatArray nodeOffset;
        public float owLimitAngle;
        public float deviDistMax;
        public float deviDistDecay;
        public float deviSpeedMax;
        public float deviSpeedDecay;
        public FloatArray randomNodeOffset;
        public byte attachLookTarget;
        public byte bulletAngleType;
        public FloatArray bulletAngleParams;
        public float skillPointRatio;
        public byte skillPointFirst;
        public float useEnergy;
        public float chargeTime;
        public bool moveEnd;
        public float justRange;
        public float recoilType;
        public float recoilForce;
        public float cancelTime;
        public float poolSize;
        public FloatArray extra;
    }

    [SerializeField]
    private Data[] data_;

    /// <summary>
    /// Builds a fresh array of all ids in row order on every read, so each read allocates; index i
    /// matches the slot keySlot_ stores for that id.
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

    /// <summary>
    /// Reads data_.Length directly, so it equals the number of rows and the length of Keys.
    /// </summary>
    public override int Count
    {
        get { return data_.Length; }
    }


    /// <summary>
    /// Unity calls this when the asset is enabled; it must finish before any get method is used,
    /// because all of them read keySlot_.
    /// </summary>
    private void OnEnable()
    {
        // An empty or null data_ skips the rebuild and leaves keySlot_ as it was.
        if (data_ == null || data_.Length == 0) return;

        keySlot_ = new Dictionary<uint, int>();

        for (var i = 0; i < data_.Length; ++i)
        {
            // The hash seed uint.MaxValue must match the one callers use. Add throws on a repeated
            // hash, so two rows with the same id, or ids whose hashes collide, stop the map from
            // being built past that row.
            var crc32 = CRC32.compute(strBuffer_.Substring(data_[i].id.offset, data_[i].id.len), uint.MaxValue);
            keySlot_.Add(crc32, i);
        }
        // Reached only when every id was added; it marks the asset as not editable in the
        // Inspector.
        hideFlags = HideFlags.NotEditable;
    }

    /// <summary>
    /// Returns a newly cut substring, or null when the hash is absent; passing the hash of a known
    /// id gives that id's text back.
    /// </summary>
    public string getId( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return strBuffer_.Substring( data_[slot].id.offset, data_[slot].id.len );
        }
        return null;
    }

    /// <summary>
    /// Byte getters return 0 on a miss, which cannot be told apart from a stored 0.
    /// </summary>
    public byte getCommandType( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return data_[slot].commandType;
        }
        return (byte)0;
    }

    public float getEventTiming( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return data_[slot].eventTiming;
        }
        return 0f;
    }

    public byte getEventType( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return data_[slot].eventType;
        }
        return (byte)0;
    }

    public byte getJustType( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return data_[slot].justType;
        }
        return (byte)0;
    }

    public byte getVarId( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return data_[slot].varId;
        }
        return (byte)0;
    }

    /// <summary>
    /// Uses the same span lookup as getId but on effectId; an empty span yields an empty string,
    /// while a missing row yields null.
    /// </summary>
    public string getEffectId( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return strBuffer_.Substring( data_[slot].effectId.offset, data_[slot].effectId.len );
        }
        return null;
    }

    /// <summary>
    /// Returns the stored UIntArray directly as an IArray&lt;uint&gt;; no conversion happens
    /// because these ids are numbers, not spans.
    /// </summary>
    public ParameterTable.IArray<uint> getSeIds( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return data_[slot].seIds;
        }
        return null;
    }

    /// <summary>
    /// Each call maps every span in motionIds to a substring through LINQ and wraps the new array
    /// in CSharpArray, so it allocates on every call. For example, two spans give a two-element
    /// string array in the same order.
    /// </summary>
    public ParameterTable.IArray<string> getMotionIds( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return new ParameterTable.CSharpArray<string>(data_[slot].motionIds.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray() );
        }
        return null;
    }

    /// <summary>
    /// A single speed value, separate from the per-entry motionSpeeds array below; a miss gives 0f.
    /// </summary>
    public float getMotionSpeed( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return data_[slot].motionSpeed;
        }
        return 0f;
    }

    /// <summary>
    /// Unlike getMotionIds, no new array is built here: the row's stored FloatArray is returned as
    /// the interface.
    /// </summary>
    public ParameterTable.IArray<float> getMotionSpeeds( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return data_[slot].motionSpeeds;
        }
        return null;
    }

    /// <summary>
    /// Bool getters return false on a miss.
    /// </summary>
    public bool getMotionFirst( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return data_[slot].motionFirst;
        }
        return false;
    }

    public float getStamina( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return data_[slot].stamina;
        }
        return 0f;
    }

    public float getAttach( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return data_[slot].attach;
        }
        return 0f;
    }

    /// <summary>
    /// Converted the same way as getMotionIds: every span in nodes becomes a fresh string in a new
    /// CSharpArray.
    /// </summary>
    public ParameterTable.IArray<string> getNodes( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return new ParameterTable.CSharpArray<string>(data_[slot].nodes.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray() );
        }
        return null;
    }

    public float getFreeze( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return data_[slot].freeze;
        }
        return 0f;
    }

    public bool getForceFreeze( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return data_[slot].forceFreeze;
        }
        return false;
    }

    public float getActionFreeze( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return data_[slot].actionFreeze;
        }
        return 0f;
    }

    public byte getShotType( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return data_[slot].shotType;
        }
        return (byte)0;
    }

    public byte getFixForward( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return data_[slot].fixForward;
        }
        return (byte)0;
    }

    public float getInterval( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return data_[slot].interval;
        }
        return 0f;
    }

    /// <summary>
    /// count is stored and returned as a float, not an integer; a miss gives 0f.
    /// </summary>
    public float getCount( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return data_[slot].count;
        }
        return 0f;
    }

    public byte getAxisType( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return data_[slot].axisType;
        }
        return (byte)0;
    }

    /// <summary>
    /// angle and angleEnd are separate floats; each getter returns 0f when the hash is missing.
    /// </summary>
    public float getAngle( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return data_[slot].angle;
        }
        return 0f;
    }

    public float getAngleEnd( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return data_[slot].angleEnd;
        }
        return 0f;
    }

    /// <summary>
    /// Float array getters return the stored FloatArray or null, so callers must handle null before
    /// reading elements.
    /// </summary>
    public ParameterTable.IArray<float> getBulletOffset( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return data_[slot].bulletOffset;
        }
        return null;
    }

    public ParameterTable.IArray<float> getNodeOffset( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return data_[slot].nodeOffset;
        }
        return null;
    }

    public float getOwLimitAngle( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return data_[slot].owLimitAngle;
        }
        return 0f;
    }

    /// <summary>
    /// The four devi getters read separate float fields through the same lookup; none of them
    /// checks or clamps the stored values.
    /// </summary>
    public float getDeviDistMax( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return data_[slot].deviDistMax;
        }
        return 0f;
    }

    public float getDeviDistDecay( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return data_[slot].deviDistDecay;
        }
        return 0f;
    }

    public float getDeviSpeedMax( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return data_[slot].deviSpeedMax;
        }
        return 0f;
    }

    public float getDeviSpeedDecay( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return data_[slot].deviSpeedDecay;
        }
        return 0f;
    }

    public ParameterTable.IArray<float> getRandomNodeOffset( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return data_[slot].randomNodeOffset;
        }
        return null;
    }

    public byte getAttachLookTarget( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return data_[slot].attachLookTarget;
        }
        return (byte)0;
    }

    public byte getBulletAngleType( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return data_[slot].bulletAngleType;
        }
        return (byte)0;
    }

    public ParameterTable.IArray<float> getBulletAngleParams( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return data_[slot].bulletAngleParams;
        }
        return null;
    }

    public float getSkillPointRatio( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return data_[slot].skillPointRatio;
        }
        return 0f;
    }

    /// <summary>
    /// skillPointFirst is stored as a byte, not a bool, so a miss returns 0 rather than false.
    /// </summary>
    public byte getSkillPointFirst( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return data_[slot].skillPointFirst;
        }
        return (byte)0;
    }

    public float getUseEnergy( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return data_[slot].useEnergy;
        }
        return 0f;
    }

    public float getChargeTime( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return data_[slot].chargeTime;
        }
        return 0f;
    }

    /// <summary>
    /// moveEnd is a bool; an absent key returns false, the same as a stored false.
    /// </summary>
    public bool getMoveEnd( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return data_[slot].moveEnd;
        }
        return false;
    }

    public float getJustRange( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return data_[slot].justRange;
        }
        return 0f;
    }

    public float getRecoilType( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return data_[slot].recoilType;
        }
        return 0f;
    }

    public float getRecoilForce( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return data_[slot].recoilForce;
        }
        return 0f;
    }

    public float getCancelTime( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return data_[slot].cancelTime;
        }
        return 0f;
    }

    /// <summary>
    /// poolSize is a float too, so any caller that uses it as a count must convert it itself.
    /// </summary>
    public float getPoolSize( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return data_[slot].poolSize;
        }
        return 0f;
    }

    /// <summary>
    /// The last row field; returns the stored FloatArray, or null when the hash is missing.
    /// </summary>
    public ParameterTable.IArray<float> getExtra( uint key )
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot)) {
            return data_[slot].extra;
        }
        return null;
    }

}
