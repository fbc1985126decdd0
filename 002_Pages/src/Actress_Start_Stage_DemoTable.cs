/*
 * Holds serialized rows for a stage demo sequence and answers lookups by a uint key. Each text
 * field is stored as an offset and length into strBuffer_, so every getter slices that shared
 * buffer on demand. OnEnable must run before any getter. It fills keySlot_ with the CRC32 of each
 * row's id text, mapped to the row index. The getters then resolve the key to a row and return
 * null when the key is absent.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Actress_Start_Stage_DemoTable : ScriptableTableBase
{
  [System.Serializable]
  private struct Data
  {
    /// <summary>
    /// id is the row's key text, and its CRC32 is the value callers pass as key to the getters.
    /// </summary>
    public StringType id;
    public StringType cutFile;
    public StringType animStateName;
    public StringType camStateName;
    public StringType bgmName;
    public StringArray voiceIds;
    public FloatArray voiceDelayTimes;
    public FloatArray timeAfterPlayback;
  }

  [SerializeField]
  Data[] data_;

  public override string[] Keys
  {
    get
    {
      // Keys are returned in row order, so keys[i] names row i, the same index OnEnable stores in
      // keySlot_.
      var keys = new string[this.Count];
      for (int i = 0; i < data_.Length; ++i)
      {
        keys[i] = strBuffer_.Substring(
            data_[i].id.offset, data_[i].id.len);
      }
      return keys;
    }
  }

  public override int Count
  {
    get { return data_.Length; }
  }

  //------------------------------------------------------
  void OnEnable()
  {
    // table is empty. 
    if (data_ == null || data_.Length == 0)
      return;

    // build keyslot
    keySlot_ = new Dictionary<uint, int>();
    for (int i = 0; i < data_.Length; ++i)
    {
      // 映射テーブルはcrc32で計算.
      var crc32 = PMath.CRC32.compute(
          strBuffer_.Substring(data_[i].id.offset, data_[i].id.len));
      // Add throws if two ids share a CRC32, so ids must hash to distinct values.
      keySlot_.Add(crc32, i);
    }
    hideFlags = HideFlags.NotEditable;
  }

  public string getId(uint key)
  {
    int slot = -1;
    if (keySlot_.TryGetValue(key, out slot))
    {
      var t = data_[slot].id;
      return strBuffer_.Substring(t.offset, t.len);
    }
    return null;
  }


  public string getCutFile(uint key)
  {
    int slot = -1;
    if (keySlot_.TryGetValue(key, out slot))
    {
      var t = data_[slot].cutFile;
      return strBuffer_.Substring(t.offset, t.len);
    }
    return null;
  }


  public string getAnimStateName(uint key)
  {
    int slot = -1;
    if (keySlot_.TryGetValue(key, out slot))
    {
      var t = data_[slot].animStateName;
      return strBuffer_.Substring(t.offset, t.len);
    }
    return null;
  }


  public string getCamStateName(uint key)
  {
    int slot = -1;
    if (keySlot_.TryGetValue(key, out slot))
    {
      var t = data_[slot].camStateName;
      return strBuffer_.Substring(t.offset, t.len);
    }
    return null;
  }


  public string getBgmName(uint key)
  {
    int slot = -1;
    if (keySlot_.TryGetValue(key, out slot))
    {
      var t = data_[slot].bgmName;
      return strBuffer_.Substring(t.offset, t.len);
    }
    return null;
  }


  public ParameterTable.IArray<string> getVoiceIds(uint key)
  {
    int slot = -1;
    if (keySlot_.TryGetValue(key, out slot))
    {
      var list = data_[slot].voiceIds;
      // Builds a fresh string array on every call by slicing each stored entry from strBuffer_.
      return new ParameterTable.CSharpArray<string>(list.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray());
    }
    return null;
  }


  public ParameterTable.IArray<float> getVoiceDelayTimes(uint key)
  {
    int slot = -1;
    if (keySlot_.TryGetValue(key, out slot))
    {
      // Float arrays are handed back as stored, with no per-call conversion.
      return data_[slot].voiceDelayTimes;
    }
    return null;
  }


  public ParameterTable.IArray<float> getTimeAfterPlayback(uint key)
  {
    int slot = -1;
    if (keySlot_.TryGetValue(key, out slot))
    {
      return data_[slot].timeAfterPlayback;
    }
    return null;
  }

}
