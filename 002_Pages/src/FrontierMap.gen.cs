/*
 * Holds map rows with display text, audio and prefab names, give-up settings and costs, reward
 * lists for clear and complete, hint message ids, and six numbered item name and image pairs. Text
 * columns are offset/len spans into strBuffer_ and are decoded on each getter call, while numbers,
 * flags and IntArray or UIntArray lists are read straight from the row. OnEnable must fill
 * keySlot_, the map from a CRC32 of the id text to a row index, before any getter runs, because
 * each getter resolves its key there first. An unknown key returns null, false, 0 or 0f.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PMath;
using ParameterTable;
using ParameterTable.Internal;


public class Frontier_MapTable : ScriptableTableBase
{
    /// <summary>
    /// Serialized rows; keySlot_ stores positions in this array, so reordering data_ without
    /// rerunning OnEnable would point hashes at the wrong rows.
    /// </summary>
    [SerializeField] Frontier_MapTable.Data[] data_;

    [Serializable] struct Data
    {
        /// <summary>
        /// The itemName and itemImg columns come in numbered pairs from 0 to 5, each with its own
        /// getter rather than an indexed accessor.
        /// </summary>
        public StringType id; public float sortPriority; public byte titleIndex; public StringType msgTableName; public StringType name; public StringType bgm; public bool isFinalMap; public bool showTotalHexNum; public bool canGiveUp; public float giveUpGemCost; public float giveUpCost; public float subcontractRatio; public StringType bgPrefab; public uint frontierId; public UIntArray clearRewardCatalogIds; public IntArray clearRewardCounts; public UIntArray completeRewardCatalogIds; public IntArray completeRewardCounts; public uint tutoTipsId; public uint hitokoeId; public StringType hintMesIdFirst; public StringType hintMesIdClear; public StringType hintMesIdComplete; public StringType itemName0; public StringType itemImg0; public StringType itemName1; public StringType itemImg1; public StringType itemName2; public StringType itemImg2; public StringType itemName3; public StringType itemImg3; public StringType itemName4; public StringType itemImg4; public StringType itemName5; public StringType itemImg5;
    }

    public override string[] Keys
    {
        get 
        { 
            // Sized by Count, which is data_.Length, so each row fills exactly one slot.
            var keys = new string[Count];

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
        // An empty or absent data_ leaves keySlot_ and hideFlags as they were.
        if (data_ == null || data_.Length == 0)
        {
            return;
        }

        keySlot_ = new Dictionary<uint, int>(); 
        for (int i = 0; i < data_.Length; ++i)
        { 
            // The hash is taken over the decoded id text, so a caller asking for a map must pass
            // CRC32.compute of the same id with uint.MaxValue as the second argument.
            var key = CRC32.compute(strBuffer_.Substring(data_[i].id.offset, data_[i].id.len), uint.MaxValue); 
            // A second row with the same id hash makes Add throw, which stops indexing at that row
            // and skips the hideFlags line.
            keySlot_.Add(key, i)
                ;
        }

        // Sets the asset's flags to NotEditable, which blocks edits in the Unity Inspector.
        hideFlags = HideFlags.NotEditable;
    }
    /// <summary>
    /// Returns the id text itself, decoded again from strBuffer_; for a found row, its CRC32 with
    /// the same second argument equals the key passed in.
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
    /// Decodes the span again on each call rather than caching the string.
    /// </summary>
    public string getMsgTableName(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return strBuffer_.Substring(data_[idx].msgTableName.offset, data_[idx].msgTableName.len);
        }

        return null;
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
    /// <summary>
    /// Returns the bgm text span as stored; nothing here checks that it names an existing asset.
    /// </summary>
    public string getBgm(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return strBuffer_.Substring(data_[idx].bgm.offset, data_[idx].bgm.len);
        }

        return null;
    }
    /// <summary>
    /// False for an unknown key as well as for a row stored as false; check getId for null to tell
    /// them apart.
    /// </summary>
    public bool getIsFinalMap(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return data_[idx].isFinalMap;
        }

        return false;
    }
    public bool getShowTotalHexNum(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return data_[idx].showTotalHexNum;
        }

        return false;
    }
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
    /// giveUpGemCost and giveUpCost are separate float columns, and neither getter consults
    /// getCanGiveUp.
    /// </summary>
    public float getGiveUpGemCost(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return data_[idx].giveUpGemCost;
        }

        return 0f;
    }
    public float getGiveUpCost(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return data_[idx].giveUpCost;
        }

        return 0f;
    }
    /// <summary>
    /// Returned as stored; no clamping happens here, so a ratio outside 0 to 1 passes through
    /// unchanged.
    /// </summary>
    public float getSubcontractRatio(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return data_[idx].subcontractRatio;
        }

        return 0f;
    }
    /// <summary>
    /// Decodes the bgPrefab span; a missing key gives null, so a caller loading a prefab from it
    /// must test for null first.
    /// </summary>
    public string getBgPrefab(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return strBuffer_.Substring(data_[idx].bgPrefab.offset, data_[idx].bgPrefab.len);
        }

        return null;
    }
    /// <summary>
    /// Returns the stored frontierId number; this table holds no link to any other table.
    /// </summary>
    public uint getFrontierId(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return data_[idx].frontierId;
        }

        return 0;
    }
    /// <summary>
    /// Returns the stored UIntArray through IArray&lt;uint&gt;, or null when the key has no row.
    /// </summary>
    public IArray<uint> getClearRewardCatalogIds(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return data_[idx].clearRewardCatalogIds;
        }

        return null;
    }
    /// <summary>
    /// Counts are IntArray, which is signed, while the catalog ids beside them are UIntArray; the
    /// two lists are separate fields with no length check here.
    /// </summary>
    public IArray<int> getClearRewardCounts(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return data_[idx].clearRewardCounts;
        }

        return null;
    }
    /// <summary>
    /// Same shape as the clear reward pair, read from the complete reward fields of the row.
    /// </summary>
    public IArray<uint> getCompleteRewardCatalogIds(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return data_[idx].completeRewardCatalogIds;
        }

        return null;
    }
    public IArray<int> getCompleteRewardCounts(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return data_[idx].completeRewardCounts;
        }

        return null;
    }
    /// <summary>
    /// 0 is returned for a missing key, so a stored id of 0 cannot be told apart from a missing row
    /// without getId.
    /// </summary>
    public uint getTutoTipsId(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return data_[idx].tutoTipsId;
        }

        return 0;
    }
    public uint getHitokoeId(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return data_[idx].hitokoeId;
        }

        return 0;
    }
    /// <summary>
    /// The three hint message getters each decode their own span; a zero len yields an empty
    /// string, not null.
    /// </summary>
    public string getHintMesIdFirst(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return strBuffer_.Substring(data_[idx].hintMesIdFirst.offset, data_[idx].hintMesIdFirst.len);
        }

        return null;
    }
    public string getHintMesIdClear(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return strBuffer_.Substring(data_[idx].hintMesIdClear.offset, data_[idx].hintMesIdClear.len);
        }

        return null;
    }
    public string getHintMesIdComplete(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return strBuffer_.Substring(data_[idx].hintMesIdComplete.offset, data_[idx].hintMesIdComplete.len);
        }

        return null;
    }
    /// <summary>
    /// Pair 0 of the six item slots; getItemImg0 reads the matching image span from the same row.
    /// </summary>
    public string getItemName0(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return strBuffer_.Substring(data_[idx].itemName0.offset, data_[idx].itemName0.len);
        }

        return null;
    }
    public string getItemImg0(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return strBuffer_.Substring(data_[idx].itemImg0.offset, data_[idx].itemImg0.len);
        }

        return null;
    }
    public string getItemName1(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return strBuffer_.Substring(data_[idx].itemName1.offset, data_[idx].itemName1.len);
        }

        return null;
    }
    public string getItemImg1(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return strBuffer_.Substring(data_[idx].itemImg1.offset, data_[idx].itemImg1.len);
        }

        return null;
    }
    public string getItemName2(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return strBuffer_.Substring(data_[idx].itemName2.offset, data_[idx].itemName2.len);
        }

        return null;
    }
    public string getItemImg2(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return strBuffer_.Substring(data_[idx].itemImg2.offset, data_[idx].itemImg2.len);
        }

        return null;
    }
    public string getItemName3(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return strBuffer_.Substring(data_[idx].itemName3.offset, data_[idx].itemName3.len);
        }

        return null;
    }
    public string getItemImg3(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return strBuffer_.Substring(data_[idx].itemImg3.offset, data_[idx].itemImg3.len);
        }

        return null;
    }
    public string getItemName4(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return strBuffer_.Substring(data_[idx].itemName4.offset, data_[idx].itemName4.len);
        }

        return null;
    }
    public string getItemImg4(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return strBuffer_.Substring(data_[idx].itemImg4.offset, data_[idx].itemImg4.len);
        }

        return null;
    }
    public string getItemName5(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return strBuffer_.Substring(data_[idx].itemName5.offset, data_[idx].itemName5.len);
        }

        return null;
    }
    /// <summary>
    /// Last of the six numbered pairs; adding a seventh would need both a new Data field and a new
    /// getter pair.
    /// </summary>
    public string getItemImg5(uint key)
    {
        int idx;
        if (keySlot_.TryGetValue(key, out idx))
        {
            return strBuffer_.Substring(data_[idx].itemImg5.offset, data_[idx].itemImg5.len);
        }

        return null;
    }
}
