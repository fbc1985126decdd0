/*
 * Holds a read-only table, loaded as a serialized asset, that maps an id string to four lists of
 * strings. Rows store only offset/len spans into the shared strBuffer_ text. OnEnable hashes each
 * row's id with CRC32 into keySlot_, mapping hash to row index. Each getter takes such a hash,
 * finds the row and cuts its strings out of strBuffer_, so OnEnable must have run before any
 * getter is called.
 */
using System.Linq;

public class Home_Private_PropartyTable : ScriptableTableBase
{
    [System.Serializable]
    private struct Data
    {
        public StringType      id;
        public StringArray     prefabName;
        public StringArray     nodeId;
        public StringArray     birthdayPrefabName;
        public StringArray     birthdayNodeId;
    }
    
    [UnityEngine.SerializeField]
    private Data[] data_;
    
    /// <summary>
    /// Allocates a new array on every read, with entry i being row i's id; hashing an entry the way
    /// OnEnable does yields a valid lookup key.
    /// </summary>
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
        // With no rows it returns before keySlot_ is created here.
        if(data_ == null || data_.Length == 0) return;
        
        keySlot_ = new System.Collections.Generic.Dictionary<uint, int>();
        for(int i = 0; i < data_.Length; ++i)
        {
            var key_id = PMath.CRC32.compute(strBuffer_.Substring(data_[i].id.offset, data_[i].id.len), uint.MaxValue);
            // Dictionary.Add throws when two ids hash alike, so a duplicate id makes enabling
            // fail.
            keySlot_.Add(key_id, i);
        }
        // NotEditable keeps the loaded asset from being changed in the Unity Inspector.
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
    
    public ParameterTable.IArray<string> getPrefabName(uint key)
    {
        int slot;
        if(keySlot_.TryGetValue(key, out slot))
        {
            // Builds a fresh string array on each call, one entry per span; a row with two spans
            // gives two strings, and an unknown key gives null, not an empty array.
            return new ParameterTable.CSharpArray<string>(data_[slot].prefabName.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray());
        }
        return null;
    }
    
    public ParameterTable.IArray<string> getNodeId(uint key)
    {
        int slot;
        if(keySlot_.TryGetValue(key, out slot))
        {
            return new ParameterTable.CSharpArray<string>(data_[slot].nodeId.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray());
        }
        return null;
    }
    
    public ParameterTable.IArray<string> getBirthdayPrefabName(uint key)
    {
        int slot;
        if(keySlot_.TryGetValue(key, out slot))
        {
            return new ParameterTable.CSharpArray<string>(data_[slot].birthdayPrefabName.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray());
        }
        return null;
    }
    
    public ParameterTable.IArray<string> getBirthdayNodeId(uint key)
    {
        int slot;
        if(keySlot_.TryGetValue(key, out slot))
        {
            return new ParameterTable.CSharpArray<string>(data_[slot].birthdayNodeId.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray());
        }
        return null;
    }
}
