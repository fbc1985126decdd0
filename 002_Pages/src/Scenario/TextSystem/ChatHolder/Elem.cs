/*
 * One recyclable row of a fast scroll list showing a chat entry. reset rebinds the row to an
 * ElemInfo: it hides all three speaker frames, picks one by entry type, sizes the bubble around
 * the text or the stamp to its stored size, loads textures, then shows the frame and starts the
 * loading animation unless the entry already finished it. The read and loaded flags are written
 * back to ElemInfo, so a recycled row restores them. onFreed releases textures, and calcWidth
 * reports the frame's vertical extent for layout.
 */
using FastScrollHolder = Sub.UI.FastScrollHolder;
using System;
using TexClusterForImage;
using UI;
using UniRx;
using UnityEngine;

namespace Scenario.TextSystem.ChatHolder
{
  public class Elem : FastScrollHolder.ElementBase<ElemInfo>
  {
    [Serializable]
    class Base
    {
      public RectTransform root = null;
      public UITextEx msg = null;
      public ImageWithTexCluster stamp = null;
      public VisAnim visAnim = null;
      public RectTransform bg = null;
      public Vector2 textPivot = Vector2.zero;
      public Vector2 textMargin = Vector2.zero;
      public Vector2 textMinMargin = Vector2.zero;
    }

    [Serializable]
    class Partner : Base
    {
      public ImageWithTexCluster icon = null;
      public UITextEx name = null;
    }

    [Serializable]
    class Effect
    {
      public GameObject[] alreadyReadIconList = null;

      public void reset(bool b)
      {
        foreach (var e in alreadyReadIconList)
        {
          if (null == e)
          {
            continue;
          }

          e.SetActive(b);
        }
      }

      public void play(bool b)
      {
        foreach (var e in alreadyReadIconList)
        {
          if (null == e)
          {
            continue;
          }

          e.SetActive(b);
        }
      }
    }

    [Serializable]
    class VisAnim
    {
      public bool IsEnabled
      {
        get
        {
          return null != msgCG && null != loadCG;
        }
      }

      public CanvasGroup msgCG = null;
      public CanvasGroup loadCG = null;
      public float loadSec;
    }

    SerialDisposable bannerDisp_ = new SerialDisposable();

    [SerializeField]
    float minWidth_ = 100f;

    [SerializeField]
    Partner partner_ = null;
    [SerializeField]
    Base user_ = null;
    [SerializeField]
    Base system_ = null;

    [SerializeField]
    CanvasGroup rootCG_ = null;
    [SerializeField]
    Effect effect_ = null;

    /// <summary>
    /// The frame chosen by the last reset; it stays null until the first one.
    /// </summary>
    Base frame_;
    bool isPlayVisAnim_;
    /// <summary>
    /// Holds at most one pending loading delay for this row; finishVisAnim clears it.
    /// </summary>
    SerialDisposable visAnimDisp_ = new SerialDisposable();

    public override void reset(FastScrollHolder.HolderBaseT<ElemInfo> parent, ElemInfo elemInfo)
    {
      // The read icons are restored from the entry, so a recycled row does not keep the previous
      // entry's state.
      effect_.reset(elemInfo.isAlreadyRead);

      user_.root.gameObject.SetActive(false);
      partner_.root.gameObject.SetActive(false);
      system_.root.gameObject.SetActive(false);

      // Every frame's stamp is released before a frame is chosen, so no texture from the previous
      // entry stays loaded. These calls take the visible=false path, which does not read
      // elemInfo_.
      if (null != user_ ? null != user_.stamp : false)
      {
        setVisibleStamp(user_.stamp, false);
      }
      if (null != partner_ ? null != partner_.stamp : false)
      {
        setVisibleStamp(partner_.stamp, false);
      }
      if (null != system_ ? null != system_.stamp : false)
      {
        setVisibleStamp(system_.stamp, false);
      }

      // Any entry that is neither user nor partner uses the system frame.
      frame_ = elemInfo.IsUser ? (Base)user_ : elemInfo.IsPartner ? (Base)partner_ : (Base)system_;

      // メッセージの場合.
      if( elemInfo.IsMsg )
      {
        frame_.bg.gameObject.SetActive(true);

        frame_.msg.text = elemInfo.msg;

        var textSz = frame_.msg.calcPreferredSize();

        // Example: margin (24,16) and text size (200,40) give 224x56. A textMinMargin of (60,60)
        // then raises the height to 60.
        var width = frame_.textMargin.x + textSz.x;
        var height = frame_.textMargin.y + textSz.y;

        frame_.bg.sizeDelta = new Vector2(
            frame_.textMinMargin.x <= width ? width : frame_.textMinMargin.x,
            frame_.textMinMargin.y <= height ? height : frame_.textMinMargin.y);

        var bgRect = frame_.bg.sizeDelta;
        // The Y term uses textPivot.y as it is, whereas TextBgFitter.fit negates its pivot.y.
        frame_.msg.rectTransform.anchoredPosition = new Vector2(
            (bgRect.x - textSz.x) * frame_.textPivot.x,
            (bgRect.y - textSz.y) * frame_.textPivot.y);
      }
      // メッセージ以外の場合.
      else
      {
        frame_.bg.gameObject.SetActive(false);
      }

      // スタンプの場合.
      if( elemInfo.IsStamp )
      {
        frame_.stamp.gameObject.SetActive(true);

        frame_.stamp.rectTransform.sizeDelta = elemInfo.stampSize;
      }
      // スタンプ以外の場合.
      else
      {
        frame_.stamp.gameObject.SetActive(false);
      }

      // The stamp and icon loads below read elemInfo_, so they come after base.reset rebinds the
      // row.
      base.reset(parent, elemInfo);

      setVisibleStamp(frame_.stamp, elemInfo.IsStamp);

      if ( frame_ is Partner )
      {
        setVisibleImage(partner_.icon, true);

        partner_.name.text = elemInfo.TellerName;
      }

      frame_.root.gameObject.SetActive(true);

      // Entries already marked isLoadEnd are passed as forced, so they finish at once instead of
      // replaying the loading view.
      playVisAnim(elemInfo.isLoadEnd);
    }

    /// <summary>
    /// Binds each frame's images to the texture manager so that later load calls have a manager to
    /// work with.
    /// </summary>
    public void firstInitialize(ManagerRoot texClusterManager)
    {
        if (null != user_)
        {
            user_.stamp?.setup(texClusterManager);
        }

        if (null != partner_)
        {
            partner_.stamp?.setup(texClusterManager);
            partner_.icon?.setup(texClusterManager);
        }

        if (null != system_)
        {
            system_.stamp?.setup(texClusterManager);
        }
    }

    /// <summary>
    /// The read state is also stored on the entry, so it survives the row being recycled.
    /// </summary>
    public void playEffect(bool b)
    {
      if (null == elemInfo_)
      {
        return;
      }

      effect_.play(b);
      elemInfo_.isAlreadyRead = b;
    }

    public bool isPlayingVisAnim()
    {
      return isPlayVisAnim_;
    }

    /// <summary>
    /// When force is set or the entry has finished loading, the animation ends at once. Otherwise
    /// the message is hidden and the loading view shown for loadSec; with loadSec 1.5 the text
    /// appears 1.5 s later. A frame missing either canvas group plays nothing.
    /// </summary>
    public void playVisAnim(bool force = false)
    {
      if (null == elemInfo_)
      {
        return;
      }

      if (force || elemInfo_.isLoadEnd)
      {
        finishVisAnim();
        return;
      }

      if (frame_.visAnim.IsEnabled)
      {
        isPlayVisAnim_ = true;

        visAnimDisp_.Disposable =
          Observable.Create<Unit>(obs =>
          {
            return Observable.ReturnUnit()
                .Do(_ =>
                {
                  frame_.visAnim.msgCG.alpha = 0f;
                  frame_.visAnim.loadCG.alpha = 1f;
                })
                .Delay(TimeSpan.FromSeconds(frame_.visAnim.loadSec))
                .Subscribe(obs);
          })
          .TakeUntilDestroy(gameObject)
          .Subscribe(_ => { }, () =>
          {
            finishVisAnim();
          });
      }
    }

    /// <summary>
    /// Marks the entry as loaded so it never replays, restores the message alpha to 1 and the
    /// loading alpha to 0, then drops the pending delay.
    /// </summary>
    public void finishVisAnim()
    {
      if (null == elemInfo_)
      {
        return;
      }

      elemInfo_.isLoadEnd = true;
      isPlayVisAnim_ = false;

      if (null != frame_?.visAnim.msgCG)
      {
        frame_.visAnim.msgCG.alpha = 1f;
      }
      if (null != frame_?.visAnim.loadCG)
      {
        frame_.visAnim.loadCG.alpha = 0f;
      }

      visAnimDisp_.Disposable = null;
    }

    /// <summary>
    /// Loads the partner icon only when none is loaded or the key differs from the current texture,
    /// so a recycled row showing the same speaker does not reload it. A null sprite name, or a
    /// hidden image, releases the texture.
    /// </summary>
    private void setVisibleImage(ImageWithTexCluster image, bool visible)
    {
      if (image != null)
      {
        if (visible)
        {
          if (image.CurrentState == ManagerRoot.HandlerState.NoImage)
          {
            if (elemInfo_.SpriteName == null)
            {
              image.forceRelease();
            }
            else
            {
              image.load(elemInfo_.SpriteName, elemInfo_.SpriteABName);
            }
          }
          else
          {
            UInt64 key = ImageWithTexCluster.calcKey(elemInfo_.SpriteName, elemInfo_.SpriteABName);
            if (key != image.TexKey)
            {
              image.load(elemInfo_.SpriteName, elemInfo_.SpriteABName);
            }
          }
        }
        else
        {
          if (image.CurrentState != ManagerRoot.HandlerState.NoImage)
          {
            image.forceRelease();
          }
        }
      }
    }

    /// <summary>
    /// Same rules as setVisibleImage, keyed on stampId, which is used as both the sprite name and
    /// the bundle name.
    /// </summary>
    private void setVisibleStamp(ImageWithTexCluster image, bool visible)
    {
      if (image != null)
      {
        if (visible)
        {
          if (image.CurrentState == ManagerRoot.HandlerState.NoImage)
          {
            if (elemInfo_.stampId == null)
            {
              image.forceRelease();
            }
            else
            {
              image.load(elemInfo_.stampId, elemInfo_.stampId);
            }
          }
          else
          {
            UInt64 key = ImageWithTexCluster.calcKey(elemInfo_.stampId, elemInfo_.stampId);
            if (key != image.TexKey)
            {
              image.load(elemInfo_.stampId, elemInfo_.stampId);
            }
          }
        }
        else
        {
          if (image.CurrentState != ManagerRoot.HandlerState.NoImage)
          {
            image.forceRelease();
          }
        }
      }
    }

    /// <summary>
    /// Runs when the row is returned; it releases every stamp and icon texture the row may hold.
    /// </summary>
    protected override void onFreed()
    {
      base.onFreed();

      if( null != user_ )
      {
        user_.stamp?.forceRelease();
      }

      if( null != partner_ )
      {
        partner_.stamp?.forceRelease();
        partner_.icon?.forceRelease();
      }

      if( null != system_ )
      {
        system_.stamp?.forceRelease();
      }
    }

    protected override float calcWidth()
    {
      // すでにオブジェクトが破棄されていたりする挙動があるので、
      // 負数入れておきます.
      if (null == frame_)
      {
        return -1f;
      }

      if (null == frame_.root)
      {
          return -1f;
      }

      if (null == frame_.bg)
      {
          return -1f;
      }

      var height = 0f;

      // Height is the distance from the row origin down to the child's bottom edge. Example: root
      // y -10, bg y -20 and bg height 60 give 30 + 60 = 90, which the Max below raises to a
      // minWidth_ of 100.
      if( elemInfo_.IsMsg )
      {
        var posY = frame_.root.anchoredPosition.y;
        height = (posY + frame_.bg.anchoredPosition.y) * -1f + frame_.bg.sizeDelta.y;
      }
      else
      {
        var posY = frame_.root.anchoredPosition.y;
        height = (posY + frame_.stamp.rectTransform.anchoredPosition.y) * -1f + frame_.stamp.rectTransform.sizeDelta.y;
      }

      return Mathf.Max( minWidth_, height );
    }
  }
}
