/*
 * Holds one card definition per id: a mission string, a float size, twelve prize tiers each given
 * as two uint lists, a banner string, a sbyte list and four prefab strings. OnEnable indexes rows
 * by the PMath.CRC32 hash of their id into keySlot_, and each getter resolves a key through that
 * map to one column of the row. String columns are sliced out of strBuffer_ on every call, while
 * list columns are handed back as IArray values. A miss gives null, or 0 for the size.
 */
using System;
using UnityEngine;
using PMath;

public class Bingo_CardTable : ScriptableTableBase
{
    [SerializeField]
    Data[] data_;
    public Bingo_CardTable()
    {
    }

    /// <summary>
    /// Keys allocates a new array on each read, so callers that need it often should keep the
    /// result; entry i is the id of data_[i].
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

    /// <summary>
    /// Runs when Unity enables the asset; every getter depends on the keySlot_ built here, so none
    /// of them may be called before it.
    /// </summary>
    void OnEnable()
    {
        // If data_ is null or empty, execution stops here, keySlot_ is not built and hideFlags
        // stays unchanged.
        if (data_ == null || data_.Length == 0) return;

        keySlot_ = new System.Collections.Generic.Dictionary<uint, int>();
        for (int i = 0; i < data_.Length; ++i)
        {
            // The key for row i is the hash of its id text with seed uint.MaxValue; a caller
            // looking up a card must hash the id string in exactly this way.
            var val = strBuffer_.Substring(data_[i].id.offset, data_[i].id.len);
            var hash = PMath.CRC32.compute(val, uint.MaxValue);
            // Add rejects a hash that is already present, so card ids must be unique and must not
            // share a hash, or enabling throws.
            keySlot_.Add(hash, i);
        }

        // Setting NotEditable after indexing keeps the rows from being changed in the inspector;
        // an edited id would not be re-hashed until the next enable.
        hideFlags = HideFlags.NotEditable;
    }

    /// <summary>
    /// Hashing and slicing undo each other here: passing the hash of an id returns that same id
    /// text, so getId can confirm that a key exists before other getters are read.
    /// </summary>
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
    /// Like every string getter in this table, this makes a new substring of strBuffer_ from the
    /// stored offset and length; for offset 40 and len 6 it returns the six characters starting at
    /// index 40.
    /// </summary>
    public string getCardMission(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            var param = data_[index].cardMission;
            return strBuffer_.Substring(param.offset, param.len);
        }
        else
        {
            return null;
        }

    }

    /// <summary>
    /// A miss gives 0, which a caller can't tell apart from a card stored with size 0.
    /// </summary>
    public float getCardSize(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].cardSize;
        }
        else
        {
            return 0;
        }

    }

    /// <summary>
    /// Tier 1 is stored as two separate uint lists in the same row, this one and prize1Counts;
    /// neither getter checks the lists against each other, so any matching of their lengths depends
    /// on the data.
    /// </summary>
    public ParameterTable.IArray<uint> getPrize1CatalogIds(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].prize1CatalogIds;
        }
        else
        {
            return null;
        }

    }

    /// <summary>
    /// Returns null for an unknown key, so a caller that pairs this with getPrize1CatalogIds gets
    /// null from both on a miss.
    /// </summary>
    public ParameterTable.IArray<uint> getPrize1Counts(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].prize1Counts;
        }
        else
        {
            return null;
        }

    }

    /// <summary>
    /// Tiers 2 to 12 repeat the tier 1 pattern field for field, and only the column read changes;
    /// for example, getPrize7Counts reads data_[index].prize7Counts.
    /// </summary>
    public ParameterTable.IArray<uint> getPrize2CatalogIds(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].prize2CatalogIds;
        }
        else
        {
            return null;
        }

    }

    public ParameterTable.IArray<uint> getPrize2Counts(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].prize2Counts;
        }
        else
        {
            return null;
        }

    }

    public ParameterTable.IArray<uint> getPrize3CatalogIds(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].prize3CatalogIds;
        }
        else
        {
            return null;
        }

    }

    public ParameterTable.IArray<uint> getPrize3Counts(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].prize3Counts;
        }
        else
        {
            return null;
        }

    }

    public ParameterTable.IArray<uint> getPrize4CatalogIds(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].prize4CatalogIds;
        }
        else
        {
            return null;
        }

    }

    public ParameterTable.IArray<uint> getPrize4Counts(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].prize4Counts;
        }
        else
        {
            return null;
        }

    }

    public ParameterTable.IArray<uint> getPrize5CatalogIds(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].prize5CatalogIds;
        }
        else
        {
            return null;
        }

    }

    public ParameterTable.IArray<uint> getPrize5Counts(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].prize5Counts;
        }
        else
        {
            return null;
        }

    }

    public ParameterTable.IArray<uint> getPrize6CatalogIds(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].prize6CatalogIds;
        }
        else
        {
            return null;
        }

    }

    public ParameterTable.IArray<uint> getPrize6Counts(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].prize6Counts;
        }
        else
        {
            return null;
        }

    }

    public ParameterTable.IArray<uint> getPrize7CatalogIds(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].prize7CatalogIds;
        }
        else
        {
            return null;
        }

    }

    public ParameterTable.IArray<uint> getPrize7Counts(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].prize7Counts;
        }
        else
        {
            return null;
        }

    }

    public ParameterTable.IArray<uint> getPrize8CatalogIds(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].prize8CatalogIds;
        }
        else
        {
            return null;
        }

    }

    public ParameterTable.IArray<uint> getPrize8Counts(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].prize8Counts;
        }
        else
        {
            return null;
        }

    }

    public ParameterTable.IArray<uint> getPrize9CatalogIds(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].prize9CatalogIds;
        }
        else
        {
            return null;
        }

    }

    public ParameterTable.IArray<uint> getPrize9Counts(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].prize9Counts;
        }
        else
        {
            return null;
        }

    }

    /// <summary>
    /// Tiers run to 12 with no shared indexer, so adding another tier means a new field pair in
    /// Data plus two more getters.
    /// </summary>
    public ParameterTable.IArray<uint> getPrize10CatalogIds(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].prize10CatalogIds;
        }
        else
        {
            return null;
        }

    }

    public ParameterTable.IArray<uint> getPrize10Counts(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].prize10Counts;
        }
        else
        {
            return null;
        }

    }

    public ParameterTable.IArray<uint> getPrize11CatalogIds(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].prize11CatalogIds;
        }
        else
        {
            return null;
        }

    }

    public ParameterTable.IArray<uint> getPrize11Counts(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].prize11Counts;
        }
        else
        {
            return null;
        }

    }

    public ParameterTable.IArray<uint> getPrize12CatalogIds(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].prize12CatalogIds;
        }
        else
        {
            return null;
        }

    }

    public ParameterTable.IArray<uint> getPrize12Counts(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].prize12Counts;
        }
        else
        {
            return null;
        }

    }

    /// <summary>
    /// banner, like the prefab strings below, is an offset and length into strBuffer_ that is
    /// resolved again on each call.
    /// </summary>
    public string getBanner(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            var param = data_[index].banner;
            return strBuffer_.Substring(param.offset, param.len);
        }
        else
        {
            return null;
        }

    }

    /// <summary>
    /// lossLeaders is a sbyte list, so its values range from -128 to 127; null comes back when the
    /// key has no row.
    /// </summary>
    public ParameterTable.IArray<sbyte> getLossLeaders(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            return data_[index].lossLeaders;
        }
        else
        {
            return null;
        }

    }

    /// <summary>
    /// The four prefab getters differ only in the column they slice; each returns null on a miss
    /// and otherwise a string, which is empty when the stored len is 0.
    /// </summary>
    public string getBodyPrefab(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            var param = data_[index].bodyPrefab;
            return strBuffer_.Substring(param.offset, param.len);
        }
        else
        {
            return null;
        }

    }

    public string getElemPrefab(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            var param = data_[index].elemPrefab;
            return strBuffer_.Substring(param.offset, param.len);
        }
        else
        {
            return null;
        }

    }

    public string getElemBodyPrefab(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            var param = data_[index].elemBodyPrefab;
            return strBuffer_.Substring(param.offset, param.len);
        }
        else
        {
            return null;
        }

    }

    /// <summary>
    /// linePrefab is the last column; a row whose linePrefab offset and len fall outside strBuffer_
    /// makes Substring throw ArgumentOutOfRangeException.
    /// </summary>
    public string getLinePrefab(uint key)
    {
        int index;
        if (keySlot_.TryGetValue(key, out index))
        {
            var param = data_[index].linePrefab;
            return strBuffer_.Substring(param.offset, param.len);
        }
        else
        {
            return null;
        }

    }

    /// <summary>
    /// Layout of one serialized card row: seven offset-and-length string references into
    /// strBuffer_, one float, 24 uint lists for the twelve prize tiers and one sbyte list.
    /// </summary>
    [Serializable]
    private struct Data
    {
        public ScriptableTableBase.StringType id;
        public ScriptableTableBase.StringType cardMission;
        public float cardSize;
        /// <summary>
        /// Each prize tier N has a CatalogIds list and a Counts list side by side, for N from 1 to
        /// 12.
        /// </summary>
        public ScriptableTableBase.UIntArray prize1CatalogIds;
        public ScriptableTableBase.UIntArray prize1Counts;
        public ScriptableTableBase.UIntArray prize2CatalogIds;
        public ScriptableTableBase.UIntArray prize2Counts;
        public ScriptableTableBase.UIntArray prize3CatalogIds;
        public ScriptableTableBase.UIntArray prize3Counts;
        public ScriptableTableBase.UIntArray prize4CatalogIds;
        public ScriptableTableBase.UIntArray prize4Counts;
        public ScriptableTableBase.UIntArray prize5CatalogIds;
        public ScriptableTableBase.UIntArray prize5Counts;
        public ScriptableTableBase.UIntArray prize6CatalogIds;
        public ScriptableTableBase.UIntArray prize6Counts;
        public ScriptableTableBase.UIntArray prize7CatalogIds;
        public ScriptableTableBase.UIntArray prize7Counts;
        public ScriptableTableBase.UIntArray prize8CatalogIds;
        public ScriptableTableBase.UIntArray prize8Counts;
        public ScriptableTableBase.UIntArray prize9CatalogIds;
        public ScriptableTableBase.UIntArray prize9Counts;
        public ScriptableTableBase.UIntArray prize10CatalogIds;
        public ScriptableTableBase.UIntArray prize10Counts;
        public ScriptableTableBase.UIntArray prize11CatalogIds;
        public ScriptableTableBase.UIntArray prize11Counts;
        public ScriptableTableBase.UIntArray prize12CatalogIds;
        public ScriptableTableBase.UIntArray prize12Counts;
        public ScriptableTableBase.StringType banner;
        /// <summary>
        /// lossLeaders uses SbyteArray and is the only signed list column in the row.
        /// </summary>
        public ScriptableTableBase.SbyteArray lossLeaders;
        public ScriptableTableBase.StringType bodyPrefab;
        public ScriptableTableBase.StringType elemPrefab;
        public ScriptableTableBase.StringType elemBodyPrefab;
        public ScriptableTableBase.StringType linePrefab;
    }
}
