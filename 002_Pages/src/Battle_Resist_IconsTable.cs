/*
 * Holds resistance icon rows read from a Unity asset. Each row has an id, short and long attribute
 * strings, an attribute list, and one string per weapon-named field. OnEnable maps the PMath.CRC32
 * hash of each id to its row index in keySlot_, and each getter reads one field through that map.
 * String getters slice strBuffer_ by offset and length on every call, so each call builds a new
 * string, and getAttrList builds a whole new array.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class Battle_Resist_IconsTable : ScriptableTableBase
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
        /// <summary>
        /// Field names, including lifle and bazo, are the names Unity stores in the asset, so they
        /// must match the serialized data as they stand.
        /// </summary>
        public ScriptableTableBase.StringType id;
        public ScriptableTableBase.StringType shortAttr;
        public ScriptableTableBase.StringType longAttr;
        public ScriptableTableBase.StringArray attrList;
        public ScriptableTableBase.StringType lifle;
        public ScriptableTableBase.StringType bazo;
        public ScriptableTableBase.StringType handgun;
        public ScriptableTableBase.StringType sniper;
        public ScriptableTableBase.StringType hammer;
        public ScriptableTableBase.StringType sword;
        public ScriptableTableBase.StringType lance;
        public ScriptableTableBase.StringType swordShield;
    }

    // methods

    private void OnEnable()
    {
        // Null or empty data returns early; keySlot_ and hideFlags are then left as they were.
        if (data_ == null)
            return;
        if (data_.Length == 0)
            return;

        keySlot_ = new Dictionary<uint, int>();
        for (int i = 0; i < data_.Length; ++i)
        {
            var strToHash_ = strBuffer_.Substring(data_[i].id.offset, data_[i].id.len);
            var crc_ = PMath.CRC32.compute (strToHash_, uint.MaxValue);
            keySlot_.Add(crc_, i);
        }
        
        hideFlags = HideFlags.NotEditable;
    }

    /// <summary>
    /// getId maps a hash back to the id text it came from, or to null for an unknown key.
    /// </summary>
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
    /// shortAttr and longAttr are separate slices; nothing ties one to the other.
    /// </summary>
    public string getShortAttr(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
        {
            ScriptableTableBase.StringType slotValue = data_[slot].shortAttr;
            return strBuffer_.Substring(slotValue.offset, slotValue.len);
        }
        return null;
    }
    public string getLongAttr(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
        {
            ScriptableTableBase.StringType slotValue = data_[slot].longAttr;
            return strBuffer_.Substring(slotValue.offset, slotValue.len);
        }
        return null;
    }
    /// <summary>
    /// Every call runs Select and ToArray over the stored pairs, so a list of three entries makes
    /// three substrings and a new three-element array; an unknown key gives null.
    /// </summary>
    public ParameterTable.IArray<string> getAttrList(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
            return new ParameterTable.CSharpArray<string>(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(this.data_[slot].attrList, i => this.strBuffer_.Substring(i.offset, i.len))));
        return null;
    }
    /// <summary>
    /// The per-weapon getters from here on share one shape: look up the slot, slice the field, or
    /// return null when the key is unknown.
    /// </summary>
    public string getLifle(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
        {
            ScriptableTableBase.StringType slotValue = data_[slot].lifle;
            return strBuffer_.Substring(slotValue.offset, slotValue.len);
        }
        return null;
    }
    /// <summary>
    /// A field stored with length 0 gives an empty string rather than null.
    /// </summary>
    public string getBazo(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
        {
            ScriptableTableBase.StringType slotValue = data_[slot].bazo;
            return strBuffer_.Substring(slotValue.offset, slotValue.len);
        }
        return null;
    }
    public string getHandgun(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
        {
            ScriptableTableBase.StringType slotValue = data_[slot].handgun;
            return strBuffer_.Substring(slotValue.offset, slotValue.len);
        }
        return null;
    }
    public string getSniper(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
        {
            ScriptableTableBase.StringType slotValue = data_[slot].sniper;
            return strBuffer_.Substring(slotValue.offset, slotValue.len);
        }
        return null;
    }
    /// <summary>
    /// hammer, sword and lance follow the same slice pattern, each reading its own offset and
    /// length.
    /// </summary>
    public string getHammer(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
        {
            ScriptableTableBase.StringType slotValue = data_[slot].hammer;
            return strBuffer_.Substring(slotValue.offset, slotValue.len);
        }
        return null;
    }
    public string getSword(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
        {
            ScriptableTableBase.StringType slotValue = data_[slot].sword;
            return strBuffer_.Substring(slotValue.offset, slotValue.len);
        }
        return null;
    }
    public string getLance(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
        {
            ScriptableTableBase.StringType slotValue = data_[slot].lance;
            return strBuffer_.Substring(slotValue.offset, slotValue.len);
        }
        return null;
    }
    /// <summary>
    /// swordShield is the last per-weapon field; adding a weapon needs both a Data field and a
    /// getter like this one.
    /// </summary>
    public string getSwordShield(uint key)
    {
        int slot = -1;
        if (keySlot_.TryGetValue(key, out slot))
        {
            ScriptableTableBase.StringType slotValue = data_[slot].swordShield;
            return strBuffer_.Substring(slotValue.offset, slotValue.len);
        }
        return null;
    }
}
