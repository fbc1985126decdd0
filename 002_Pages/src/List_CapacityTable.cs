/*
 * Keeps capacity rows whose id is text stored in the shared strBuffer_, and looks them up by the
 * CRC32 of that id. OnEnable hashes each row's id slice, with uint.MaxValue as the second
 * argument, and records the row index in keySlot_. Each getter resolves a key to that index and
 * returns one column. Numeric columns give 0 on a miss and text columns give null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class List_CapacityTable : ScriptableTableBase {
    /// <summary>
    /// maxByDate is kept as text while max is a float. Both are returned as stored, with no parsing
    /// or conversion here.
    /// </summary>
    [Serializable]
    private struct Data
    {
        public StringType id;
        public short initSize;
        public float max;
        public StringType maxByDate;
        public float extensionSize;
        public float price;
    }
    [SerializeField]
    private Data[] data_;

    public override string[] Keys
    {
        get{
            var ret = new string[Count];
            // Keys are the id slices in row order, the same strings OnEnable hashes. The CRC32 of
            // any entry, computed with uint.MaxValue, finds its row.
            for (int i = 0; i < data_.Length; ++i) ret[i] = strBuffer_.Substring(data_[i].id.offset, data_[i].id.len);
            return ret;
        }
    }
    public override int Count
    {
        get{
            return data_.Length;
        }
    }
    private void OnEnable() {
        if(data_ == null || data_.Length == 0) return;
        keySlot_ = new Dictionary<uint, int>();
        for(int i = 0; i < data_.Length; i++){
            uint key = PMath.CRC32.compute(strBuffer_.Substring(data_[i].id.offset, data_[i].id.len), uint.MaxValue);
            // A repeated id makes Dictionary.Add throw, which ends the index build at the second
            // occurrence.
            keySlot_.Add(key, i);
        }
        hideFlags = HideFlags.NotEditable;
    }
    /// <summary>
    /// 無効な値にはnullを返します。
    /// </summary>
	public string getId(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return null;
        // Returns the id text the key was hashed from, so a non-null result shows which row the
        // key matched.
        return strBuffer_.Substring(data_[dataIndex].id.offset, data_[dataIndex].id.len);
    }
    /// <summary>
    /// 無効な値には0を返します。
    /// </summary>
	public short getInitSize(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return 0;
        // A stored initSize of 0 and a missing key both return 0.
        return data_[dataIndex].initSize;
    }
    /// <summary>
    /// 無効な値には0を返します。
    /// </summary>
	public float getMax(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return 0;
        return data_[dataIndex].max;
    }
    /// <summary>
    /// 無効な値にはnullを返します。
    /// </summary>
    public string getMaxByDate(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return null;
        return strBuffer_.Substring(data_[dataIndex].maxByDate.offset, data_[dataIndex].maxByDate.len);
    }
    /// <summary>
    /// 無効な値には0を返します。
    /// </summary>
	public float getExtensionSize(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return 0;
        return data_[dataIndex].extensionSize;
    }
    /// <summary>
    /// 無効な値には0を返します。
    /// </summary>
	public float getPrice(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return 0;
        return data_[dataIndex].price;
    }
}
