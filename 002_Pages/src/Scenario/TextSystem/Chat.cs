/*
 * Chat-style text display: each message or stamp becomes an ElemInfo pushed into a scroll holder,
 * with its speaker classified as user, system or partner by getElemType. setup must run first. It
 * stores the user and partner ids, fills the header from the character table or else the NPC
 * table, prepares the holder and hides the background image. Progress icons, read effects and the
 * per-entry loading animation are handed to the progress icon, the header and the holder.
 */
using System;
using System.Linq;
using TexClusterForImage;
using UI;
using UnityEngine;

namespace Scenario.TextSystem
{
  public sealed class Chat : Base
  {
    [SerializeField]
    private ChatHolder.ScrollHolder holder_ = null;
    [SerializeField]
    private Header header_ = null;
    [SerializeField]
    private ProgressIcon progressIcon_ = null;
    [SerializeField]
    private ImageIllust.ImageViewer bgImage_ = null;

    uint userId_;
    uint partnerId_;

    /// <summary>
    /// A partnerId of 0, or an id found in neither table, leaves the header name and icon null. The
    /// character table wins when an id appears in both.
    /// </summary>
    public void setup(ManagerRoot texMgr, uint userId, uint partnerId, int elemNumMax, bool isUnique)
    {
      userId_ = userId;
      partnerId_ = partnerId;

      var charaAcc = Singleton<Chara_BaseTableAccessor>.Instance;
      var actAcc = Singleton<Ex_ActressTableAccessor>.Instance;
      var npcAcc = Singleton<NpcTableAccessor>.Instance;

      string partnerName = null;
      string partnerIcon = null;
      if (0 != partnerId_)
      {
        if (charaAcc.containsKeyHash(partnerId_))
        {
          var actId = charaAcc.getExActressId(partnerId_);
          partnerName = Configs.getMessageStr(actAcc.getHandleName(actId));
          partnerIcon = actAcc.getHandleIcon(actId);
        }
        else if (npcAcc.containsKeyHash(partnerId_))
        {
          partnerName = Configs.getMessageStr(npcAcc.getHandleName(partnerId_));
          partnerIcon = npcAcc.getHandleIcon(partnerId_);
        }
      }

      header_.setup(texMgr, partnerName, partnerIcon);
      holder_.setup(texMgr, elemNumMax, isUnique);
      progressIcon_.reset();
      bgImage_.gameObject.SetActive(false);
    }

    public override void addMsg(ScrArg argId, string msg)
    {
      // The script argument is hashed first; from there the path is the same as the uint overload.
      var id = Util.convArgtoHash(argId);
      var type = getElemType(id);
      holder_.pushBack(new ChatHolder.ElemInfo(type, id, msg));
      // Each new entry resets the progress icon, so auto-advance progress restarts for it.
      progressIcon_.reset();
    }

    public override void addMsg(uint id, string msg)
    {
      var type = getElemType(id);
      holder_.pushBack(new ChatHolder.ElemInfo(type, id, msg));
      progressIcon_.reset();
    }

    public override void addStamp(uint id, string stamp, UnityEngine.Vector2 size)
    {
      var type = getElemType(id);
      holder_.pushBack(new ChatHolder.ElemInfo(type, id, stamp, size));
      progressIcon_.reset();
    }

    /// <summary>
    /// Replaces the base behaviour completely: collider_ is not touched. Input is gated by the
    /// inside checker and by cutting off raycasts on the holder's image.
    /// </summary>
    public override void setInputEnabled(bool enabled)
    {
      if (null != insideChecker_)
      {
        insideChecker_.enabled = enabled;
      }

      var img = holder_.GetComponent<UIImageEx>();
      if (null != img)
      {
          img.ForceCutoffRaycast = !enabled;
      }
    }

    public override void clear()
    {
      holder_.removeAll();
    }

    public override void remove(int idx)
    {
      // The elements are copied to an array so they can be indexed; an idx out of range is
      // ignored.
      var elements = holder_.Elements.ToArray();

      if (0 <= idx && idx < elements.Length)
      {
        holder_.remove(elements[idx]);
      }
    }

    public override void removeLast()
    {
      // With no elements, LastOrDefault yields null and nothing is removed.
      var elements = holder_.Elements.LastOrDefault();

      if (null != elements)
      {
        holder_.remove(elements);
      }
    }

    public override void playBodyEffect(bool b)
    {
      // For the chat, the body effect is shown as the header's online/offline status.
      header_.setOnlineStatus(b);
    }

    public override void playElemEffect(bool b)
    {
      holder_.playElemEffect(b);
    }

    public override bool isVisAnim()
    {
      return holder_.isPlayingVisAnim();
    }

    public override void endVisAnim()
    {
      holder_.finishVisAnim();
    }

    public override void rateProgress(float rate)
    {
      progressIcon_.setAutoIconProgress(rate);
    }

    public override void showProgress(bool isShow, bool isAuto)
    {
      progressIcon_.setAutoIconActive(isShow && isAuto);
      progressIcon_.setNextIconActive(isShow && !isAuto);
    }

    public override void resetProgress()
    {
      progressIcon_.reset();
    }

    public override UniRx.IObservable<UniRx.Unit> setBGTexture(uint id)
    {
        if (null == bgImage_) { return UniRx.Observable.ReturnUnit(); }

        bgImage_.gameObject.SetActive(true);
        // The background becomes visible before it loads; the returned observable lets callers
        // wait until the viewer finishes its setup.
        return bgImage_.setup(id, 1f, ImageIllust.Base.AdjustType.Scale);
    }

    /// <summary>
    /// Order matters. Id 0, the reserved "user" hash and this chat's userId_ all map to User; the
    /// "system" hash maps to System. Any other id, including ones that are not partnerId_, is
    /// treated as Partner.
    /// </summary>
    ChatHolder.ElemInfo.Type getElemType(uint id)
    {
      if( 0 == id )
      {
        return ChatHolder.ElemInfo.Type.User;
      }

      if( idUser_g == id )
      {
        return ChatHolder.ElemInfo.Type.User;
      }

      if( userId_ == id )
      {
        return ChatHolder.ElemInfo.Type.User;
      }

      if (idSystem_g == id )
      {
        return ChatHolder.ElemInfo.Type.System;
      }

      return ChatHolder.ElemInfo.Type.Partner;
    }

    [Serializable]
    class Header
    {
      public UITextEx name = null;
      public ImageWithTexCluster icon = null;

      public GameObject onlineStatus = null;
      public GameObject offlineStatus = null;

      public void setup(ManagerRoot texMgr, string name, string icon)
      {
        this.name.text = name;

        // The icon is bound to the texture manager only once; later setups reuse that binding.
        if (false == this.icon.IsInitiaized)
        {
            this.icon.setup(texMgr);
        }

        // アイコンをロード.
        this.icon.load(icon, icon);

        // Every setup starts the header in the online state.
        setOnlineStatus(true);
      }

      public void setOnlineStatus(bool isOn)
      {
        onlineStatus.SetActive(isOn);
        offlineStatus.SetActive(!isOn);
      }
    }
  }
}
