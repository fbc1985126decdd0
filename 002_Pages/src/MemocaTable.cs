/*
 * Stores memoca rows keyed by text id. Each row holds a name, description, short description,
 * reading and passive skill id, all as slices of the shared strBuffer_. OnEnable maps the CRC32 of
 * each id to its row index in keySlot_. Each getter resolves a key there and cuts out one column,
 * returning null on a miss.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MemocaTable : ScriptableTableBase {
    [Serializable]
    private struct Data
    {
        public StringType id;
        public StringType name;
        public StringType desc;
        public StringType shortDesc;
        public StringType reading;
        public StringType passiveSkillId;
    }
    [SerializeField]
    private Data[] data_;

    public override string[] Keys
    {
        get{
            var ret = new string[Count];
            // Keys lists the id slices in data_ order. These are the strings whose CRC32 values
            // fill keySlot_.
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
            // A repeated id makes Dictionary.Add throw, so ids must be unique and must not collide
            // after hashing.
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
        return strBuffer_.Substring(data_[dataIndex].id.offset, data_[dataIndex].id.len);
    }
    /// <summary>
    /// 無効な値にはnullを返します。
    /// </summary>
    public string getName(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return null;
        return strBuffer_.Substring(data_[dataIndex].name.offset, data_[dataIndex].name.len);
    }
    /// <summary>
    /// 無効な値にはnullを返します。
    /// </summary>
    public string getDesc(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return null;
        return strBuffer_.Substring(data_[dataIndex].desc.offset, data_[dataIndex].desc.len);
    }
    /// <summary>
    /// 無効な値にはnullを返します。
    /// </summary>
    public string getShortDesc(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return null;
        return strBuffer_.Substring(data_[dataIndex].shortDesc.offset, data_[dataIndex].shortDesc.len);
    }
    /// <summary>
    /// 無効な値にはnullを返します。
    /// </summary>
    public string getReading(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return null;
        // A len of 0 yields an empty string, so an empty reading returns "" while an unknown key
        // returns null.
        return strBuffer_.Substring(data_[dataIndex].reading.offset, data_[dataIndex].reading.len);
    }
    /// <summary>
    /// 無効な値にはnullを返します。
    /// </summary>
    public string getPassiveSkillId(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return null;
        // The passive skill id is returned as text. The tables here index text ids by CRC32 with
        // uint.MaxValue, so this string becomes a lookup key for such a table only after that same
        // hash.
        return strBuffer_.Substring(data_[dataIndex].passiveSkillId.offset, data_[dataIndex].passiveSkillId.len);
    }
}
