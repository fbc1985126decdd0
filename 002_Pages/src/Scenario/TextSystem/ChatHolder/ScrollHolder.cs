/*
 * Keeps a chat-style list of elements and eases the view to its end whenever an element is added.
 * pushBack first trims to the size limit, then, when uniqueness is on, drops earlier entries from
 * the same teller, and then finishes the reveal animations still running on older elements. Only
 * after that does it append the new element and start the scroll. Update advances that scroll each
 * frame before running the base update. setup stores the limit, the uniqueness flag and the
 * texture manager, which elementFirstInitializerBody passes to each new element.
 */
using System.Linq;

namespace Scenario.TextSystem.ChatHolder {
  public class ScrollHolder : Sub.UI.FastScrollHolder.HolderBaseT<ElemInfo> {
    [UnityEngine.SerializeField]
    private Elem elementPrefab_;
    [UnityEngine.SerializeField]
    private Sub.UI.FastScrollHolder.HolderBase.ScrollDirectionType scrollDirection_;
    [UnityEngine.SerializeField]
    private Sub.UI.FastScrollHolder.HolderBase.PivotType pivot_ = Sub.UI.FastScrollHolder.HolderBase.PivotType.Bottom;
    [UnityEngine.SerializeField]
    private Sub.UI.FastScrollHolder.HolderBase.BlanckElementAlignType blankElementAlign_;
    [UnityEngine.SerializeField]
    private Sub.UI.FastScrollHolder.ScrollbarBase scrollbar_;
    [UnityEngine.SerializeField]
    private bool isToggleVisScrollbarHandleOnly_ = true;

    /// <summary>
    /// Zero or a negative value turns the size limit off, because the check below requires a
    /// positive limit.
    /// </summary>
    private int elemNumMax_ = 2;

    private const float SCROLL_SEC = 0.25f;

    private TexClusterForImage.ManagerRoot texClusterManager_;
    private bool isUnique_;

    private bool playScroll_ = false;
    private float scrollValue_;

    public ScrollHolder() {}

    public override Sub.UI.FastScrollHolder.HolderBase.ScrollDirectionType ScrollDirection {
      get { return scrollDirection_; }
    }

    public override Sub.UI.FastScrollHolder.HolderBase.PivotType Pivot {
      get { return pivot_; }
    }

    public override Sub.UI.FastScrollHolder.HolderBase.BlanckElementAlignType BlankElementAlign {
      get { return blankElementAlign_; }
    }

    public override Sub.UI.FastScrollHolder.ScrollbarBase Scrollbar {
      get { return scrollbar_; }
    }

    public override bool IsToggleVisScrollbarHandleOnly {
      get { return isToggleVisScrollbarHandleOnly_; }
    }

    public void setup(TexClusterForImage.ManagerRoot texClusterManager, int elemNumMax, bool isUnique) {
      this.texClusterManager_ = texClusterManager;
      this.elemNumMax_ = elemNumMax;
      this.isUnique_ = isUnique;
    }

    protected override void elementFirstInitializerBody(Sub.UI.FastScrollHolder.ElementBase<ElemInfo> elem) {
      base.elementFirstInitializerBody(elem);
      ((Elem)elem).firstInitialize(texClusterManager_);
    }

    /// <summary>back側に追加します</summary>
    public override void pushBack(ElemInfo elemInfo) {

      // 数量制限
      if(0 < elemNumMax_ && elemNumMax_ <= this.ElemNum) {
        // Only the first (oldest) element is removed per push. With a limit of 2 and two held, one
        // is removed, so the new element makes two again.
        var ds = Elements.ToArray();
        remove(ds[0]);
      }

      // 同一表示者発言の場合削除
      if(isUnique_) {
        // The matches are copied to an array first so removing them does not change the sequence
        // being read, and they are removed from the last one back.
        var l = Elements.Where(m => m.tellerId == elemInfo.tellerId).ToArray();
        for(int i=l.Length-1; 0<=i; --i) {
          remove(l[i]);
        }
      }

      // 再生中演出停止
      if(0 < ElemNum) {
        // Older elements are jumped to their finished look and marked as loaded, so only the newly
        // pushed element animates.
        foreach(var ele in AllActiveElemObj) {
          if(ele == null) { continue; }
          var e = ele.gameObject;
          if(e == null) { continue; }
          var se = e.GetComponent<Elem>();
          if(se == null) { continue; }
          se.finishVisAnim();
        }
        foreach(var e in Elements) {
          e.isLoadEnd = true;
        }
      }

      base.pushBack(elemInfo);

      // A scroll already under way keeps its progress instead of starting over from zero.
      if(!playScroll_) {
        scrollValue_ = 0f;
      }
      playScroll_ = true;
    }

    public bool isPlayingVisAnim() {
      if(elemObjPool_ == null || AllActiveElemObj == null || ElemNum == 0) {
        return false;
      }
      return AllActiveElemObj.Any(a => ((Elem)a).isPlayingVisAnim());
    }

    public void finishVisAnim() {
      if(elemObjPool_ == null || AllActiveElemObj == null || ElemNum == 0) {
        return;
      }
      foreach(var a in AllActiveElemObj) {
        ((Elem)a).finishVisAnim();
      }
    }

    public void playElemEffect(bool b) {
      if(elemObjPool_ == null || this.AllActiveElemObj == null || ElemNum == 0) {
        return;
      }
      foreach(var a in this.AllActiveElemObj) {
        ((Elem)a).playEffect(b);
      }
    }

    protected override Sub.UI.FastScrollHolder.ElementBase<ElemInfo> ElemObjPrefab {
      get { return elementPrefab_; }
    }

    protected override void Update() {

      if(playScroll_) {
        //スクロール実装
        var DT = Timer.Statics.fixedDeltaT();
        // Progress grows by frame time over 0.25 s, and a single step is capped at 1. At 0.02 s
        // per frame it grows 0.08 a frame and ends after about 13 frames.
        scrollValue_ += UnityEngine.Mathf.Min(DT / SCROLL_SEC, 1f);

        // Eases the current view position toward 1 by the accumulated progress.
        resetViewPos(PMath.NTweener.easeOutCirc(ViewPos, 1f, scrollValue_));

        //1.0に達したら終わり
        if(0.9999f <= scrollValue_) {
          playScroll_ = false;
          scrollValue_ = 0f;
        }
      }

      base.Update();

    }

  }
}
