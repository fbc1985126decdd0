/// <summary>
/// Maps a reason id string to a message string, both stored as spans into strBuffer_. OnEnable
/// hashes each id with CRC32 into keySlot_. getId and getMessage look a hash up there and return
/// the matching substring, or null on a miss.
/// </summary>
public class Inbox_ReasonTable : ScriptableTableBase
{
    [System.Serializable]
    private struct Data
    {
        public StringType      id;
        public StringType      message;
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
        if(data_ == null || data_.Length == 0) return;
        
        keySlot_ = new System.Collections.Generic.Dictionary<uint, int>();
        for(int i = 0; i < data_.Length; ++i)
        {
            var key_id = PMath.CRC32.compute(strBuffer_.Substring(data_[i].id.offset, data_[i].id.len), uint.MaxValue);
            // Add throws on a repeated hash, so each id must hash uniquely.
            keySlot_.Add(key_id, i);
        }
        hideFlags = UnityEngine.HideFlags.NotEditable;
    }
    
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
    
    /// <summary>
    /// A null result means the hash is not in the table; a stored zero-length span gives an empty
    /// string instead.
    /// </summary>
    public string getMessage(uint key)
    {
        int slot;
        if(keySlot_.TryGetValue(key, out slot))
        {
            var str_len = data_[slot].message;
            return strBuffer_.Substring(str_len.offset, str_len.len);
        }
        return null;
    }
}
