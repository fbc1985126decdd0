/*
 * Holds ticket item rows in a Unity ScriptableObject asset and looks them up by a hashed key. When
 * Unity enables the asset, OnEnable walks data_ and maps the CRC32 of each row's numeric id,
 * written as decimal text, to that row's index in keySlot_. Every getter turns a caller's key into
 * that index and reads one column. Text columns are slices of the shared strBuffer_ string. A
 * caller must hash the id the same way, with uint.MaxValue as the second argument, or the lookup
 * misses.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Item_TicketTable : ScriptableTableBase {
    /// <summary>
    /// One table row. Each StringType column holds an offset and a length into strBuffer_, not its
    /// own text.
    /// </summary>
    [Serializable]
    private struct Data
    {
        public uint id;
        public StringType name;
        public StringType desc;
        public StringType shortDesc;
        public StringType reading;
        public StringType resourceIcon;
    }
    [SerializeField]
    private Data[] data_;

    public override string[] Keys
    {
        get{
            var ret = new string[Count];
            // Keys come out in row order as the decimal form of id, for example 42 gives "42".
            // This is the same text that OnEnable hashes.
            for (int i = 0; i < data_.Length; ++i) ret[i] = data_[i].id.ToString();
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
        // If the row array is null or empty, the method returns before keySlot_ is built and
        // before the asset is marked NotEditable.
        if(data_ == null || data_.Length == 0) return;
        keySlot_ = new Dictionary<uint, int>();
        for(int i = 0; i < data_.Length; i++){
            uint key = PMath.CRC32.compute(data_[i].id.ToString(), uint.MaxValue);
            // Dictionary.Add throws on a key that is already present. Two rows with the same id,
            // or ids whose hashes collide, stop the build at the second row.
            keySlot_.Add(key, i);
        }
        hideFlags = HideFlags.NotEditable;
    }
    /// <summary>
    /// 無効な値には0を返します。
    /// </summary>
	public uint getId(uint key)
    {
        int dataIndex = -1;
        // A miss returns 0, which looks the same as a row whose id is 0.
        if(!keySlot_.TryGetValue(key, out dataIndex)) return 0;
        return data_[dataIndex].id;
    }
    /// <summary>
    /// 無効な値にはnullを返します。
    /// </summary>
    public string getName(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return null;
        // Each call cuts a new string from strBuffer_. Offset 10 and len 4 give characters 10
        // through 13. Len 0 gives an empty string, not null.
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
        return strBuffer_.Substring(data_[dataIndex].reading.offset, data_[dataIndex].reading.len);
    }
    /// <summary>
    /// 無効な値にはnullを返します。
    /// </summary>
    public string getResourceIcon(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return null;
        return strBuffer_.Substring(data_[dataIndex].resourceIcon.offset, data_[dataIndex].resourceIcon.len);
    }
}
