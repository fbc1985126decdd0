/*
 * Looks up a reward message by the CRC32 of an integer id's decimal text. It uses the row index
 * that OnEnable stores in keySlot_ and slices the message from strBuffer_.
 */
using System.Collections.Generic;
using UnityEngine;

public class Stage_Reward_Perfect_BonusTable : ScriptableTableBase
{
  [System.Serializable]
  private struct Data
  {
    public int id;
    public StringType reward_msg;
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
      // Duplicate ids give equal hashes and make Add throw.
      keySlot_.Add(crc32, i);
    }
    hideFlags = HideFlags.NotEditable;
  }

  public int getId(uint key)
  {
    int slot = -1;
    if (keySlot_.TryGetValue(key, out slot))
      return this.data_[slot].id;
    // Returns 0 for an unknown key, which cannot be told apart from a row whose id is 0.
    return 0;
  }


  public string getReward_msg(uint key)
  {
    int slot = -1;
    if (keySlot_.TryGetValue(key, out slot))
    {
      var t = data_[slot].reward_msg;
      return strBuffer_.Substring(t.offset, t.len);
    }
    // A null result means no row has this key.
    return null;
  }

}
