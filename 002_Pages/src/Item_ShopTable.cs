/// <summary>
/// Maps a numeric shop item id to a price and two description texts. OnEnable hashes each id's
/// decimal text with CRC32 into keySlot_. Each getter takes that hash, finds the row and returns
/// the field, with strings cut out of strBuffer_. A miss returns null for strings and 0 for
/// numbers.
/// </summary>
public class Item_ShopTable : ScriptableTableBase
{
    [System.Serializable]
    private struct Data
    {
        public uint            id;
        public ushort          price;
        public StringType      desc;
        public StringType      shortDesc;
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
            // The key is the CRC32 of the id text, as "8" for id 8; a duplicate id throws in Add.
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
    /// Price is a ushort, so it ranges from 0 to 65535; an unknown key also returns 0, the same as
    /// a free item.
    /// </summary>
    public ushort getPrice(uint key)
    {
        int slot;
        if(keySlot_.TryGetValue(key, out slot))
        {
            return data_[slot].price;
        }
        return 0;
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
}
