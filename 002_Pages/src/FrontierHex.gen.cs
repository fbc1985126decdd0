/*
 * Each row carries a grid x and y, lists of hex and buff ids, quest and script ids, level and
 * round offsets, display text, first-clear reward lists and unlock levels. Rows are deserialized
 * into data_, and string columns are stored as offset/len spans into strBuffer_. OnEnable hashes
 * each id with CRC32 into keySlot_, so every getter can turn a caller's hash into a row index with
 * one dictionary lookup. Text getters slice strBuffer_ on each call, array getters hand back the
 * stored field as an IArray, and scalar getters return the value. All of them fall back to null,
 * false or zero when the hash has no row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PMath;
using ParameterTable;
using ParameterTable.Internal;


public class Frontier_HexTable : ScriptableTableBase
{
    /// <summary>
    /// Row store for the table; the int stored in keySlot_ for a hash indexes into this array.
    /// </summary>
    [SerializeField] Frontier_HexTable.Data[] data_;

    [Serializable] struct Data
    {
        /// <summary>
        /// StringType fields are offset/len spans into strBuffer_; the UIntArray and ByteArray
        /// fields are read back through the IArray getters below.
        /// </summary>
        public StringType id; public int x; public int y; public int hexType; public int terminationHex; public UIntArray premiseHex; public ByteArray requireMapItems; public bool canGiveUp; public int giveUpCost; public UIntArray lockBuffs; public UIntArray unlockBuffs; public UIntArray clearBuffs; public StringType questId; public ushort recomLv; public short zakoLevelOffset; public short bossLevelOffset; public short zakoRoundOffset; public short bossRoundOffset; public uint zakoAttr; public uint bossAttr; public ushort supportType; public StringType beforeScriptId; public StringType afterScriptId; public StringType scenario; public uint hitokoeId; public bool showHitokoeAgain; public StringType name; public StringType desc; public uint mapId; public uint tips; public float sortPriority; public byte titleIndex; public UIntArray firstRewardCatalogIds; public UIntArray firstRewardCounts; public ByteArray itemHintIndexes; public int openPlayerLv; public int openPlayerMultiLv; public uint partId; public uint chapterId; public UIntArray buff;
    }

    public override string[] Keys
    {
        get 
        { 
            var keys = new string[Count];

            // Builds a new string array on each access, with one decoded id per row in data_
            // order.
            for (int i=0; i<data_.Length; ++i)
            {
                keys[i] = strBuffer_.Substring(data_[i].id.offset, data_[i].id.len);
            }

            return keys;
        }
    }

    public override int Count { get { return data_.Length; } }

    void OnEnable()
    {
        // With no rows there is nothing to index, so the method leaves before building keySlot_ or
        // changing hideFlags.
        if (data_ == null || data_.Length == 0)
        {
            return;
        }

        keySlot_ = new Dictionary<uint, int>(); 
        for (int i = 0; i < data_.Length; ++i)
        { 
            // Each row's id is decoded from strBuffer_ and then hashed; for example, an id stored
            // at offset 10 with len 4 is read as the four characters starting at index 10.
            var key = CRC32.compute(strBuffer_.Substring(data_[i].id.offset, data_[i].id.len), uint.MaxValue); 
            // Add rather than the indexer means a repeated hash throws ArgumentException instead
            // of silently keeping the later row.
            keySlot_.Add(key, i)
                ;
        }

        // Marks the loaded asset read-only in the Unity Inspector once the index exists.
        hideFlags = HideFlags.NotEditable;
    }
    /// <summary>
    /// Every getter follows one pattern: resolve the hash through keySlot_, then read the column
    /// from data_[idx].
    /// </summary>
    public string getId(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return strBuffer_.Substring(data_[idx].id.offset, data_[idx].id.len);
        }

        return null;
    }
    public int getX(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return data_[idx].x;
        }

        return 0;
    }
    public int getY(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return data_[idx].y;
        }

        return 0;
    }
    /// <summary>
    /// Returns the stored int untouched; any meaning of its values is decided by callers.
    /// </summary>
    public int getHexType(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return data_[idx].hexType;
        }

        return 0;
    }
    public int getTerminationHex(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return data_[idx].terminationHex;
        }

        return 0;
    }
    /// <summary>
    /// Returns the row's stored array field typed as IArray&lt;uint&gt;; null means the key was not
    /// found.
    /// </summary>
    public IArray<uint> getPremiseHex(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return data_[idx].premiseHex;
        }

        return null;
    }
    /// <summary>
    /// Same lookup, but the element type is byte; callers get null rather than an empty array for
    /// an unknown key.
    /// </summary>
    public IArray<byte> getRequireMapItems(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return data_[idx].requireMapItems;
        }

        return null;
    }
    /// <summary>
    /// False both for a missing key and for a row whose flag is false.
    /// </summary>
    public bool getCanGiveUp(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return data_[idx].canGiveUp;
        }

        return false;
    }
    /// <summary>
    /// Read independently of getCanGiveUp, so a cost is returned even when that flag is false.
    /// </summary>
    public int getGiveUpCost(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return data_[idx].giveUpCost;
        }

        return 0;
    }
    public IArray<uint> getLockBuffs(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return data_[idx].lockBuffs;
        }

        return null;
    }
    public IArray<uint> getUnlockBuffs(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return data_[idx].unlockBuffs;
        }

        return null;
    }
    public IArray<uint> getClearBuffs(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return data_[idx].clearBuffs;
        }

        return null;
    }
    /// <summary>
    /// Substring throws ArgumentOutOfRangeException if a stored offset plus len runs past
    /// strBuffer_, so the spans must match the buffer the table was built with.
    /// </summary>
    public string getQuestId(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return strBuffer_.Substring(data_[idx].questId.offset, data_[idx].questId.len);
        }

        return null;
    }
    public ushort getRecomLv(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return data_[idx].recomLv;
        }

        return 0;
    }
    /// <summary>
    /// Offsets are signed shorts, so a stored negative value comes back as is; a missing key also
    /// gives 0.
    /// </summary>
    public short getZakoLevelOffset(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return data_[idx].zakoLevelOffset;
        }

        return 0;
    }
    public short getBossLevelOffset(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return data_[idx].bossLevelOffset;
        }

        return 0;
    }
    public short getZakoRoundOffset(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return data_[idx].zakoRoundOffset;
        }

        return 0;
    }
    public short getBossRoundOffset(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return data_[idx].bossRoundOffset;
        }

        return 0;
    }
    public uint getZakoAttr(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return data_[idx].zakoAttr;
        }

        return 0;
    }
    public uint getBossAttr(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return data_[idx].bossAttr;
        }

        return 0;
    }
    public ushort getSupportType(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return data_[idx].supportType;
        }

        return 0;
    }
    /// <summary>
    /// Returns the span decoded from strBuffer_; a zero len gives an empty string, which differs
    /// from the null returned for a missing key.
    /// </summary>
    public string getBeforeScriptId(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return strBuffer_.Substring(data_[idx].beforeScriptId.offset, data_[idx].beforeScriptId.len);
        }

        return null;
    }
    public string getAfterScriptId(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return strBuffer_.Substring(data_[idx].afterScriptId.offset, data_[idx].afterScriptId.len);
        }

        return null;
    }
    public string getScenario(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return strBuffer_.Substring(data_[idx].scenario.offset, data_[idx].scenario.len);
        }

        return null;
    }
    /// <summary>
    /// Returns the stored uint; 0 doubles as the not-found result.
    /// </summary>
    public uint getHitokoeId(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return data_[idx].hitokoeId;
        }

        return 0;
    }
    public bool getShowHitokoeAgain(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return data_[idx].showHitokoeAgain;
        }

        return false;
    }
    public string getName(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return strBuffer_.Substring(data_[idx].name.offset, data_[idx].name.len);
        }

        return null;
    }
    public string getDesc(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return strBuffer_.Substring(data_[idx].desc.offset, data_[idx].desc.len);
        }

        return null;
    }
    public uint getMapId(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return data_[idx].mapId;
        }

        return 0;
    }
    public uint getTips(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return data_[idx].tips;
        }

        return 0;
    }
    /// <summary>
    /// Missing rows give 0f, so sorting by this value places unknown keys alongside rows stored
    /// with priority 0.
    /// </summary>
    public float getSortPriority(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return data_[idx].sortPriority;
        }

        return 0f;
    }
    public byte getTitleIndex(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return data_[idx].titleIndex;
        }

        return 0;
    }
    /// <summary>
    /// This list and getFirstRewardCounts are read from separate fields of the same row; nothing
    /// here ties their lengths together.
    /// </summary>
    public IArray<uint> getFirstRewardCatalogIds(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return data_[idx].firstRewardCatalogIds;
        }

        return null;
    }
    public IArray<uint> getFirstRewardCounts(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return data_[idx].firstRewardCounts;
        }

        return null;
    }
    public IArray<byte> getItemHintIndexes(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return data_[idx].itemHintIndexes;
        }

        return null;
    }
    /// <summary>
    /// Returns 0 for a missing key, the same value as a row stored with 0.
    /// </summary>
    public int getOpenPlayerLv(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return data_[idx].openPlayerLv;
        }

        return 0;
    }
    public int getOpenPlayerMultiLv(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return data_[idx].openPlayerMultiLv;
        }

        return 0;
    }
    public uint getPartId(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return data_[idx].partId;
        }

        return 0;
    }
    public uint getChapterId(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return data_[idx].chapterId;
        }

        return 0;
    }
    /// <summary>
    /// Last column of the row; like the other array getters, it returns null for an unknown hash.
    /// </summary>
    public IArray<uint> getBuff(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return data_[idx].buff;
        }

        return null;
    }
}
