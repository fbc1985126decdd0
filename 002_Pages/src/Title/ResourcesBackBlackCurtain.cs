/*
 * Fades a background image in toward bgColor_ over 0.5 seconds from Awake, holds it, and on close
 * fades it out and destroys its GameObject. A small state machine drives this: transition sets the
 * starting color for a state and restarts the timer. Update advances the timer and interpolates
 * the color for the current state.
 */
using System;
using UnityEngine;
using UI;

namespace Title {
  public class ResourcesBackBlackCurtain: MonoBehaviourEx {

    public Boolean ShowCloseButton {
      get {
        return false;
      }
      set {              
      }
    }
    
    /// <summary>
    /// Reuses the curtain under a new parent and restarts the fade-in. Passing false keeps the
    /// local layout instead of the world position.
    /// </summary>
    public void reset(RectTransform parent) {
      stateTimeCount_ = 0.0f;
      transition(State.FadeIn);
      transform.SetParent(parent,false);
    }
    
    public void close(float fadeOutTimeLength = 0.1f, Action onClosedCallback = null) {
      //すでに消え中の場合は無視
      if (state_ == State.FadeOut) {
        return;
      }

      onClosedCallback_ = onClosedCallback;

      //即消去でアニメーション無し
      if (fadeOutTimeLength <= 0.0f) {
        // A zero or negative length destroys the object at once, inside this call, and runs the
        // callback before returning.
        DestroyImmediate(gameObject);
        if (onClosedCallback_ != null) {
          onClosedCallback_();
        }
        return;
      }

      //アニメーション有り
      fadeOutTimeLength_ = fadeOutTimeLength;
      // The fade-out starts from full bgColor_ even if a fade-in was only partly done.
      transition(State.FadeOut);
    }

    void Awake () {
      transition(State.FadeIn);
    }

    void Update () {
      // In Idle the time keeps adding up, but nothing reads it until the next transition resets
      // it.
      stateTimeCount_ += Timer.Statics.fixedDeltaT(2);
      //fade in
      if (state_ == State.FadeIn) {
        // For example, 0.25 s in gives ratio 0.5. Each channel then moves from bgStartColor_
        // toward bgColor_ by the eased ratio.
        float ratio = stateTimeCount_ / FADE_IN_TIME_LENGTH;
        if (1.0f <= ratio) {
          transition(State.Idle);
          return;
        }
        ratio = PMath.NTweener.easeOutQuint(0.0f, 1.0f, ratio);
        bgImage_.color = new Color(PMath.NTweener.linear(bgStartColor_.r, bgColor_.r, ratio),
                                     PMath.NTweener.linear(bgStartColor_.g, bgColor_.g, ratio),
                                     PMath.NTweener.linear(bgStartColor_.b, bgColor_.b, ratio),
                                     PMath.NTweener.linear(bgStartColor_.a, bgColor_.a, ratio));
      }
      //fade out
      else if (state_ == State.FadeOut) {
        // With the default 0.1 s length, 0.05 s in gives ratio 0.5. The eased factor runs from 1
        // down to 0 and scales only the alpha of bgColor_.
        float ratio = stateTimeCount_ / fadeOutTimeLength_;
        if (1.0f <= ratio) {
          // Once the fade-out ends, the object is destroyed and the callback runs once.
          Destroy(gameObject);
          if (onClosedCallback_ != null) {
            var callback = onClosedCallback_;
            onClosedCallback_ = null;
            callback();
          }
          return;
        }
        ratio = PMath.NTweener.easeInQuint(1.0f, 0.0f, ratio);
        var tColor = bgColor_;
        tColor.a = tColor.a * ratio;
        bgImage_.color = tColor;
      }
    }

    [SerializeField]
    private UIRawImageEx bgImage_;
    [SerializeField]
    private Color bgStartColor_ = Color.white;
    [SerializeField]
    private Color bgColor_ = Color.white;

    private const float FADE_IN_TIME_LENGTH = 0.5f;
    private State state_ = State.Idle;
    private float stateTimeCount_ = 0.0f;
    private Action onClosedCallback_ = null;
    private float fadeOutTimeLength_ = 0.0f;

    private enum State {
      Idle,
      FadeIn,
      FadeOut,
    }

    private void transition(State nextState) {
      state_ = nextState;
      switch (state_) {
      case State.Idle:
        bgImage_.color = bgColor_;
        break;
      case State.FadeIn:
        var tColor = bgColor_;
        tColor.a = 0.0f;
        bgImage_.color = tColor;
        break;
      case State.FadeOut:
        bgImage_.color = bgColor_;
        break;
      default:
        // Not reached for any of the three defined states.
        throw new System.SystemException();
      }
      stateTimeCount_ = 0.0f;
    }
  }
}
