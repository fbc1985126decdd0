/// <summary>
/// Maps a numeric item id to text, a due date held both as an int and as text, a possession limit
/// and an icon. OnEnable indexes rows by the CRC32 of each id's decimal text. Getters find the row
/// by hash and return the field, with strings cut out of strBuffer_. A miss returns null for
/// strings and 0 for numbers.
/// </summary>
public class Item_ExpirationTable : ScriptableTableBase
{
    [System.Serializable]
    private struct Data
    {
        public uint            id;
        public StringType      name;
        public StringType      desc;
        public StringType      shortDesc;
        public StringType      reading;
        /// <summary>
        /// Both forms of the due date are stored raw, and no code here converts or compares them.
        /// </summary>
        public int             dueDate;
        public StringType      dueAbsoluteDate;
        public int             possessionLimit;
        public StringType      resourceIcon;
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
            // The hash is over the decimal text, so id 5 is keyed by the CRC32 of "5"; a duplicate
            // id throws.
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
    
    public string getReading(uint key)
    {
        int slot;
        if(keySlot_.TryGetValue(key, out slot))
        {
            var str_len = data_[slot].reading;
            return strBuffer_.Substring(str_len.offset, str_len.len);
        }
        return null;
    }
    
    /// <summary>
    /// Returns 0 on a miss, the same value as a stored zero.
    /// </summary>
    public int getDueDate(uint key)
    {
        int slot;
        if(keySlot_.TryGetValue(key, out slot))
        {
            return data_[slot].dueDate;
        }
        return 0;
    }
    
    /// <summary>
    /// Returns the stored text without parsing it into a date; null means an unknown key.
    /// </summary>
    public string getDueAbsoluteDate(uint key)
    {
        int slot;
        if(keySlot_.TryGetValue(key, out slot))
        {
            var str_len = data_[slot].dueAbsoluteDate;
            return strBuffer_.Substring(str_len.offset, str_len.len);
        }
        return null;
    }
    
    /// <summary>
    /// 0 on a miss cannot be told apart from a stored limit of 0.
    /// </summary>
    public int getPossessionLimit(uint key)
    {
        int slot;
        if(keySlot_.TryGetValue(key, out slot))
        {
            return data_[slot].possessionLimit;
        }
        return 0;
    }
    
    /// <summary>
    /// The icon is returned as raw text from strBuffer_.
    /// </summary>
    public string getResourceIcon(uint key)
    {
        int slot;
        if(keySlot_.TryGetValue(key, out slot))
        {
            var str_len = data_[slot].resourceIcon;
            return strBuffer_.Substring(str_len.offset, str_len.len);
        }
        return null;
    }
}
