using System.Linq;
using UnityEngine;
using PMath;
using Sub.UI.FastScrollHolder;

namespace Scenario.TextSystem.NovelHolder {
  /// <summary>
  /// Holds the novel lines in order and keeps the newest one animating. pushBack fades the previous
  /// newest line and completes the older ones, appends the new line, and then starts its character
  /// reveal. The progress-icon methods reach only the last line through elemDatasLast_ and do
  /// nothing when it or its component is missing. Update, unlike the chat holder's, moves the
  /// scroll every frame.
  /// </summary>
  public class ScrollHolder : HolderBaseT<ElemInfo> {
    [SerializeField]
    private Elem elementPrefab_;
    [SerializeField]
    private ScrollDirectionType scrollDirection_;
    [SerializeField]
    private PivotType pivot_ = PivotType.Bottom;
    [SerializeField]
    private BlanckElementAlignType blankElementAlign_;

    private TexClusterForImage.ManagerRoot texClusterManager_;

    private const float SCROLL_SEC = 0.25f;

    private float scrollValue_;

    public ScrollHolder() { }

    public override ScrollDirectionType ScrollDirection {
      get { return scrollDirection_; }
    }

    public override PivotType Pivot {
      get { return pivot_; }
    }

    public override BlanckElementAlignType BlankElementAlign {
      get { return blankElementAlign_; }
    }

    public override ScrollbarBase Scrollbar {
      // This list has no scrollbar.
      get { return null; }
    }

    public void setup(TexClusterForImage.ManagerRoot texClusterManager) {
      this.texClusterManager_ = texClusterManager;
    }

    protected override void elementFirstInitializerBody(ElementBase<ElemInfo> elem) {
      base.elementFirstInitializerBody(elem);
      ((Elem)elem).firstInitialize(texClusterManager_);
    }

    /// <summary>back側に追加します</summary>
    public override void pushBack(ElemInfo elemInfo) {
      if(0 < ElemNum) {
        var lastEleId = Elements.Max(a => a.id);
        foreach(var ele in AllActiveElemObj) {
          if(ele == null) { continue; }
          var e = ele.gameObject;
          if(e == null) { continue; }
          var se = e.GetComponent<Elem>();
          if(se == null) { continue; }
          // The newest existing line fades normally. Older lines are forced, which completes their
          // text without fading.
          se.playFade(force: !(lastEleId == ele.Info.id));
        }
      }

      base.pushBack(elemInfo);

      // After the base push, the last entry is the line just added.
      if(elemDatasLast_ == null) { return; }
      var go = elemDatasLast_.GameObject;
      if(go == null) { return; }
      var newLastEle = go.GetComponent<Elem>();
      if(newLastEle == null) { return; }
      newLastEle.playEscapement();

    }

    /// <summary>
    /// A list with no elements counts any id as current. With ids 0 to 2 held, id 2 is current and
    /// id 1 is not.
    /// </summary>
    public bool isCurrentElem(int id) {
      if(ElemNum <= 0) {
        return true;
      }
      var lastEleId = Elements.Max(a => a.id);
      return lastEleId <= id;
    }

    public bool isPlaying() {
      if(elemObjPool_ == null || AllActiveElemObj == null || ElemNum == 0) {
        return false;
      }
      return AllActiveElemObj.Any(a => ((Elem)a).isPlaying());
    }

    public void forceFinish() {
      if(elemObjPool_ == null || AllActiveElemObj == null || ElemNum == 0) {
        return;
      }
      // The newest line completes its text and keeps its opacity. Every other line completes and
      // snaps to the dimmed opacity.
      var lastEleId = Elements.Max(a => a.id);
      foreach(var a in AllActiveElemObj) {
        ((Elem)a).finish(force: !(lastEleId == a.Info.id));
      }
    }

    public void rateProgress(float rate) {
      if(elemDatasLast_ == null) { return; }
      var go = elemDatasLast_.GameObject;
      if(go == null) { return; }
      var lastEle = go.GetComponent<Elem>();
      if(lastEle == null) { return; }
      lastEle.setProgress(rate);
    }

    public void showProgress(bool isShow, bool isAuto) {
      if(elemDatasLast_ == null) { return; }
      var go = elemDatasLast_.GameObject;
      if(go == null) { return; }
      var lastEle = go.GetComponent<Elem>();
      if(lastEle == null) { return; }
      lastEle.showProgress(isShow, isAuto);
    }

    public void resetProgress() {
      if(elemDatasLast_ == null) { return; }
      var go = elemDatasLast_.GameObject;
      if(go == null) { return; }
      var lastEle = go.GetComponent<Elem>();
      if(lastEle == null) { return; }
      lastEle.resetProgress();
    }

    protected override ElementBase<ElemInfo> ElemObjPrefab {
      get { return elementPrefab_; }
    }

    protected override void Update() {

      base.Update();

      //スクロール実装
      var DT = Timer.Statics.fixedDeltaT();
      // No flag gates this, so the progress rises every frame and wraps back to zero near 1,
      // repeating the ease toward the end about every quarter second.
      scrollValue_ += Mathf.Min(DT / SCROLL_SEC, 1f);

      resetViewPos(NTweener.easeOutCirc(ViewPos, 1f, scrollValue_));

      //1.0に達したら終わり
      if(0.9999f <= scrollValue_) {
        scrollValue_ = 0f;
      }
    }

  }
}
