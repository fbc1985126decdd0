/*
 * Holds march map rows keyed by text id: a step count, difficulty labels, score scales, enemy
 * level and round lists, background names and a set of tension values. OnEnable indexes the CRC32
 * of each id in keySlot_, and every getter resolves its key there before reading one column.
 * String array columns are rebuilt into new string arrays on each call. Numeric arrays are
 * returned as the interface type, and unsigned scalars are returned as stored, with 0 or null on a
 * miss.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class March_MapTable : ScriptableTableBase {
    /// <summary>
    /// StringArray columns hold offset and len pairs into strBuffer_, while FloatArray and
    /// UIntArray columns hold the values themselves.
    /// </summary>
    [Serializable]
    private struct Data
    {
        public StringType id;
        public uint step;
        public StringArray difficultLabel;
        public FloatArray scoreScales;
        public UIntArray addZakoLvs;
        public UIntArray addZakoRounds;
        public UIntArray addBossLvs;
        public UIntArray addBossRounds;
        public StringArray mapBGs;
        public uint maxTension;
        public uint increaseTension;
        public uint decreaseTension;
        public uint initialTension;
        public uint greatTension;
        public uint highTension;
        public uint middleTension;
        public uint lowTension;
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
        // If there are no rows, the method returns before keySlot_ is assigned or hideFlags is
        // set.
        if(data_ == null || data_.Length == 0) return;
        keySlot_ = new Dictionary<uint, int>();
        for(int i = 0; i < data_.Length; i++){
            uint key = PMath.CRC32.compute(strBuffer_.Substring(data_[i].id.offset, data_[i].id.len), uint.MaxValue);
            // Dictionary.Add throws on a repeated hash, so two rows with the same id stop the
            // build.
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
	public uint getStep(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return 0;
        return data_[dataIndex].step;
    }
    /// <summary>
    /// 無効な値にはnullを返します。
    /// </summary>
    public ParameterTable.IArray<string> getDifficultLabel(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return null;
        // Each element's offset and len become one string through Select, in stored order. The
        // array and its CSharpArray wrapper are then created fresh on every call, so three stored
        // labels give a new three-element array each time.
        return new ParameterTable.CSharpArray<string>(data_[dataIndex].difficultLabel.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray());
    }
    /// <summary>
    /// 無効な値にはnullを返します。
    /// </summary>
    public ParameterTable.IArray<float> getScoreScales(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return null;
        // scoreScales is returned as the stored FloatArray viewed as ParameterTable.IArray<float>,
        // with no per-call conversion, unlike the string arrays.
        return data_[dataIndex].scoreScales;
    }
    /// <summary>
    /// 無効な値にはnullを返します。
    /// </summary>
    public ParameterTable.IArray<uint> getAddZakoLvs(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return null;
        // addZakoLvs and addZakoRounds are separate columns, each read on its own. Any pairing by
        // index is left to the caller.
        return data_[dataIndex].addZakoLvs;
    }
    /// <summary>
    /// 無効な値にはnullを返します。
    /// </summary>
    public ParameterTable.IArray<uint> getAddZakoRounds(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return null;
        return data_[dataIndex].addZakoRounds;
    }
    /// <summary>
    /// 無効な値にはnullを返します。
    /// </summary>
    public ParameterTable.IArray<uint> getAddBossLvs(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return null;
        return data_[dataIndex].addBossLvs;
    }
    /// <summary>
    /// 無効な値にはnullを返します。
    /// </summary>
    public ParameterTable.IArray<uint> getAddBossRounds(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return null;
        return data_[dataIndex].addBossRounds;
    }
    /// <summary>
    /// 無効な値にはnullを返します。
    /// </summary>
    public ParameterTable.IArray<string> getMapBGs(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return null;
        // Uses the same conversion as getDifficultLabel: a new string array is built on each call,
        // so calling it repeatedly in a loop allocates each time.
        return new ParameterTable.CSharpArray<string>(data_[dataIndex].mapBGs.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray());
    }
    /// <summary>
    /// 無効な値には0を返します。
    /// </summary>
	public uint getMaxTension(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return 0;
        // maxTension and the other tension values are uint, so they never go below 0. An unknown
        // key also returns 0.
        return data_[dataIndex].maxTension;
    }
    /// <summary>
    /// 無効な値には0を返します。
    /// </summary>
	public uint getIncreaseTension(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return 0;
        return data_[dataIndex].increaseTension;
    }
    /// <summary>
    /// 無効な値には0を返します。
    /// </summary>
	public uint getDecreaseTension(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return 0;
        return data_[dataIndex].decreaseTension;
    }
    /// <summary>
    /// 無効な値には0を返します。
    /// </summary>
	public uint getInitialTension(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return 0;
        // initialTension comes from the same row as the threshold values, so every value read with
        // one key belongs to one map.
        return data_[dataIndex].initialTension;
    }
    /// <summary>
    /// 無効な値には0を返します。
    /// </summary>
	public uint getGreatTension(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return 0;
        return data_[dataIndex].greatTension;
    }
    /// <summary>
    /// 無効な値には0を返します。
    /// </summary>
	public uint getHighTension(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return 0;
        return data_[dataIndex].highTension;
    }
    /// <summary>
    /// 無効な値には0を返します。
    /// </summary>
	public uint getMiddleTension(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return 0;
        return data_[dataIndex].middleTension;
    }
    /// <summary>
    /// 無効な値には0を返します。
    /// </summary>
	public uint getLowTension(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return 0;
        // lowTension is the last column. As with the other tension getters, 0 is also what an
        // unknown key returns.
        return data_[dataIndex].lowTension;
    }
}
