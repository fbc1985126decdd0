/*
 * Holds banner rows read from a Unity asset. Each row has an id, a name, two uint codes, text
 * fields for value, url, resource and image, four time strings, a day-of-week number and a
 * priority. OnEnable maps the PMath.CRC32 hash of each id to its row index in keySlot_, and each
 * getter reads one field of the row found by that hash. Text fields come back as new slices of
 * strBuffer_, or null for an unknown key; numeric fields come back as 0 for an unknown key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BannerTable : ScriptableTableBase
{
    // state

    public override string[] Keys
    {
        get
        {
            var keys = new string[Count];
            for (int i = 0; i < data_.Length; ++i)
                keys[i] = strBuffer_.Substring(data_[i].id.offset, data_[i].id.len);
            return keys;
        }
    }
    public override int Count { get { return data_.Length; } }
    [SerializeField] private Data[] data_;
    [Serializable]
    private struct Data
    {
        public ScriptableTableBase.StringType id;
        public ScriptableTableBase.StringType name;
        public uint type;
        public uint webviewId;
        public ScriptableTableBase.StringType value;
        public ScriptableTableBase.StringType url;
        public ScriptableTableBase.StringType resource;
        public ScriptableTableBase.StringType image;
        public ScriptableTableBase.StringType startAt;
        public ScriptableTableBase.StringType endAt;
        public ScriptableTableBase.StringType timeStartAt;
        public ScriptableTableBase.StringType timeEndAt;
        public uint dayOfWeek;
        public uint priority;
    }

    // methods

    private void OnEnable()
    {
        if (data_ == null)
            return;
        if (data_.Length == 0)
            return;

        // The map is rebuilt on each enable, so it reflects data_ as loaded at that time.
        keySlot_ = new Dictionary<uint, int>();
        for (int i = 0; i < data_.Length; ++i)
        {
            var strToHash_ = strBuffer_.Substring(data_[i].id.offset, data_[i].id.len);
            var crc_ = PMath.CRC32.compute (strToHash_, uint.MaxValue);
            // A repeated id, or two ids with the same hash, makes Dictionary.Add throw and stops
            // the loop part way.
            keySlot_.Add(crc_, i);
        }
        
        hideFlags = HideFlags.NotEditable;
    }

    public string getId(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
        {
            ScriptableTableBase.StringType slotValue = data_[slot].id;
            return strBuffer_.Substring(slotValue.offset, slotValue.len);
        }
        return null;
    }
    /// <summary>
    /// getName reads its own slice of strBuffer_, separate from the id slice.
    /// </summary>
    public string getName(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
        {
            ScriptableTableBase.StringType slotValue = data_[slot].name;
            return strBuffer_.Substring(slotValue.offset, slotValue.len);
        }
        return null;
    }
    /// <summary>
    /// type and webviewId are plain uint codes; 0 also stands for an unknown key, so a stored 0
    /// cannot be told apart from a missing row without getId.
    /// </summary>
    public uint getType(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
            return data_[slot].type;
        return 0;
    }
    public uint getWebviewId(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
            return data_[slot].webviewId;
        return 0;
    }
    /// <summary>
    /// value is a text field like name, returned as a new substring or null.
    /// </summary>
    public string getValue(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
        {
            ScriptableTableBase.StringType slotValue = data_[slot].value;
            return strBuffer_.Substring(slotValue.offset, slotValue.len);
        }
        return null;
    }
    /// <summary>
    /// The url is returned as stored text, unchecked and unencoded.
    /// </summary>
    public string getUrl(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
        {
            ScriptableTableBase.StringType slotValue = data_[slot].url;
            return strBuffer_.Substring(slotValue.offset, slotValue.len);
        }
        return null;
    }
    public string getResource(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
        {
            ScriptableTableBase.StringType slotValue = data_[slot].resource;
            return strBuffer_.Substring(slotValue.offset, slotValue.len);
        }
        return null;
    }
    public string getImage(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
        {
            ScriptableTableBase.StringType slotValue = data_[slot].image;
            return strBuffer_.Substring(slotValue.offset, slotValue.len);
        }
        return null;
    }
    /// <summary>
    /// The four time fields are returned as raw strings; this table parses no dates or times, so
    /// any format checks fall to whoever reads them.
    /// </summary>
    public string getStartAt(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
        {
            ScriptableTableBase.StringType slotValue = data_[slot].startAt;
            return strBuffer_.Substring(slotValue.offset, slotValue.len);
        }
        return null;
    }
    public string getEndAt(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
        {
            ScriptableTableBase.StringType slotValue = data_[slot].endAt;
            return strBuffer_.Substring(slotValue.offset, slotValue.len);
        }
        return null;
    }
    public string getTimeStartAt(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
        {
            ScriptableTableBase.StringType slotValue = data_[slot].timeStartAt;
            return strBuffer_.Substring(slotValue.offset, slotValue.len);
        }
        return null;
    }
    public string getTimeEndAt(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
        {
            ScriptableTableBase.StringType slotValue = data_[slot].timeEndAt;
            return strBuffer_.Substring(slotValue.offset, slotValue.len);
        }
        return null;
    }
    /// <summary>
    /// dayOfWeek is returned as the raw stored uint; this table does not interpret it as a weekday
    /// or a set of days.
    /// </summary>
    public uint getDayOfWeek(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
            return data_[slot].dayOfWeek;
        return 0;
    }
    /// <summary>
    /// priority is a uint, so it has no negative values; an unknown key reads as 0, the lowest
    /// possible.
    /// </summary>
    public uint getPriority(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
            return data_[slot].priority;
        return 0;
    }
}
