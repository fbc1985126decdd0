/*
 * Drives a caption overlay: an Animator is triggered in and out while each telop slot (Info) shows
 * or clears one line of text. setTelop routes a message to one slot. While the overlay is hidden
 * the text is placed at once; otherwise the slot runs a per-frame coroutine that eases position,
 * scale, rotation, color and alpha over `speed`. show and hide rely on the trigger hashes cached
 * in Start, which also hides every slot; OnDestroy hides them again so pending slot animations are
 * disposed. TextBgFitter resizes a background image around its text, using margins and a minimum
 * size.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UI;
using System;
using UniRx;

namespace Scenario
{
  public class TVShow : MonoBehaviourEx
  {
    [SerializeField]
    private Animator anim_;
    [SerializeField]
    private CanvasGroup canvas_;
    [SerializeField]
    private Info[] telop_ = null;

    // 表示状態です.
    private bool isShow_;
    // アニメーションのキャッシュ.
    private int animIn_;
    private int animOut_;

    /// <summary>
    /// An out-of-range idx is ignored, and a null or empty msg hides the slot. The immediate flag
    /// is !isShow_, so setTelop(0, "Hi") called before show() sets the text without running open().
    /// </summary>
    public void setTelop(int idx, string msg)
    {
      if (idx < 0 || telop_.Length <= idx)
      {
        return;
      }

      if (string.IsNullOrEmpty(msg))
      {
        telop_[idx].hide();
      }
      else
      {
        telop_[idx].show(msg, !isShow_);
      }
    }

    /// <summary>
    /// Idempotent: a second call does not refire "ToIn", and isShow_ changes only when a trigger is
    /// actually sent.
    /// </summary>
    public void show()
    {
      if( isShow_ )
      {
        return;
      }

      anim_.SetTrigger(animIn_);
      isShow_ = true;
    }

    public void hide()
    {
      if( !isShow_ )
      {
        return;
      }

      anim_.SetTrigger(animOut_);
      isShow_ = false;
    }

    void Start()
    {
      // Every slot starts at alpha 0, so nothing is visible until setTelop gives it text.
      foreach( Info info in telop_ )
      {
        info.hide();
      }

      isShow_ = false;
      // The hashes are computed once so that SetTrigger avoids a string lookup on every show and
      // hide.
      animIn_ = Animator.StringToHash("ToIn");
      animOut_ = Animator.StringToHash("ToOut");
    }

    void OnDestroy()
    {
      // Info.hide clears each slot's send subscription, which stops any open() coroutine still
      // running on this object.
      for( int i = 0; i < telop_.Length; ++i )
      {
        telop_[i].hide();
      }
    }

    [Serializable]
    abstract class TelopAnim
    {
      public bool enabled = false;
      public AnimationCurve curve = AnimationCurve.Linear(0, 0, 1, 1);
    }

    [Serializable]
    class TelopAnimV3 : TelopAnim
    {
      public Vector3 from = Vector3.zero;
      public Vector3 to = Vector3.one;
    }

    [Serializable]
    class TelopAnimF : TelopAnim
    {
      public float from = 0f;
      public float to = 1.0f;
    }

    [Serializable]
    class TelopAnimC : TelopAnim
    {
      public Color from = Color.white;
      public Color to = Color.white;
    }

    [Serializable]
    class Info
    {
        public UITextEx uiText = null;
        public UIImageEx uiImage = null;
        public CanvasGroup cg = null;
        public TextBgFitter fitter = null;
        public float speed = 0.5f;

        public TelopAnimV3 posAnim = null;
        public TelopAnimV3 scaleAnim = null;
        public TelopAnimV3 rotAnim = null;
        public TelopAnimC colorAnim = null;
        public TelopAnimF alphaAnim = null;

        // 送り出し管理です.
        SerialDisposable sendDisp_ = new SerialDisposable();

      public void show(string msg, bool immediate=false)
      {
        // The instant path also covers speed <= 0, and it cancels any tween still running before
        // it sets the text.
        if (immediate || speed <= 0f)
        {
          sendDisp_.Disposable = null;
          setMsg(msg);
        }
        else
        {
          // Because the text is set inside Do, it changes only on subscription. SelectMany then
          // runs the open() coroutine as the continuation.
          sendDisp_.Disposable =
            Observable.ReturnUnit()
            .Do(_ =>
            {
              setMsg(msg);
            })
            .SelectMany(open())
            .Subscribe();
        }
      }

      public void hide()
      {
        // Cancels the tween and fades to alpha 0, but leaves the text in place.
        sendDisp_.Disposable = null;
        if (null != cg)
        {
          cg.alpha = 0f;
        }
      }

      private void setMsg(string msg)
      {
        uiText.text = msg;

        // The background is refitted before alpha goes to 1, so the box already matches the new
        // text when it appears.
        if (null != fitter)
        {
          fitter.fit();
        }

        if (null != cg)
        {
          cg.alpha = 1f;
        }
      }

        IEnumerator open()
        {
            // Each frame, t grows by the timer step and v = clamp(t / speed). With speed 0.5 and
            // 0.25 elapsed, v = 0.5 and a linear curve gives from + (to - from) * 0.5.
            for( float t=0f ; true ; )
            {
              t += Timer.Statics.fixedDeltaT(2f, false);

              float v = Mathf.Clamp01(t / speed);
              if (posAnim.enabled && null != uiImage)
              {
                  uiImage.transform.localPosition = (posAnim.to - posAnim.from) * posAnim.curve.Evaluate(v) + posAnim.from;
              }
              if (scaleAnim.enabled && null != uiImage)
              {
                  uiImage.transform.localScale = (scaleAnim.to - scaleAnim.from) * scaleAnim.curve.Evaluate(v) + scaleAnim.from;
              }
              if (rotAnim.enabled && null != uiImage)
              {
                  // Euler angles are interpolated component-wise and only then converted, so a
                  // from-to pair spanning more than 180 degrees turns the long way.
                  uiImage.transform.localRotation = Quaternion.Euler((rotAnim.to - rotAnim.from) * rotAnim.curve.Evaluate(v) + rotAnim.from);
              }
              if (colorAnim.enabled && null != uiImage)
              {
                  uiImage.color = (colorAnim.to - colorAnim.from) * colorAnim.curve.Evaluate(v) + colorAnim.from;
              }
              // When alpha is animated, it overrides the alpha of 1 set in setMsg, so the fade
              // starts from alphaAnim.from.
              if (alphaAnim.enabled && null != cg)
              {
                  cg.alpha = (alphaAnim.to - alphaAnim.from) * alphaAnim.curve.Evaluate(v) + alphaAnim.from;
              }

                // 終わり.
              if( 1f <= v )
              {
                // The values for v = 1 are written before the break, so the final pose is exactly
                // curve(1).
                break;
              }

              yield return null;
            }
        }
    }
  }

  public class TextBgFitter : MonoBehaviourEx
  {
    [SerializeField]
    private UITextEx uiText_;
    [SerializeField]
    private UnityEngine.Vector2 pivot_ = UnityEngine.Vector2.zero;
    [SerializeField]
    private UnityEngine.Vector2 margin_ = UnityEngine.Vector2.zero;
    [SerializeField]
    private UnityEngine.Vector2 minMargin_ = UnityEngine.Vector2.zero;
    [SerializeField]
    private bool fitX_ = true;
    [SerializeField]
    private bool fitY_ = true;

    /// <summary>
    /// フィットさせます.
    /// </summary>
    public void fit()
    {
      // Without a text component there is nothing to measure, so the size is left unchanged.
      if (null == uiText_)
      {
          return;
      }

      var img = GetComponent<UIImageEx>();
      // Resetting to the sprite's native size first means any axis with fitting turned off keeps
      // that native size below.
      img.SetNativeSize();

      var textSz = uiText_.calcPreferredSize();

      // Example: margin (20,10) and text size (100,30) give 120x40. A minMargin_ of (150,0) then
      // raises the width to 150.
      var width = fitX_ ? margin_.x + textSz.x : img.rectTransform.sizeDelta.x;
      var height = fitY_ ? margin_.y + textSz.y : img.rectTransform.sizeDelta.y;

      rectTransform.sizeDelta = new Vector2(
          minMargin_.x <= width ? width : minMargin_.x,
          minMargin_.y <= height ? height : minMargin_.y);

      var rect = rectTransform.sizeDelta;
      // The text is offset by the leftover space times the pivot. For width 150, text 100 and
      // pivot.x 0.5, x = 25. Y is negated so that positive pivot.y moves the text downward.
      uiText_.rectTransform.anchoredPosition = new Vector2(
          (rect.x - textSz.x) * pivot_.x,
          (rect.y - textSz.y) * -pivot_.y);
    }
  }
}
