/*
 * Shows one novel line in the list. reset fills in the text, sizes the row to the text's preferred
 * height and starts it at full opacity if it is the current line, or dimmed if not. playEscapement
 * reveals the characters over time, playFade dims the line, and finish jumps straight to the fully
 * revealed state. Each running tween is held in a SerialDisposable, so assigning a new one or null
 * cancels the old one, and OnDestroy cancels both.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using static Extensions;

namespace Scenario.TextSystem.NovelHolder {
  
  public class Elem : Sub.UI.FastScrollHolder.ElementBase<ElemInfo> {

    [SerializeField]
    RectTransform root_;

    [SerializeField]
    RubyableText text_;

    [SerializeField]
    TypefaceAnimator typefaceAnimator_;

    [SerializeField]
    private CanvasGroup rootCG_;

    [SerializeField]
    ProgressIcon pIcon_;

    [SerializeField]
    float animCharPerSec_ = 10f;

    [SerializeField]
    float fadeAlphaSec_ = 1f;

    [SerializeField]
    float fadeAlphaMin_ = 0.5f;


    [SerializeField]
    float widthMargin_ = 20f;

    SerialDisposable fadeDisp_ = new SerialDisposable();
    SerialDisposable animDisp_ = new SerialDisposable();

    bool isPlay_;

    public Elem() {
    }

    public override void reset(Sub.UI.FastScrollHolder.HolderBaseT<ElemInfo> parent, ElemInfo elemInfo) {
      text_.text = elemInfo.msg;
      // A speed of zero or less keeps the rate this element already has, which on a reused element
      // can be the rate from an earlier message.
      if(0 < elemInfo.msgSpeed) {
        animCharPerSec_ = elemInfo.msgSpeed;
      }

      var pSize = text_.calcPreferredSize();
      // Only the height changes: preferred height plus the margin, for example 60 + 20 = 80. The
      // width stays as it was.
      root_.sizeDelta = new Vector2(root_.sizeDelta.x, pSize.y + widthMargin_);

      base.reset(parent, elemInfo);
      pIcon_.reset();
      fadeDisp_.Disposable = null;
      animDisp_.Disposable = null;
      isPlay_ = false;

      // The line is compared with the holder's highest id to decide its starting opacity.
      if(((ScrollHolder)Parent).isCurrentElem(elemInfo.id)) {
        rootCG_.alpha = 1f;
      } else {
        rootCG_.alpha = fadeAlphaMin_;
      }
    }

    //表示位置によって後でしか使わないものを初期化しない。
    public void firstInitialize(TexClusterForImage.ManagerRoot texClusterManager) {
    }

    protected override void onFreed() {
      base.onFreed();
      text_.text = string.Empty;
    }
    /// <summary>
    /// Forcing completes the text reveal without changing opacity. Otherwise the line fades from 1
    /// to the minimum, but only if it is brighter than that minimum.
    /// </summary>
    public void playFade(bool force = false) {
      if(force) {
        finish(false);
      } else if(fadeAlphaMin_ < rootCG_.alpha) {
        fadeDisp_.Disposable = PMath.NTween.tweenAsObservable(fadeAlphaSec_,
          1f, fadeAlphaMin_, PMath.NTweener.easeInOutQuad).Subscribe(v => {
          rootCG_.alpha = v;
        }, () => {
          fadeDisp_.Disposable = null;
        });
      }
    }

    public void playEscapement() {
      isPlay_ = true;

      var txt = Util.convColorTag(text_.text);
      // The duration is the character count after colour-tag conversion divided by the rate, so 30
      // characters at 10 per second take 3 s.
      var sec = txt.Length / animCharPerSec_;

      animDisp_.Disposable = PMath.NTween.tweenAsObservable(sec, 
        0f, 1f, PMath.NTweener.linear).Subscribe(v => {
          typefaceAnimator_.progress = v;
        }, () => {
          animDisp_.Disposable = null;
          isPlay_ = false;
        });
    }

    public bool isPlaying() {
      return isPlay_;
    }

    /// <summary>
    /// Forcing also snaps the line to the dimmed opacity and stops any fade in progress.
    /// </summary>
    public void finish(bool force = false) {
      if(force) {
        rootCG_.alpha = fadeAlphaMin_;
        fadeDisp_.Disposable = null;
      }
      animDisp_.Disposable = null;
      typefaceAnimator_.progress = 1f;
      isPlay_ = false;
    }

    public void resetProgress() {
      pIcon_.reset();
    }

    public void setProgress(float rate) {
      pIcon_.setAutoIconProgress(rate);
    }

    public void showProgress(bool isShow, bool isAuto) {
      // Only one icon is shown at a time: the auto icon in auto mode and the next icon otherwise,
      // and neither when hidden.
      pIcon_.setAutoIconActive(isShow && isAuto);
      pIcon_.setNextIconActive(isShow && !isAuto);
    }

    void OnDestroy() {
      fadeDisp_.Disposable = null;
      animDisp_.Disposable = null;
    }
  }
}
