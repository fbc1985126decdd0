/// <summary>
/// Maps a numeric ticket id to a name and a possession limit. OnEnable hashes the decimal text of
/// each id with CRC32 into keySlot_, and the getters look up that hash to return the row's field. A
/// miss gives null for the name and 0 for numbers.
/// </summary>
public class Item_Promo_TicketTable : ScriptableTableBase
{
    [System.Serializable]
    private struct Data
    {
        public uint            id;
        public StringType      name;
        public int             possessionLimit;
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
            // For id 42 the lookup key is the CRC32 of "42", not 42; equal hashes throw in Add.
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
    
    /// <summary>
    /// Returns 0 on a miss, the same value as a stored limit of 0.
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
}
