/*
 * Slides and fades a UI element. Fade-in rises from 83 units below to anchored y 0 while alpha
 * eases up, and fade-out drops linearly to -83 while alpha falls. playAnim picks the direction and
 * restarts the clock, and Update advances that direction until its length is reached. setup parks
 * the clock past both lengths, so nothing moves until playAnim is called.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Title {
  [RequireComponent(typeof(RectTransform), typeof(CanvasGroup))]
  public sealed class ResourcesFadingObject : MonoBehaviourEx
  {
    public enum FadeInAnim
    {
      SlideUp1,
      SlideRight1,
      SlideRollUp1,
      ZoomOut1,
    }
    
    public enum FadeOutAnim
    {
      SlideDown1,
      SlideRight1,
      SlideRollDown1,
      ZoomOut1,
    }
    
    [SerializeField]
    private float alpha_ = 1f;
    [SerializeField]
    private float fadeInLength_ = 0.35f;
    [SerializeField]
    private float fadeOutLength_ = 0.1f;

    private const float SLIDE_OFFSET_Y = -83f;

    private bool isInitialized_ = false;
    private CanvasGroup canvasGroup_;
    private float timeCnt_ = 0f;
    private bool isFadeIn_ = false;

    public void setAlpha(float alpha)
    {
      canvasGroup_.alpha = alpha_ = alpha;
    }

    /// <summary>
    /// Checks against the length for the current direction only.
    /// </summary>
    public bool isAnimComplete()
    {
      return timeCnt_ >= (isFadeIn_ ? fadeInLength_ : fadeOutLength_);
    }

    public void playAnim(FadeInAnim anim)
    {
      isFadeIn_ = true;
      timeCnt_ = 0f;
    }

    public void playAnim(FadeOutAnim anim)
    {
      isFadeIn_ = false;
      timeCnt_ = 0f;
    }

    public float getTimeLength(FadeInAnim anim)
    {
      return fadeInLength_;
    }

    public float getTimeLength(FadeOutAnim anim)
    {
      return fadeOutLength_;
    }
    
    public void setup()
    {
      if (isInitialized_)
      {
        throw new InvalidOperationException();
      }

      // 100 is past both lengths, so isAnimComplete returns true and both fade methods return
      // without touching the element.
      timeCnt_ = 100.0f;
      isInitialized_ = true;
    }

    void Awake()
    {
      canvasGroup_ = GetComponent<CanvasGroup>();
    }

    void Start ()
    {
      if (!isInitialized_)
      {
        setup();
      }
    }
  
    void Update ()
    {
      float dt = Timer.Statics.fixedDeltaT(2);
      if(isFadeIn_) {
        fadeIn(dt);
      }
      else {
        fadeOut(dt);
      }
    }

    private void fadeIn(float dt)
    {
      if(timeCnt_ < fadeInLength_) {
        timeCnt_ += dt;
        float rat = Mathf.Min(timeCnt_ / fadeInLength_, 1.0f);
        {
          // y is set outright, so the element always ends at anchored y 0 whatever its earlier
          // position.
          float y = PMath.NTweener.easeOut(SLIDE_OFFSET_Y, 0.0f, rat);
          var v = rectTransform.anchoredPosition;
          v.y = y;
          rectTransform.anchoredPosition = v;
        }
        {
          float alpha = PMath.NTweener.easeOutQuint(0.0f, 1.0f, rat);
          setAlpha(alpha);
        }
      }
    }

    private void fadeOut(float dt)
    {
      if(timeCnt_ < fadeOutLength_) {
        timeCnt_ += dt;
        // rat is capped at 1 so the last frame lands exactly on the end values. For example, with
        // length 0.1, 0.05 s in gives y -41.5 and alpha 0.5.
        float rat = Mathf.Min(timeCnt_ / fadeOutLength_, 1.0f);
        {
          float y = PMath.NTweener.linear(0.0f, SLIDE_OFFSET_Y, rat);
          var v = rectTransform.anchoredPosition;
          v.y = y;
          rectTransform.anchoredPosition = v;
        }
        {
          float alpha = 1.0f - rat;
          setAlpha(alpha);
        }
      }
    }
  }
}
