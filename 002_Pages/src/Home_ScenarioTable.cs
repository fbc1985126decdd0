/// <summary>
/// Maps a scenario id string to a script name string, both kept as spans into the shared
/// strBuffer_. OnEnable indexes rows by the CRC32 of their id text in keySlot_. Each getter takes
/// that hash, finds the row and returns the cut-out substring, or null when the hash is unknown.
/// </summary>
public class Home_ScenarioTable : ScriptableTableBase
{
    [System.Serializable]
    private struct Data
    {
        public StringType      id;
        public StringType      scriptName;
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
        // An empty or null data_ leaves keySlot_ unbuilt here, and the getters read keySlot_.
        if(data_ == null || data_.Length == 0) return;
        
        keySlot_ = new System.Collections.Generic.Dictionary<uint, int>();
        for(int i = 0; i < data_.Length; ++i)
        {
            var key_id = PMath.CRC32.compute(strBuffer_.Substring(data_[i].id.offset, data_[i].id.len), uint.MaxValue);
            // A repeated id, or two ids with equal CRC32, makes Add throw and stops indexing.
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
    /// The key must be hashed the same way as OnEnable does, with seed uint.MaxValue over the id
    /// text; a miss gives null.
    /// </summary>
    public string getScriptName(uint key)
    {
        int slot;
        if(keySlot_.TryGetValue(key, out slot))
        {
            var str_len = data_[slot].scriptName;
            return strBuffer_.Substring(str_len.offset, str_len.len);
        }
        return null;
    }
}
