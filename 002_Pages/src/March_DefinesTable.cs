/*
 * Holds named defines: each id pairs a float value with a text value in strBuffer_, and is looked
 * up through the CRC32 index that OnEnable builds. getValue returns 0 and getStr returns null when
 * the key is absent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class March_DefinesTable : ScriptableTableBase {
    [Serializable]
    private struct Data
    {
        public StringType id;
        public float value;
        public StringType str;
    }
    [SerializeField]
    private Data[] data_;

    public override string[] Keys
    {
        get{
            var ret = new string[Count];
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
            // Hashes the id slice with uint.MaxValue as the second argument. A caller must apply
            // the same call to the same text to find the row.
            uint key = PMath.CRC32.compute(strBuffer_.Substring(data_[i].id.offset, data_[i].id.len), uint.MaxValue);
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
    /// 無効な値には0を返します。
    /// </summary>
	public float getValue(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return 0;
        // Returns 0 both for an unknown key and for a stored value of 0.
        return data_[dataIndex].value;
    }
    /// <summary>
    /// 無効な値にはnullを返します。
    /// </summary>
    public string getStr(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return null;
        return strBuffer_.Substring(data_[dataIndex].str.offset, data_[dataIndex].str.len);
    }
}
