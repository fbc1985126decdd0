/*
 * Read-only stage table whose rows are looked up by the CRC32 of an id string. OnEnable builds
 * keySlot_, mapping each id's CRC32 (seed 0xFFFFFFFF) to its row index, and every getter depends
 * on it having run. String fields and string arrays are stored as offset and length pairs into the
 * inherited strBuffer_ and are sliced out on each call. Numeric fields and arrays are returned
 * from the row as they are. A missing key yields null for strings and arrays, 0 for numbers and
 * false for bools.
 */
using System;
using System.Linq;
using System.Collections.Generic;

public class Stage_Data_Table : ScriptableTableBase
{
    /// <summary>
    /// Serialized rows; index i here matches Keys[i] and the value that keySlot_ holds for that
    /// row's id.
    /// </summary>
    [UnityEngine.SerializeField]
    private Data[] data_;

    /// <summary>
    /// Built fresh on every read by slicing each row's id out of strBuffer_, in row order.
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

    /// <summary>
    /// Builds the index that every getter reads, so lookups find no row until this has completed.
    /// </summary>
    void OnEnable()
    {
        // A null or empty row array ends here without building keySlot_ or setting hideFlags.
        if (data_ == null || data_.Length == 0)
        {
            return;
        }

        keySlot_ = new Dictionary<uint, int>();

        for (int index = 0; index < data_.Length; ++index)
        {
            // Key example: for an id whose text sits at offset 40 with len 6 in strBuffer_, the
            // key is the CRC32 of strBuffer_.Substring(40, 6) with seed 0xFFFFFFFF. Add throws on
            // a repeated CRC32, so duplicate or colliding ids stop the build at that row.
            var key = PMath.CRC32.compute(strBuffer_.Substring(data_[index].id.offset, data_[index].id.len), 0xFFFFFFFF);
            keySlot_.Add(key, index);
        }

        // Locks the asset against editing in the inspector after indexing.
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
    /// Returns 0 on a missing key, which cannot be told apart from a row whose clientVersion is 0.
    /// The other numeric getters behave the same way.
    /// </summary>
    public int getClientVersion(uint key)
    {
        int index = -1;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].clientVersion;
        }
        return 0;
    }

    public ParameterTable.IArray<uint> getAdditional(uint key)
    {
        int index = -1;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].additional;
        }
        return null;
    }

    public byte getStageType(uint key)
    {
        int index = -1;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].stageType;
        }
        return 0;
    }

    public sbyte getHighDifficulty(uint key)
    {
        int index = -1;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].highDifficulty;
        }
        return 0;
    }

    /// <summary>
    /// A missing key gives false, the same result as a stored false.
    /// </summary>
    public bool getIsPractice(uint key)
    {
        int index = -1;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].isPractice;
        }
        return false;
    }

    public sbyte getStageStartDemoNum(uint key)
    {
        int index = -1;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].stageStartDemoNum;
        }
        return 0;
    }

    public sbyte getStageDemoType(uint key)
    {
        int index = -1;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].stageDemoType;
        }
        return 0;
    }

    public sbyte getAreaResultDemoNum(uint key)
    {
        int index = -1;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].areaResultDemoNum;
        }
        return 0;
    }

    /// <summary>
    /// Slices ctalk_condition out of strBuffer_. A stored len of 0 gives an empty string, while a
    /// missing key gives null.
    /// </summary>
    public string getCtalk_condition(uint key)
    {
        int index = -1;
        if (keySlot_.TryGetValue(key, out index))
        {
            ScriptableTableBase.StringType field = data_[index].ctalk_condition;
            return strBuffer_.Substring(field.offset, field.len);
        }
        return null;
    }

    public int getStageTimeScore(uint key)
    {
        int index = -1;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].stageTimeScore;
        }
        return 0;
    }

    public byte getAreaNum(uint key)
    {
        int index = -1;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].areaNum;
        }
        return 0;
    }

    /// <summary>
    /// Returns the row's byte array without building a new one, unlike getScriptFiles.
    /// </summary>
    public ParameterTable.IArray<byte> getMode(uint key)
    {
        int index = -1;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].mode;
        }
        return null;
    }

    /// <summary>
    /// Allocates a new string array on each call, with one Substring per entry of scriptFiles, in
    /// stored order.
    /// </summary>
    public ParameterTable.IArray<string> getScriptFiles(uint key)
    {
        int index = -1;
        if (keySlot_.TryGetValue(key, out index))
        {
            return new ParameterTable.CSharpArray<string>(data_[index].scriptFiles.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray());
        }
        return null;
    }

    /// <summary>
    /// conditionArgNum1 and conditionArgNum2 are read separately, and nothing here ties their
    /// lengths to each other or to conditionArgStr1.
    /// </summary>
    public ParameterTable.IArray<float> getConditionArgNum1(uint key)
    {
        int index = -1;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].conditionArgNum1;
        }
        return null;
    }

    public ParameterTable.IArray<float> getConditionArgNum2(uint key)
    {
        int index = -1;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].conditionArgNum2;
        }
        return null;
    }

    public ParameterTable.IArray<string> getConditionArgStr1(uint key)
    {
        int index = -1;
        if (keySlot_.TryGetValue(key, out index))
        {
            return new ParameterTable.CSharpArray<string>(data_[index].conditionArgStr1.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray());
        }
        return null;
    }

    public ParameterTable.IArray<byte> getZakoLevel(uint key)
    {
        int index = -1;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].zakoLevel;
        }
        return null;
    }

    public ParameterTable.IArray<byte> getBossLevel(uint key)
    {
        int index = -1;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].bossLevel;
        }
        return null;
    }

    public ParameterTable.IArray<byte> getZakoRound(uint key)
    {
        int index = -1;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].zakoRound;
        }
        return null;
    }

    public ParameterTable.IArray<byte> getBossRound(uint key)
    {
        int index = -1;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].bossRound;
        }
        return null;
    }

    public ParameterTable.IArray<uint> getMap(uint key)
    {
        int index = -1;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].map;
        }
        return null;
    }

    /// <summary>
    /// Uses the same per-call slicing as getScriptFiles, applied to the entries of wave.
    /// </summary>
    public ParameterTable.IArray<string> getWave(uint key)
    {
        int index = -1;
        if (keySlot_.TryGetValue(key, out index))
        {
            return new ParameterTable.CSharpArray<string>(data_[index].wave.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray());
        }
        return null;
    }

    public ParameterTable.IArray<byte> getWeakAttr(uint key)
    {
        int index = -1;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].weakAttr;
        }
        return null;
    }

    public ParameterTable.IArray<string> getBgm(uint key)
    {
        int index = -1;
        if (keySlot_.TryGetValue(key, out index))
        {
            return new ParameterTable.CSharpArray<string>(data_[index].bgm.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray());
        }
        return null;
    }

    public string getResultBgm(uint key)
    {
        int index = -1;
        if (keySlot_.TryGetValue(key, out index))
        {
            ScriptableTableBase.StringType field = data_[index].resultBgm;
            return strBuffer_.Substring(field.offset, field.len);
        }
        return null;
    }

    /// <summary>
    /// One serialized row; its string-typed members hold an offset and len into strBuffer_, not
    /// text.
    /// </summary>
    [Serializable]
    private struct Data
    {
        public ScriptableTableBase.StringType id;
        public int clientVersion;
        public ScriptableTableBase.UIntArray additional;
        public byte stageType;
        public sbyte highDifficulty;
        public bool isPractice;
        public sbyte stageStartDemoNum;
        public sbyte stageDemoType;
        public sbyte areaResultDemoNum;
        public ScriptableTableBase.StringType ctalk_condition;
        public int stageTimeScore;
        public byte areaNum;
        public ScriptableTableBase.ByteArray mode;
        public ScriptableTableBase.StringArray scriptFiles;
        public ScriptableTableBase.FloatArray conditionArgNum1;
        public ScriptableTableBase.FloatArray conditionArgNum2;
        public ScriptableTableBase.StringArray conditionArgStr1;
        public ScriptableTableBase.ByteArray zakoLevel;
        public ScriptableTableBase.ByteArray bossLevel;
        public ScriptableTableBase.ByteArray zakoRound;
        public ScriptableTableBase.ByteArray bossRound;
        public ScriptableTableBase.UIntArray map;
        public ScriptableTableBase.StringArray wave;
        public ScriptableTableBase.ByteArray weakAttr;
        public ScriptableTableBase.StringArray bgm;
        public ScriptableTableBase.StringType resultBgm;
    }
}
