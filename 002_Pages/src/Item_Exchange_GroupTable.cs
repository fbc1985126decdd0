/// <summary>
/// Maps a numeric exchange group id to sort priority, name, banners, resource and filter id lists
/// and an enable flag. OnEnable fills keySlot_ with the CRC32 of each id's decimal text mapped to
/// its row index. Getters look up that hash and return the field, with strings cut from strBuffer_
/// and arrays returned as stored. A miss gives null, 0, 0.0f or false by type.
/// </summary>
public class Item_Exchange_GroupTable : ScriptableTableBase
{
    [System.Serializable]
    private struct Data
    {
        public uint            id;
        /// <summary>
        /// A float priority; no ordering happens here, so callers sort by it themselves.
        /// </summary>
        public float           sortPriority;
        public StringType      exchangeName;
        public UIntArray       resource;
        public StringType      listBanner;
        public StringType      topBanner;
        public bool            enable;
        public UIntArray       filterId;
    }
    
    [UnityEngine.SerializeField]
    private Data[] data_;
    
    public override string[] Keys
    {
        get
        {
            var keys = new string[Count];
            for(int i=0; i<data_.Length; i++)
            {
                keys[i] = data_[i].id.ToString();
            }
            return keys;
        }
    }
    
    public override int Count
    {
        get { return data_.Length; }
    }
    
    private void OnEnable()
    {
        if(data_ == null || data_.Length == 0) return;
        
        keySlot_ = new System.Collections.Generic.Dictionary<uint, int>();
        for(int i = 0; i < data_.Length; ++i)
        {
            // Hashing the text of the id, as "12" for id 12, keeps keys consistent with the
            // string-keyed tables; equal hashes throw in Add.
            var key_id = PMath.CRC32.compute(data_[i].id.ToString(), uint.MaxValue);
            keySlot_.Add(key_id, i);
        }
        hideFlags = UnityEngine.HideFlags.NotEditable;
    }
    
    public uint getId(uint key)
    {
        int slot;
        if(keySlot_.TryGetValue(key, out slot))
        {
            return data_[slot].id;
        }
        return 0;
    }
    
    /// <summary>
    /// A miss gives 0.0f, which sorts the same as a stored zero.
    /// </summary>
    public float getSortPriority(uint key)
    {
        int slot;
        if(keySlot_.TryGetValue(key, out slot))
        {
            return data_[slot].sortPriority;
        }
        return 0.0f;
    }
    
    public string getExchangeName(uint key)
    {
        int slot;
        if(keySlot_.TryGetValue(key, out slot))
        {
            var str_len = data_[slot].exchangeName;
            return strBuffer_.Substring(str_len.offset, str_len.len);
        }
        return null;
    }
    
    /// <summary>
    /// Returns the stored uint list as an IArray; null means the key is unknown.
    /// </summary>
    public ParameterTable.IArray<uint> getResource(uint key)
    {
        int slot;
        if(keySlot_.TryGetValue(key, out slot))
        {
            return data_[slot].resource;
        }
        return null;
    }
    
    public string getListBanner(uint key)
    {
        int slot;
        if(keySlot_.TryGetValue(key, out slot))
        {
            var str_len = data_[slot].listBanner;
            return strBuffer_.Substring(str_len.offset, str_len.len);
        }
        return null;
    }
    
    public string getTopBanner(uint key)
    {
        int slot;
        if(keySlot_.TryGetValue(key, out slot))
        {
            var str_len = data_[slot].topBanner;
            return strBuffer_.Substring(str_len.offset, str_len.len);
        }
        return null;
    }
    
    /// <summary>
    /// An unknown key returns false, so a missing group reads as disabled.
    /// </summary>
    public bool getEnable(uint key)
    {
        int slot;
        if(keySlot_.TryGetValue(key, out slot))
        {
            return data_[slot].enable;
        }
        return false;
    }
    
    /// <summary>
    /// As with getResource, the stored list comes back directly, and null only on a miss.
    /// </summary>
    public ParameterTable.IArray<uint> getFilterId(uint key)
    {
        int slot;
        if(keySlot_.TryGetValue(key, out slot))
        {
            return data_[slot].filterId;
        }
        return null;
    }
}
