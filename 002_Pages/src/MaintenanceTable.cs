/*
 * Indexes maintenance rows by the CRC32 of their float id written as text, and returns each row's
 * id and onServer flag for a hashed key. The getters depend on the keySlot_ that OnEnable builds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MaintenanceTable : ScriptableTableBase {
    [Serializable]
    private struct Data
    {
        public float id;
        public bool onServer;
    }
    [SerializeField]
    private Data[] data_;

    public override string[] Keys
    {
        get{
            var ret = new string[Count];
            // Each key string is float.ToString() of id. For example, 3 gives "3", and 1.5 gives
            // "1.5" under a culture that uses a dot, so callers must hash that same text.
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
        if(data_ == null || data_.Length == 0) return;
        keySlot_ = new Dictionary<uint, int>();
        for(int i = 0; i < data_.Length; i++){
            uint key = PMath.CRC32.compute(data_[i].id.ToString(), uint.MaxValue);
            keySlot_.Add(key, i);
        }
        hideFlags = HideFlags.NotEditable;
    }
    /// <summary>
    /// 無効な値には0を返します。
    /// </summary>
	public float getId(uint key)
    {
        int dataIndex = -1;
        if(!keySlot_.TryGetValue(key, out dataIndex)) return 0;
        return data_[dataIndex].id;
    }
    /// <summary>
    /// 無効な値にはfalseを返します。
    /// </summary>
	public bool getOnServer(uint key)
    {
        int dataIndex = -1;
        // A missing key and a row whose onServer is false both return false.
        if(!keySlot_.TryGetValue(key, out dataIndex)) return false;
        return data_[dataIndex].onServer;
    }
}
