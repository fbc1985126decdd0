/*
 * Describes maps: each text id leads to a row holding prefab, icon, default BGM and weather prefab
 * names, four pairs of demo position arrays and rotation values, a weather mode, and radius and
 * height. OnEnable hashes every id slice with CRC32 and uint.MaxValue into keySlot_, which every
 * getter uses to find the row index. Text columns are cut from strBuffer_ on each call, FloatArray
 * columns are returned as ParameterTable.IArray<float>, and scalar columns are returned as stored.
 * Misses give null for text and arrays, and 0 for numbers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MapTable : ScriptableTableBase {
    /// <summary>
    /// Each of the four demo entries pairs a FloatArray position with a single float rotation.
    /// Nothing here checks how many values a position array holds.
    /// </summary>
    [Serializable]
    private struct Data
    {
        public StringType id;
        public StringType prefab;
        public StringType icon;
        public FloatArray stageStartDemoPos;
        public float stageStartDemoRot;
        public FloatArray stageClearDemoPos;
        public float stageClearDemoRot;
        public FloatArray areaStartDemoPos;
        public float areaStartDemoRot;
        public FloatArray areaClearDemoPos;
        public float areaClearDemoRot;
        public StringType defaultBgm;
        public short weatherMode;
        public StringType weatherPrefab;
        public float radius;
        public float height;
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
        // With no rows the method stops here, so keySlot_ is not rebuilt and the NotEditable flag
        // is not set.
        if(data_ == null || data_.Length == 0) return;
        keySlot_ = new Dictionary<uint, int>();
        for(int i = 0; i < data_.Length; i++){
            uint key = PMath.CRC32.compute(strBuffer_.Substring(data_[i].id.offset, data_[i].id.len), uint.MaxValue);
            // A duplicate id, or two ids with the same CRC32, makes Dictionary.Add throw at the
            // later row.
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
    public string getPrefab(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return null;
        return strBuffer_.Substring(data_[dataIndex].prefab.offset, data_[dataIndex].prefab.len);
    }
    /// <summary>
    /// 無効な値にはnullを返します。
    /// </summary>
    public string getIcon(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return null;
        return strBuffer_.Substring(data_[dataIndex].icon.offset, data_[dataIndex].icon.len);
    }
    /// <summary>
    /// 無効な値にはnullを返します。
    /// </summary>
    public ParameterTable.IArray<float> getStageStartDemoPos(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return null;
        // The row's FloatArray is handed back as the interface type. A miss gives null, so callers
        // test for null before reading elements.
        return data_[dataIndex].stageStartDemoPos;
    }
    /// <summary>
    /// 無効な値には0を返します。
    /// </summary>
	public float getStageStartDemoRot(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return 0;
        // The stage start rotation is a single float next to its position array. It returns 0 both
        // for a missing key and for a stored 0.
        return data_[dataIndex].stageStartDemoRot;
    }
    /// <summary>
    /// 無効な値にはnullを返します。
    /// </summary>
    public ParameterTable.IArray<float> getStageClearDemoPos(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return null;
        return data_[dataIndex].stageClearDemoPos;
    }
    /// <summary>
    /// 無効な値には0を返します。
    /// </summary>
	public float getStageClearDemoRot(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return 0;
        return data_[dataIndex].stageClearDemoRot;
    }
    /// <summary>
    /// 無効な値にはnullを返します。
    /// </summary>
    public ParameterTable.IArray<float> getAreaStartDemoPos(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return null;
        return data_[dataIndex].areaStartDemoPos;
    }
    /// <summary>
    /// 無効な値には0を返します。
    /// </summary>
	public float getAreaStartDemoRot(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return 0;
        return data_[dataIndex].areaStartDemoRot;
    }
    /// <summary>
    /// 無効な値にはnullを返します。
    /// </summary>
    public ParameterTable.IArray<float> getAreaClearDemoPos(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return null;
        return data_[dataIndex].areaClearDemoPos;
    }
    /// <summary>
    /// 無効な値には0を返します。
    /// </summary>
	public float getAreaClearDemoRot(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return 0;
        return data_[dataIndex].areaClearDemoRot;
    }
    /// <summary>
    /// 無効な値にはnullを返します。
    /// </summary>
    public string getDefaultBgm(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return null;
        return strBuffer_.Substring(data_[dataIndex].defaultBgm.offset, data_[dataIndex].defaultBgm.len);
    }
    /// <summary>
    /// 無効な値には0を返します。
    /// </summary>
	public short getWeatherMode(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return 0;
        // weatherMode is a short. A missing key returns 0, the same as a stored mode 0, so when 0
        // has a meaning, check the key with getId, which returns null on a miss.
        return data_[dataIndex].weatherMode;
    }
    /// <summary>
    /// 無効な値にはnullを返します。
    /// </summary>
    public string getWeatherPrefab(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return null;
        // Returns the weather prefab name sliced from strBuffer_. An empty cell gives "" and an
        // unknown key gives null.
        return strBuffer_.Substring(data_[dataIndex].weatherPrefab.offset, data_[dataIndex].weatherPrefab.len);
    }
    /// <summary>
    /// 無効な値には0を返します。
    /// </summary>
	public float getRadius(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return 0;
        return data_[dataIndex].radius;
    }
    /// <summary>
    /// 無効な値には0を返します。
    /// </summary>
	public float getHeight(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return 0;
        // Height, like radius, returns 0 for an unknown key.
        return data_[dataIndex].height;
    }
}
