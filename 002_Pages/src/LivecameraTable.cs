/*
 * Maps each text id to a row of twenty-three camera columns, all stored as slices of the shared
 * strBuffer_ string. OnEnable fills keySlot_ by taking the CRC32 of each id slice, computed with
 * uint.MaxValue as the second argument, and mapping it to the row's index in data_. Each getter
 * resolves a caller's key through keySlot_ and cuts out one column; getLiveCameraN reads field
 * liveCameraN of the matched row. A key not in keySlot_ gives null. A matched row whose column has
 * zero length gives an empty string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LivecameraTable : ScriptableTableBase {
    /// <summary>
    /// One row: the id plus twenty-three StringType columns, each an offset and a length into
    /// strBuffer_. The number in each field name is the only ordering the code gives them.
    /// </summary>
    [Serializable]
    private struct Data
    {
        public StringType id;
        public StringType liveCamera1;
        public StringType liveCamera2;
        public StringType liveCamera3;
        public StringType liveCamera4;
        public StringType liveCamera5;
        public StringType liveCamera6;
        public StringType liveCamera7;
        public StringType liveCamera8;
        public StringType liveCamera9;
        public StringType liveCamera10;
        public StringType liveCamera11;
        public StringType liveCamera12;
        public StringType liveCamera13;
        public StringType liveCamera14;
        public StringType liveCamera15;
        public StringType liveCamera16;
        public StringType liveCamera17;
        public StringType liveCamera18;
        public StringType liveCamera19;
        public StringType liveCamera20;
        public StringType liveCamera21;
        public StringType liveCamera22;
        public StringType liveCamera23;
    }
    [SerializeField]
    private Data[] data_;

    public override string[] Keys
    {
        get{
            var ret = new string[Count];
            // Builds a new array on every read, so a caller can change it without touching the
            // table. Entries follow data_ order.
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
        // With no rows the method returns early. keySlot_ keeps whatever value it had, and
        // hideFlags is left unchanged.
        if(data_ == null || data_.Length == 0) return;
        keySlot_ = new Dictionary<uint, int>();
        for(int i = 0; i < data_.Length; i++){
            // The key is the CRC32 of the id text itself. An id stored at offset 0 with len 5 is
            // hashed as that five-character string, and a caller must pass that same hash.
            uint key = PMath.CRC32.compute(strBuffer_.Substring(data_[i].id.offset, data_[i].id.len), uint.MaxValue);
            // Dictionary.Add throws if two ids produce the same hash, so each id must hash to a
            // distinct value.
            keySlot_.Add(key, i);
        }
        // Set only after every row is indexed, which marks the asset as not editable in the
        // Inspector.
        hideFlags = HideFlags.NotEditable;
    }
    /// <summary>
    /// 無効な値にはnullを返します。
    /// </summary>
	public string getId(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return null;
        // Returns the id text behind the key, so a non-null result confirms that the key matched a
        // row.
        return strBuffer_.Substring(data_[dataIndex].id.offset, data_[dataIndex].id.len);
    }
    /// <summary>
    /// 無効な値にはnullを返します。
    /// </summary>
    public string getLiveCamera1(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return null;
        // Reads slot 1 of the matched row. Offset and len come from that same row, so offset 120
        // with len 8 returns strBuffer_ characters 120 through 127.
        return strBuffer_.Substring(data_[dataIndex].liveCamera1.offset, data_[dataIndex].liveCamera1.len);
    }
    /// <summary>
    /// 無効な値にはnullを返します。
    /// </summary>
    public string getLiveCamera2(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return null;
        // Same pattern as slot 1, but reads field liveCamera2. A missing key returns null before
        // any slicing happens.
        return strBuffer_.Substring(data_[dataIndex].liveCamera2.offset, data_[dataIndex].liveCamera2.len);
    }
    /// <summary>
    /// 無効な値にはnullを返します。
    /// </summary>
    public string getLiveCamera3(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return null;
        return strBuffer_.Substring(data_[dataIndex].liveCamera3.offset, data_[dataIndex].liveCamera3.len);
    }
    /// <summary>
    /// 無効な値にはnullを返します。
    /// </summary>
    public string getLiveCamera4(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return null;
        return strBuffer_.Substring(data_[dataIndex].liveCamera4.offset, data_[dataIndex].liveCamera4.len);
    }
    /// <summary>
    /// 無効な値にはnullを返します。
    /// </summary>
    public string getLiveCamera5(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return null;
        return strBuffer_.Substring(data_[dataIndex].liveCamera5.offset, data_[dataIndex].liveCamera5.len);
    }
    /// <summary>
    /// 無効な値にはnullを返します。
    /// </summary>
    public string getLiveCamera6(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return null;
        return strBuffer_.Substring(data_[dataIndex].liveCamera6.offset, data_[dataIndex].liveCamera6.len);
    }
    /// <summary>
    /// 無効な値にはnullを返します。
    /// </summary>
    public string getLiveCamera7(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return null;
        return strBuffer_.Substring(data_[dataIndex].liveCamera7.offset, data_[dataIndex].liveCamera7.len);
    }
    /// <summary>
    /// 無効な値にはnullを返します。
    /// </summary>
    public string getLiveCamera8(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return null;
        return strBuffer_.Substring(data_[dataIndex].liveCamera8.offset, data_[dataIndex].liveCamera8.len);
    }
    /// <summary>
    /// 無効な値にはnullを返します。
    /// </summary>
    public string getLiveCamera9(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return null;
        // Like the other camera getters, every call allocates a new string, even when it returns
        // the same text as before.
        return strBuffer_.Substring(data_[dataIndex].liveCamera9.offset, data_[dataIndex].liveCamera9.len);
    }
    /// <summary>
    /// 無効な値にはnullを返します。
    /// </summary>
    public string getLiveCamera10(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return null;
        // The 10 in the method name matches field liveCamera10. It is not a zero-based position.
        return strBuffer_.Substring(data_[dataIndex].liveCamera10.offset, data_[dataIndex].liveCamera10.len);
    }
    /// <summary>
    /// 無効な値にはnullを返します。
    /// </summary>
    public string getLiveCamera11(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return null;
        return strBuffer_.Substring(data_[dataIndex].liveCamera11.offset, data_[dataIndex].liveCamera11.len);
    }
    /// <summary>
    /// 無効な値にはnullを返します。
    /// </summary>
    public string getLiveCamera12(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return null;
        return strBuffer_.Substring(data_[dataIndex].liveCamera12.offset, data_[dataIndex].liveCamera12.len);
    }
    /// <summary>
    /// 無効な値にはnullを返します。
    /// </summary>
    public string getLiveCamera13(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return null;
        return strBuffer_.Substring(data_[dataIndex].liveCamera13.offset, data_[dataIndex].liveCamera13.len);
    }
    /// <summary>
    /// 無効な値にはnullを返します。
    /// </summary>
    public string getLiveCamera14(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return null;
        return strBuffer_.Substring(data_[dataIndex].liveCamera14.offset, data_[dataIndex].liveCamera14.len);
    }
    /// <summary>
    /// 無効な値にはnullを返します。
    /// </summary>
    public string getLiveCamera15(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return null;
        return strBuffer_.Substring(data_[dataIndex].liveCamera15.offset, data_[dataIndex].liveCamera15.len);
    }
    /// <summary>
    /// 無効な値にはnullを返します。
    /// </summary>
    public string getLiveCamera16(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return null;
        // Reads liveCamera16. An empty cell returns "" and an unknown key returns null, so callers
        // can tell the two apart.
        return strBuffer_.Substring(data_[dataIndex].liveCamera16.offset, data_[dataIndex].liveCamera16.len);
    }
    /// <summary>
    /// 無効な値にはnullを返します。
    /// </summary>
    public string getLiveCamera17(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return null;
        return strBuffer_.Substring(data_[dataIndex].liveCamera17.offset, data_[dataIndex].liveCamera17.len);
    }
    /// <summary>
    /// 無効な値にはnullを返します。
    /// </summary>
    public string getLiveCamera18(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return null;
        return strBuffer_.Substring(data_[dataIndex].liveCamera18.offset, data_[dataIndex].liveCamera18.len);
    }
    /// <summary>
    /// 無効な値にはnullを返します。
    /// </summary>
    public string getLiveCamera19(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return null;
        return strBuffer_.Substring(data_[dataIndex].liveCamera19.offset, data_[dataIndex].liveCamera19.len);
    }
    /// <summary>
    /// 無効な値にはnullを返します。
    /// </summary>
    public string getLiveCamera20(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return null;
        // Reads liveCamera20 through the same keySlot_ lookup. The row index from TryGetValue is
        // used directly into data_.
        return strBuffer_.Substring(data_[dataIndex].liveCamera20.offset, data_[dataIndex].liveCamera20.len);
    }
    /// <summary>
    /// 無効な値にはnullを返します。
    /// </summary>
    public string getLiveCamera21(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return null;
        return strBuffer_.Substring(data_[dataIndex].liveCamera21.offset, data_[dataIndex].liveCamera21.len);
    }
    /// <summary>
    /// 無効な値にはnullを返します。
    /// </summary>
    public string getLiveCamera22(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return null;
        return strBuffer_.Substring(data_[dataIndex].liveCamera22.offset, data_[dataIndex].liveCamera22.len);
    }
    /// <summary>
    /// 無効な値にはnullを返します。
    /// </summary>
    public string getLiveCamera23(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return null;
        // Slot 23 is the last column. No getter takes a slot number as an argument, so callers
        // choose the slot by calling the method with that number.
        return strBuffer_.Substring(data_[dataIndex].liveCamera23.offset, data_[dataIndex].liveCamera23.len);
    }
}
