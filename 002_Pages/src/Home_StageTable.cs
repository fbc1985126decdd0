/// <summary>
/// Maps a stage id string to daytime and nighttime settings, each a span of text in the shared
/// strBuffer_. OnEnable hashes every id with CRC32 into keySlot_. All seven getters follow one
/// path: look up the hash, take the row's span and return the substring, or null if the hash is
/// unknown. No field is parsed, so clock values come back as raw text.
/// </summary>
public class Home_StageTable : ScriptableTableBase
{
    [System.Serializable]
    private struct Data
    {
        public StringType      id;
        public StringType      daytimeModel;
        public StringType      dayStartClock;
        public StringType      daytimeSubScript;
        public StringType      nighttimeModel;
        public StringType      nightStartClock;
        public StringType      nighttimeSubScript;
    }
    
    [UnityEngine.SerializeField]
    private Data[] data_;
    
    public override string[] Keys
    {
        get
        {
            // Entries follow data_ order and are rebuilt on every read.
            var keys = new string[Count];
            for(int i=0; i<data_.Length; i++)
            {
                keys[i] = strBuffer_.Substring(data_[i].id.offset, data_[i].id.len);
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
        // Nothing is indexed for an empty table.
        if(data_ == null || data_.Length == 0) return;
        
        keySlot_ = new System.Collections.Generic.Dictionary<uint, int>();
        for(int i = 0; i < data_.Length; ++i)
        {
            var key_id = PMath.CRC32.compute(strBuffer_.Substring(data_[i].id.offset, data_[i].id.len), uint.MaxValue);
            // Row index i is stored under the hash; a duplicate hash throws here.
            keySlot_.Add(key_id, i);
        }
        hideFlags = UnityEngine.HideFlags.NotEditable;
    }
    
    /// <summary>
    /// Returns the id text itself, which lets a caller holding only a hash recover the string.
    /// </summary>
    public string getId(uint key)
    {
        int slot;
        if(keySlot_.TryGetValue(key, out slot))
        {
            var str_len = data_[slot].id;
            return strBuffer_.Substring(str_len.offset, str_len.len);
        }
        return null;
    }
    
    public string getDaytimeModel(uint key)
    {
        int slot;
        if(keySlot_.TryGetValue(key, out slot))
        {
            var str_len = data_[slot].daytimeModel;
            return strBuffer_.Substring(str_len.offset, str_len.len);
        }
        return null;
    }
    
    /// <summary>
    /// Returns the clock text exactly as stored, so the caller has to parse it; an unknown key
    /// gives null.
    /// </summary>
    public string getDayStartClock(uint key)
    {
        int slot;
        if(keySlot_.TryGetValue(key, out slot))
        {
            var str_len = data_[slot].dayStartClock;
            return strBuffer_.Substring(str_len.offset, str_len.len);
        }
        return null;
    }
    
    public string getDaytimeSubScript(uint key)
    {
        int slot;
        if(keySlot_.TryGetValue(key, out slot))
        {
            var str_len = data_[slot].daytimeSubScript;
            return strBuffer_.Substring(str_len.offset, str_len.len);
        }
        return null;
    }
    
    public string getNighttimeModel(uint key)
    {
        int slot;
        if(keySlot_.TryGetValue(key, out slot))
        {
            var str_len = data_[slot].nighttimeModel;
            return strBuffer_.Substring(str_len.offset, str_len.len);
        }
        return null;
    }
    
    public string getNightStartClock(uint key)
    {
        int slot;
        if(keySlot_.TryGetValue(key, out slot))
        {
            var str_len = data_[slot].nightStartClock;
            return strBuffer_.Substring(str_len.offset, str_len.len);
        }
        return null;
    }
    
    public string getNighttimeSubScript(uint key)
    {
        int slot;
        if(keySlot_.TryGetValue(key, out slot))
        {
            var str_len = data_[slot].nighttimeSubScript;
            return strBuffer_.Substring(str_len.offset, str_len.len);
        }
        return null;
    }
}
