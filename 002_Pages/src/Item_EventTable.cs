/// <summary>
/// Maps a numeric item id to name and description text plus an event id. OnEnable indexes rows in
/// keySlot_ by the CRC32 of each id's decimal text. Each getter looks up a hash there and returns
/// the field, with strings cut out of strBuffer_, or returns null or 0 on a miss.
/// </summary>
public class Item_EventTable : ScriptableTableBase
{
    [System.Serializable]
    private struct Data
    {
        public uint            id;
        public StringType      name;
        public StringType      desc;
        public StringType      shortDesc;
        public uint            eventId;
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
            // Row 0 with id 7 is stored under the hash of "7"; a duplicate id makes Add throw.
            var key_id = PMath.CRC32.compute(data_[i].id.ToString(), uint.MaxValue);
            keySlot_.Add(key_id, i);
        }
        hideFlags = UnityEngine.HideFlags.NotEditable;
    }
    
    /// <summary>
    /// A miss returns 0.
    /// </summary>
    public uint getId(uint key)
    {
        int slot;
        if(keySlot_.TryGetValue(key, out slot))
        {
            return data_[slot].id;
        }
        return 0;
    }
    
    public string getName(uint key)
    {
        int slot;
        if(keySlot_.TryGetValue(key, out slot))
        {
            var str_len = data_[slot].name;
            return strBuffer_.Substring(str_len.offset, str_len.len);
        }
        return null;
    }
    
    public string getDesc(uint key)
    {
        int slot;
        if(keySlot_.TryGetValue(key, out slot))
        {
            var str_len = data_[slot].desc;
            return strBuffer_.Substring(str_len.offset, str_len.len);
        }
        return null;
    }
    
    public string getShortDesc(uint key)
    {
        int slot;
        if(keySlot_.TryGetValue(key, out slot))
        {
            var str_len = data_[slot].shortDesc;
            return strBuffer_.Substring(str_len.offset, str_len.len);
        }
        return null;
    }
    
    /// <summary>
    /// Also returns 0 on a miss, so an eventId of 0 and an unknown key read the same.
    /// </summary>
    public uint getEventId(uint key)
    {
        int slot;
        if(keySlot_.TryGetValue(key, out slot))
        {
            return data_[slot].eventId;
        }
        return 0;
    }
}
