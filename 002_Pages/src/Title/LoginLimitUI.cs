/*
 * Shows a login-wait screen and fades it in and out by stepping a CanvasGroup alpha once per
 * frame. It displays the wait count and a version plus online/limit status line, and passes short
 * taps inside a hit area to a caller-supplied action. show and hide are coroutines that drive
 * play. show sets isShow_ only after the fade ends, so Update ignores input until then, while hide
 * clears it before fading.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UI;
using InputSystem;

namespace Title {

public class LoginLimitUI : MonoBehaviourEx
{
  [SerializeField]
  private UI.UIGraphicPointerInsideChecker nextArea_ = null;
  [SerializeField]
  private CanvasGroup canvasGroup_ = null;
  [SerializeField]
  private UITextEx waitLabel_ = null;
  [SerializeField]
  private UITextEx statusLabel_ = null;
  [SerializeField]
  private RectTransform infoRect_ = null;
  [SerializeField]
  private RectTransform infoLabelRect_ = null;
  [SerializeField]
  private InputSystem.SystemButtonListener sysBtnListener_;

  /// <summary>
  /// Write-only. Counts of zero or below are shown as 1; for example, -5 displays as 1. The format
  /// string is fetched here if Start has not run yet.
  /// </summary>
  public long WaitCount
  {
    set {
      if(value <= 0) {
        value = 1;
      }
      if(string.IsNullOrEmpty(waitMsgFormat_)) {
        waitMsgFormat_ = PregameMessageTableAccessor.Instance.getMessage("LOGIN_LIMIT_ERROR_MSG");
      }
      waitLabel_.text = string.Format(waitMsgFormat_, value);
    }
  }

  /// <summary>
  /// Setting true hides infoRect_ and stops Update from reading taps. The back-button quit in
  /// Update still works.
  /// </summary>
  public bool IsScreenLock
  {
    get { return isScreenLock_; }
    set {
      infoRect_.gameObject.SetActive(value == false);
      isScreenLock_ = value;
    }
  }

  public void setTapAction(Action act)
  {
    if(toTap_ != null) {
      toTap_ = null;
    }
    toTap_ = act;
  }

  /// <summary>
  /// The label reads the version with CR/LF removed, two spaces, then online/limit; for example,
  /// online 150 and limit 200 end in "150/200".
  /// </summary>
  public void setStatusCount(long online, long limit)
  {
    string s1 = AppInfo.Version.Replace("\r", string.Empty).Replace("\n", string.Empty);
    string s2 = string.Format("VER.{0}", s1);
    string s3 = online + "/" + limit;
    statusLabel_.text = string.Format("{0}  {1}/{2}", s1, online, limit);
  }


  public IEnumerator show()
  {
    IEnumerator e = play(1.0f);
    while (e.MoveNext()) {
      yield return null;
    }
    isShow_ = true;
  }

  public IEnumerator hide()
  {
    isShow_ = false;
    IEnumerator e = play(0.0f);
    while (e.MoveNext()) {
      yield return null;
    }
  }

  /// <summary>
  /// Moves alpha by 0.1 per frame, upward when target is 1 or more and downward otherwise, so a
  /// full fade from 0 to 1 takes about ten frames.
  /// </summary>
  private IEnumerator play(float target)
  {
    float val = 1.0f <= target ? 0.1f : -0.1f;
    while (true) {
      float now = canvasGroup_.alpha + val;
      canvasGroup_.alpha = now;
      if (1.0f <= target) {
        if (target <= now) {
          break;
        }
      }
      else {
        if (now <= target) {
          break;
        }
      }
      yield return null;
    }
    // Pins alpha exactly to the target, removing any overshoot left by the 0.1 steps.
    canvasGroup_.alpha = target;
    yield break;
  }

  void Start()
  {
    waitMsgFormat_ = PregameMessageTableAccessor.Instance.getMessage("LOGIN_LIMIT_ERROR_MSG");
    Vector2 sz = infoLabelRect_.sizeDelta;
    // Pads the info panel 20 units past the label on each axis; for example, a 300x40 label gives
    // 320x60.
    infoRect_.sizeDelta = new Vector2(sz.x + 20.0f, sz.y + 20.0f);
  }

  void Update()
  {
    if(isShow_ == false){
      return;
    } if(IsScreenLock == false){
      // Only a short tap that lands inside nextArea_ runs the action.
      input_.update(nextArea_.IsPointerInside);
      if(input_.IsLastTapped){
        if(input_.LastTappedParam.isShortTap) {
          if(toTap_ != null){
            toTap_();
          }
        }
      }
    }
    // Runs even while the screen is locked, so the device back or escape key quits on Android and
    // iOS.
    if(Application.platform == RuntimePlatform.Android ||
       Application.platform == RuntimePlatform.IPhonePlayer){
      if(sysBtnListener_.IsEscapeKeyTapped(false)){
        Native.applicationQuit();
      }
    }
  }
  
  void OnDestroy()
  {
    nextArea_ = null;
    canvasGroup_ = null;
    waitLabel_ = null;
    statusLabel_ = null;
    infoRect_ = null;
    infoLabelRect_ = null;
    sysBtnListener_ = null;
    input_ = null;
    toTap_ = null;
  }


  private FingerInput input_ = new FingerInput(false);
  private Action toTap_ = null;
  private string waitMsgFormat_ = null;
  private bool isScreenLock_ = false;
  private bool isShow_ = false;
}

} // Title
