/// <summary>
/// Maps a numeric material id to name, descriptions, a type code, reading and place text. OnEnable
/// hashes each id's decimal text with CRC32 into keySlot_. Getters look up a hash, pick the row and
/// return the field, with strings cut out of strBuffer_, or null or 0 for an unknown key.
/// </summary>
public class Item_MaterialTable : ScriptableTableBase
{
    [System.Serializable]
    private struct Data
    {
        public uint            id;
        public StringType      name;
        public StringType      desc;
        public StringType      shortDesc;
        public ushort          type;
        public StringType      reading;
        public StringType      place;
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
            // A key is the CRC32 of the id as text, for example "250" for id 250; a repeated id
            // throws in Add.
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
    
    /// <summary>
    /// An unknown key returns 0, which is also a possible stored type code.
    /// </summary>
    public ushort getType(uint key)
    {
        int slot;
        if(keySlot_.TryGetValue(key, out slot))
        {
            return data_[slot].type;
        }
        return 0;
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
    /// Gives the stored text, or null when the key is unknown.
    /// </summary>
    public string getPlace(uint key)
    {
        int slot;
        if(keySlot_.TryGetValue(key, out slot))
        {
            var str_len = data_[slot].place;
            return strBuffer_.Substring(str_len.offset, str_len.len);
        }
        return null;
    }
}
