/*
 * Maps float ids to rows holding startAt and endAt text plus lists of modelNames and seIds.
 * OnEnable builds keySlot_ from the CRC32 of each id's ToString text, mapped to its row index. The
 * getters turn a key into that row, slice strings from strBuffer_ and return null for unknown
 * keys.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Game_Title_BaseTable : ScriptableTableBase
{
  [System.Serializable]
  private struct Data
  {
    public float id;
    public StringType startAt;
    public StringType endAt;
    public StringArray modelNames;
    public StringArray seIds;
  }

  [SerializeField]
  Data[] data_;

  public override string[] Keys
  {
    get
    {
      var keys = new string[this.Count];
      for (int i = 0; i < data_.Length; ++i)
      {
        // The key text is the float's ToString form, e.g. an id of 3 gives "3", so callers must
        // hash that same text to get a matching key.
        keys[i] = data_[i].id.ToString();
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
          data_[i].id.ToString());
      // Two ids whose text hashes alike make Add throw and stop the build.
      keySlot_.Add(crc32, i);
    }
    hideFlags = HideFlags.NotEditable;
  }

  public string getStartAt(uint key)
  {
    int slot = -1;
    if (keySlot_.TryGetValue(key, out slot))
    {
      var t = data_[slot].startAt;
      return strBuffer_.Substring(t.offset, t.len);
    }
    return null;
  }


  public string getEndAt(uint key)
  {
    int slot = -1;
    if (keySlot_.TryGetValue(key, out slot))
    {
      var t = data_[slot].endAt;
      return strBuffer_.Substring(t.offset, t.len);
    }
    return null;
  }


  public ParameterTable.IArray<string> getModelNames(uint key)
  {
    int slot = -1;
    if (keySlot_.TryGetValue(key, out slot))
    {
      var list = data_[slot].modelNames;
      // A new string array is built per call, with one entry per stored StringType.
      return new ParameterTable.CSharpArray<string>(list.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray());
    }
    return null;
  }


  public ParameterTable.IArray<string> getSeIds(uint key)
  {
    int slot = -1;
    if (keySlot_.TryGetValue(key, out slot))
    {
      var list = data_[slot].seIds;
      return new ParameterTable.CSharpArray<string>(list.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray());
    }
    return null;
  }

}
