/*
 * Presents novel-mode text by passing message, removal, animation and progress-icon calls to a
 * NovelHolder.ScrollHolder. Each message becomes an ElemInfo built from the last stored
 * MessageSetting, so setMessageSetting has to come before addMsg. Each frame, a short tap inside
 * the area finishes the running text animation.
 */
using System.Linq;
using UnityEngine;
using Scenario.TextSystem.NovelHolder;

namespace Scenario.TextSystem {
  public sealed class Novel : Base {

    [SerializeField]
    protected ScrollHolder holder_;

    MessageSetting messageSetting_;

    InputSystem.FingerInput fInput_ = new InputSystem.FingerInput();

    public Novel() {
    }

    public void setup(TexClusterForImage.ManagerRoot texMgr) {
      holder_.setup(texMgr);
    }

    public override void setMessageSetting(MessageSetting messageSetting) {
      this.messageSetting_ = messageSetting;
    }

    public override void addMsg(ScrArg argId, string msg) {
      // The id is the element count at push time, so with three lines held the next gets id 3.
      // Both overloads ignore their id argument.
      holder_.pushBack(new ElemInfo(holder_.ElemNum, msg, messageSetting_));
    }

    public override void addMsg(uint id, string msg) {
      holder_.pushBack(new ElemInfo(holder_.ElemNum, msg, messageSetting_));
    }

    public override void addStamp(uint id, string stamp, Vector2 size) {
      // Stamps are not supported in this mode, so the call reports an error through
      // Diagnostics.Error.stop.
      Diagnostics.Error.stop($"{System.Reflection.MethodBase.GetCurrentMethod().Name} Novelではスタンプをサポートしていません。");
    }
    
    public override void clear() {
      holder_.removeAll();
    }

    public override void remove(int idx) {
      var es = holder_.Elements.ToArray();
      // An index outside the current elements is ignored rather than raising an error.
      if(0 <= idx && idx < es.Length) {
        holder_.remove(es[idx]);
      }
    }

    public override void removeLast() {
      var e = holder_.Elements.LastOrDefault();
      if(e != null) {
        holder_.remove(e);
      }
    }

    public override bool isVisAnim() {
      return holder_.isPlaying();
    }

    public override void endVisAnim() {
      holder_.forceFinish();
    }

    public override void setInputEnabled(bool enabled) {
      base.setInputEnabled(enabled);
      // When input is disabled, the holder's image is set to cut off raycasts, so taps no longer
      // reach the list.
      var img = holder_.GetComponent<UI.UIImageEx>();
      if(null != img) {
        img.ForceCutoffRaycast = !enabled;
      }
    }

    public override void rateProgress(float rate) {
      holder_.rateProgress(rate);
    }

    public override void showProgress(bool isShow, bool isAuto) {
      holder_.showProgress(isShow, isAuto);
    }

    public override void resetProgress() {
      holder_.resetProgress();
    }

    void Update() {
      // The finger tracker is updated with whether the pointer is inside this component's area,
      // and a tap is read only after that update.
      fInput_.update(insideChecker_.IsPointerInside);

      if(fInput_.IsLastTapped) {
        if(fInput_.LastTappedParam.isShortTap) {
          holder_.forceFinish();
        }
      }
    }
  }
}
