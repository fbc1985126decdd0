/*
 * Stores per-row increase values keyed by a string id that lives in strBuffer_. OnEnable builds
 * keySlot_ from the CRC32 hash (seed uint.MaxValue) of each id, and every getter resolves its key
 * through that map before reading one field. Scalar getters return 0 and array or string getters
 * return null when the key has no row.
 */
using System;
using System.Collections.Generic;
using PMath;
using ParameterTable;
using UnityEngine;

public class Weapon_GradeupTable : ScriptableTableBase
{
    [SerializeField]
    Data[]
    	data_;

    /// <summary>
    /// The four stat increases are bytes, so they range from 0 to 255. The long and short attack
    /// values are ints, and the two attribute lists are IntArray values returned as they are.
    /// </summary>
    [Serializable]
    struct Data
    {
    	public StringType id;
    	public uint targetGradeupType;
    	public byte targetRarity;
    	public byte gradeupHp;
    	public byte gradeupAtk;
    	public byte gradeupDef;
    	public byte gradeupSpd;
    	public int gradeupLongAtk;
    	public IntArray gradeupLongAttr;
    	public int gradeupShortAtk;
    	public IntArray gradeupShortAttr;
    }

	public override string[] Keys
	{
		get {
		    string[]
		    	keys = new string[Count];
		    for (int i = 0; i < data_.Length; ++i) {
		        keys[i] = strBuffer_.Substring(data_[i].id.offset, data_[i].id.len);
		    }
		    return keys;
		}
	}

	public override int Count { get { return data_.Length; } }

    void OnEnable()
    {
        if (data_ == null || data_.Length == 0) {
            return;
        }

        keySlot_ = new Dictionary<uint, int>();
        for (int i = 0; i < data_.Length; ++i)
        {
            uint hash = CRC32.compute(strBuffer_.Substring(data_[i].id.offset, data_[i].id.len), uint.MaxValue);
            // Dictionary.Add throws on a repeated hash, which stops the mapping part way through
            // and leaves hideFlags unset.
            keySlot_.Add(hash, i);
        }
        hideFlags = HideFlags.NotEditable;
    }

    public string getId(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            var t = data_[i].id;
            return strBuffer_.Substring(t.offset, t.len);
        }
        return null;
    }

    public uint getTargetGradeupType(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            return data_[i].targetGradeupType;
        }
        return 0;
    }

    public byte getTargetRarity(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            return data_[i].targetRarity;
        }
        return 0;
    }

    /// <summary>
    /// The byte is returned unchanged. Any scaling or addition to a stat happens in the caller.
    /// </summary>
    public byte getGradeupHp(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            return data_[i].gradeupHp;
        }
        return 0;
    }

    public byte getGradeupAtk(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            return data_[i].gradeupAtk;
        }
        return 0;
    }

    public byte getGradeupDef(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            return data_[i].gradeupDef;
        }
        return 0;
    }

    public byte getGradeupSpd(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            return data_[i].gradeupSpd;
        }
        return 0;
    }

    public int getGradeupLongAtk(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            return data_[i].gradeupLongAtk;
        }
        return 0;
    }

    /// <summary>
    /// Returns the row's stored int list as IArray&lt;int&gt;, or null on a missing key. How its
    /// entries line up with attributes is decided by the data.
    /// </summary>
    public IArray<int> getGradeupLongAttr(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            return data_[i].gradeupLongAttr;
        }
        return null;
    }

    public int getGradeupShortAtk(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            return data_[i].gradeupShortAtk;
        }
        return 0;
    }

    /// <summary>
    /// Same lookup as getGradeupLongAttr, reading the short-range list and returning null when the
    /// key is absent.
    /// </summary>
    public IArray<int> getGradeupShortAttr(uint key)
    {
        int
        	i = -1;
        if(keySlot_.TryGetValue(key, out i)) {
            return data_[i].gradeupShortAttr;
        }
        return null;
    }

}
