/*
 * Draws a full-screen texture through an OnGUI proxy and fades its alpha toward a target, timed
 * either by real time or by a fixed step per frame. play records the starting alpha, resets
 * progress to zero and runs a coroutine that raises percentFadeInOrOut_ to 1, while LateUpdate
 * interpolates the draw colour from that progress every frame. While a fade is in effect a
 * frontmost system-button listener exists and the current EventSystem is disabled; both are
 * restored when a fade ending at zero alpha finishes. The drawing registration is dropped once the
 * drawn alpha reaches zero.
 */
using System;
using System.Collections;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Fx {

public class Fader : MonoBehaviour, IFader {
    
    public Texture FadeImage {
        get {return image_;}
        set {image_ = value;}
    }
    private Color drawColor_ = Color.black;

    public IObservable<Unit> playAsObservable(float targetAlpha, float seconds, bool isRealTime = false)
    {
        // Completion comes through play's callback; for an instant fade that callback runs
        // synchronously during subscribe.
        return Observable.Create<Unit>(delegate(IObserver<Unit> obs) {
            play(targetAlpha, seconds, isRealTime, delegate() {
                obs.OnNext(Unit.Default);
                obs.OnCompleted();
            }
            );
            return Disposable.Empty;
        }
        );
    }
    /// <summary>
    /// Holds the OnGUI registration; assigning a new one disposes the previous one, and assigning
    /// null stops drawing.
    /// </summary>
    private SerialDisposable fadeDrawDisposable_ = new SerialDisposable();

    public Coroutine play(float targetAlpha, float seconds, bool isRealTime = false, Action callback = null)
    {
        // A running fade is stopped without its callback, so an interrupted fade never reports
        // completion.
        stop(null);
        // The blocker and disabled EventSystem are set up once and reused by later fades until a
        // fade to zero releases them.
        if(blockerSysBtnLstnr_ == null)
        {
            this.blockerSysBtnLstnr_ = InputSystem.SystemButtonListener.create(null, InputSystem.SystemButtonListener.Priority.Frontmost, 0.1f);
            var eventSystem = EventSystem.current;
            if(eventSystem != null)
            {
                eventSystem.enabled = false;
                disabledEventSystem_ = eventSystem;
            }
        }
        fadeDrawDisposable_.Disposable = UI.OnGUIProxy.regist(this.onGui, 2);

        // A negative duration is taken as its magnitude.
        if (seconds < 0)
            seconds = Mathf.Abs(seconds);

        // Instant case: the target is within THRESHOLD of the current alpha or the duration is
        // zero; progress is set to 1 so LateUpdate jumps straight to the target.
        if (THRESHOLD > Mathf.Abs(targetAlpha - currentAlpha_) ||
                seconds <= 0.00f)
        {
            this.lastAlpha_       = currentAlpha_;
            this.currentAlpha_    = targetAlpha;
            this.targetAlpha_     = targetAlpha;
            this.percentFadeInOrOut_ = 1.00f;

            // Only an instant fade that ends transparent releases the input blocker and re-enables
            // the EventSystem.
            if (targetAlpha <= THRESHOLD)
            {
                if(null != blockerSysBtnLstnr_)
                {
                    Destroy(blockerSysBtnLstnr_.gameObject);
                    if(disabledEventSystem_ != null)
                        disabledEventSystem_.enabled = true;
                    disabledEventSystem_ = null;
                    blockerSysBtnLstnr_ = null;
                }
            }
            if (callback != null) callback();
            return null;
        }
        else
        {
            this.lastAlpha_ = currentAlpha_;
            this.targetAlpha_ = targetAlpha;
            this.percentFadeInOrOut_ = 0.00f;
            // isRealTime selects the wall-clock coroutine; otherwise progress advances by a fixed
            // step each frame, whatever the frame's real duration.
            currentFadingCoroutine_ = (isRealTime) ? fading(seconds, callback) : fadingFrame(seconds, callback);
            currentFadingCoroutine_.MoveNext();
            if (currentFadingCoroutine_ != null) return StartCoroutine(currentFadingCoroutine_);
            return null;
        }
    }

    public bool IsRunning
    {
        get
        {
            return (percentFadeInOrOut_ < 1.00f);
        }
    }

    /// <summary>
    /// Lets callers yield until the current fade's progress reaches 1.
    /// </summary>
    public IEnumerator fading()
    {
        while (IsRunning == true)
            yield return null;
    }

    public void setColor(float r, float g, float b)
    {
        // A 1x1 texture stretched over the screen; the colour set in LateUpdate tints it through
        // GUI.color.
        Texture2D blackTexture = new Texture2D(1, 1);
        Color mycolor = new Color(r, g, b);
        blackTexture.SetPixel(0, 0, mycolor);
        blackTexture.Apply();
        image_ = blackTexture;
    }
    //-----------------------------------------------------------------------
        void IFader.play(bool tgtFaderVis, float seconds, Action onComplete)
        {
            // Visible maps to alpha 1 and hidden to 0, always using frame-step timing.
            this.play((tgtFaderVis == false) ? 0.00f : 1.00f, seconds, false, onComplete);
        }
    //-----------------------------------------------------------------------
    private InputSystem.SystemButtonListener blockerSysBtnLstnr_;
    private EventSystem disabledEventSystem_;
	
	private Texture image_; //フェードする象

    void Awake()
    {
        this.setColor(0, 0, 0);
        this.drawAlpha_ = new ReactiveProperty<float>(0);
        // Once the drawn alpha falls to float.Epsilon or below, the OnGUI registration is
        // disposed; the next play registers it again.
        this.drawAlpha_.Subscribe(delegate(float r) {
            if(r <= float.Epsilon)
                fadeDrawDisposable_.Disposable = null;
        }
        );
    }

    void LateUpdate()
    {
        // Lerps from white at the last alpha to a grey whose channels equal the target alpha, e.g.
        // last 0, target 1 and progress 0.5 give (1,1,1,0.5). The resulting alpha becomes
        // currentAlpha_, which the next play starts from.
        this.drawColor_ = Color.Lerp(new Color(1, 1, 1, this.lastAlpha_), new Color(targetAlpha_, targetAlpha_, targetAlpha_, targetAlpha_), this.percentFadeInOrOut_);
        this.drawAlpha_.Value = currentAlpha_ = drawColor_.a;
    }
	
	void onGui()
	{
		// Nothing is drawn without a texture; Awake's setColor supplies a black one.
		if(this.image_)
		{
			GUI.color = drawColor_;//フェードの色
			if(currentAlpha_ > 0){//透明でないなら
				GUI.DrawTexture( new Rect(	0, 0, Screen.width, Screen.height) , image_);
			}
			// GUI.color is shared by later OnGUI drawing, so it is reset to white after the fade
			// is drawn.
			GUI.color = Color.white;
		}
	}

    private const float THRESHOLD = 0.0001f;
    private const int GUI_DEPTH = 2;

    private IEnumerator fading(float seconds, Action callback)
    {
        // 時間が0 なら
        if (Mathf.Abs(seconds) <= THRESHOLD)
        {
            this.percentFadeInOrOut_ = 1.00f;
            stop(callback);
            yield break;
        }

        this.percentFadeInOrOut_ = 0.00f;

        var startTime = Time.realtimeSinceStartup;
        float rate;
        do
        {
            yield return null;

            // Progress is elapsed real seconds over the duration, capped at 1; e.g. 0.3 s into a
            // 1.2 s fade gives 0.25, independent of the time scale.
            rate = Mathf.Min((Time.realtimeSinceStartup - startTime) / seconds, 1.00f);
            this.percentFadeInOrOut_ = rate;
        } while (rate < 1.00f);
        this.percentFadeInOrOut_ = 1.00f;
            stop(callback);
    }

    private IEnumerator fadingFrame(float seconds, Action callback)
    {
        // 時間が0 なら
        if (Mathf.Abs(seconds) <= THRESHOLD)
        {
            this.percentFadeInOrOut_ = 1.00f;
            stop(callback);
            yield break;
        }

        this.percentFadeInOrOut_ = 0.00f;
        float startTime = 0;
        // Step per frame is 1 over the target frame rate clamped to 1..60; at 30 a 1 s fade takes
        // 30 frames however long each frame really lasts.
        float odd = 1.00f / Mathf.Clamp(Configs.TargetFrameRate, 1.00f, 60.00f);//1frのあまり
        while (startTime / seconds < 1.00f)
        {
            yield return new WaitForEndOfFrame();
            startTime += odd;
            this.percentFadeInOrOut_ = Mathf.Min(startTime / seconds, 1.00f);
        }
        this.percentFadeInOrOut_ = 1.00f;
        stop(callback);
    }

    public void stop(Action callback)
    {
        // With no tracked coroutine it returns without running the callback or releasing the
        // blocker.
        if (currentFadingCoroutine_ == null)
            return ;

        StopCoroutine(currentFadingCoroutine_);
        currentFadingCoroutine_ = null;
        
        // The blocker and EventSystem are restored only when the fade's target is transparent; a
        // fade to visible keeps input blocked.
        if (targetAlpha_ <= THRESHOLD &&
                null != blockerSysBtnLstnr_)
        {
            Destroy(blockerSysBtnLstnr_.gameObject);
            if(disabledEventSystem_ != null)
                disabledEventSystem_.enabled = true;
            disabledEventSystem_ = null;
            blockerSysBtnLstnr_ = null;
        }
        if (callback != null) callback();
    }

	private float percentFadeInOrOut_; //フェードインorアウト
	private float lastAlpha_ = 0;
	private float currentAlpha_ = 0;
	private ReactiveProperty<float> drawAlpha_;
	private float targetAlpha_ = 0;
	
	private IEnumerator currentFadingCoroutine_;	
}

}
