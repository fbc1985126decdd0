/*
 * Data for one chat entry, either a text message or a stamp, which scroll rows bind to. Both
 * constructors resolve the speaker id to a display name and an icon sprite name, using the
 * character table through its actress id first and the NPC table otherwise; id 0 or an unknown id
 * leaves both null. isAlreadyRead and isLoadEnd are mutable and are written back by rows, so the
 * state outlives row recycling.
 */
using TexClusterForImage;
using UI;
using UniRx;
using UnityEngine;

namespace Scenario.TextSystem.ChatHolder
{
  public sealed class ElemInfo
  {
    public enum Type
    {
      User,
      System,
      Partner,
    }

    public readonly Type type;
    public readonly uint tellerId;
    public readonly string msg;
    public readonly string stampId;
    public readonly Vector2 stampSize;
    /// <summary>
    /// Mutable flags: rows set these so a recycled row restores the read icon and skips the loading
    /// view.
    /// </summary>
    public bool isAlreadyRead;
    public bool isLoadEnd;
    private string spriteName_;
    private string tellerName_;

    public ElemInfo(Type type, uint id, string msg)
    {
      var charaAcc = Singleton<Chara_BaseTableAccessor>.Instance;
      var actAcc = Singleton<Ex_ActressTableAccessor>.Instance;
      var npcAcc = Singleton<NpcTableAccessor>.Instance;

      this.type = type;
      this.tellerId = id;

      // Id 0 skips the lookup, leaving the name and sprite null; a partner row then shows no name
      // and releases its icon.
      if (0 != id)
      {
        if (charaAcc.containsKeyHash(id))
        {
          var actId = charaAcc.getExActressId(id);
          tellerName_ = Configs.getMessageStr(actAcc.getHandleName(actId));
          spriteName_ = actAcc.getHandleIcon(actId);
        }
        else if (npcAcc.containsKeyHash(id))
        {
          tellerName_ = Configs.getMessageStr(npcAcc.getHandleName(id));
          spriteName_ = npcAcc.getHandleIcon(id);
        }
      }

      this.msg = msg;
      this.stampId = null;
      this.stampSize = Vector2.zero;
      this.isAlreadyRead = false;
      this.isLoadEnd = false;
    }

    /// <summary>
    /// Stamp entry: msg is null, and isLoadEnd keeps its default of false, the same as a message
    /// entry.
    /// </summary>
    public ElemInfo(Type type, uint id, string stampId, Vector2 stampSize)
    {
      var charaAcc = Singleton<Chara_BaseTableAccessor>.Instance;
      var actAcc = Singleton<Ex_ActressTableAccessor>.Instance;
      var npcAcc = Singleton<NpcTableAccessor>.Instance;

      this.type = type;
      this.tellerId = id;

      if( 0 != id )
      {
        if( charaAcc.containsKeyHash(id) )
        {
          var actId = charaAcc.getExActressId(id);
          tellerName_ = Configs.getMessageStr(actAcc.getHandleName(actId));
          spriteName_ = actAcc.getHandleIcon(actId);
        }
        else if( npcAcc.containsKeyHash(id))
        {
          tellerName_ = Configs.getMessageStr(npcAcc.getHandleName(id));
          spriteName_ = npcAcc.getHandleIcon(id);
        }
      }

      this.msg = null;
      this.stampId = stampId;
      this.stampSize = stampSize;
      this.isAlreadyRead = false;
    }

    public bool IsUser { get { return Type.User == type; } }
    public bool IsSystem { get { return Type.System == type; } }
    public bool IsPartner { get { return Type.Partner == type; } }

    /// <summary>
    /// The kind depends on stampId alone: a null or empty stampId makes the entry a message, even
    /// one built by the stamp constructor.
    /// </summary>
    public bool IsMsg { get { return string.IsNullOrEmpty(stampId); } }
    public bool IsStamp { get { return !string.IsNullOrEmpty(stampId); } }

    public string TellerName { get { return tellerName_; } }
    public string SpriteName { get { return spriteName_; } }
    /// <summary>
    /// Returns the same value as SpriteName, so icon loads pass an identical name and bundle name.
    /// </summary>
    public string SpriteABName { get { return spriteName_; } }
  }
}
