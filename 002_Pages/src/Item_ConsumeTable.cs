/// <summary>
/// Maps a numeric item id to text fields, a duration and two effect arrays. OnEnable hashes the
/// decimal text of each id with CRC32, so id 1001 is indexed under the hash of "1001". Getters take
/// that hash, find the row and return its value, with strings cut from strBuffer_. A miss gives
/// null, 0 or 0.0f depending on the type.
/// </summary>
public class Item_ConsumeTable : ScriptableTableBase
{
    [System.Serializable]
    private struct Data
    {
        /// <summary>
        /// The id is stored as a number, but lookups use the hash of its decimal text.
        /// </summary>
        public uint            id;
        public StringType      name;
        public StringType      desc;
        public StringType      shortDesc;
        public StringType      reading;
        public float           durationMinute;
        public UShortArray     effectType;
        public FloatArray      effectValue;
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
                // Keys turns ids into the same decimal text that OnEnable hashes, so a Keys entry
                // can be hashed into a lookup key.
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
            // Passing the raw id 1001 as a key would not match; the caller must pass the CRC32 of
            // "1001".
            var key_id = PMath.CRC32.compute(data_[i].id.ToString(), uint.MaxValue);
            keySlot_.Add(key_id, i);
        }
        hideFlags = UnityEngine.HideFlags.NotEditable;
    }
    
    /// <summary>
    /// Returns 0 on a miss, which cannot be told apart from a row whose id is 0.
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
    /// A miss returns 0.0f, the same as a stored zero duration.
    /// </summary>
    public float getDurationMinute(uint key)
    {
        int slot;
        if(keySlot_.TryGetValue(key, out slot))
        {
            return data_[slot].durationMinute;
        }
        return 0.0f;
    }
    
    /// <summary>
    /// Returns the row's stored array as an IArray with no strBuffer_ work, since its elements are
    /// numbers.
    /// </summary>
    public ParameterTable.IArray<ushort> getEffectType(uint key)
    {
        int slot;
        if(keySlot_.TryGetValue(key, out slot))
        {
            return data_[slot].effectType;
        }
        return null;
    }
    
    public ParameterTable.IArray<float> getEffectValue(uint key)
    {
        int slot;
        if(keySlot_.TryGetValue(key, out slot))
        {
            return data_[slot].effectValue;
        }
        return null;
    }
}
