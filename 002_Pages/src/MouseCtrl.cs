/*
 * Turns pointer input into per-frame Tap, Swipe and Flick states for a battle unit, from one of
 * three sources: polled mouse and touches, an ImmediateInputAccumulator chosen in Start by the
 * fast-input option, or a scripted queue of emulated down, wait and up steps. Update picks the
 * source each frame. Every source drives the shared buttonDown, buttonKeep and buttonUp steps,
 * which keep the start and current positions, the hold time and the gesture states. buttonUp only
 * raises reset_, so End states stay readable until the next update clears them. A separate
 * axis-and-button state machine runs beside the touch path, and its states take precedence in the
 * public properties and in the swipe-vector and tap-time getters while they are active.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using InputSystem;

using Config;

public sealed class MouseCtrl : MonoBehaviour
{
	/// <summary>
	/// When set, Update makes emulateMode_ follow the autopilot option each frame and runs the
	/// axis-and-button input; when null, neither happens.
	/// </summary>
	UnitBase	parentUnit_	= null;

	public void setParentUnit( UnitBase parentUnit )
	{
		parentUnit_	= parentUnit;
	}

	public enum State
	{
		None,	// 非動作
		Start,	// 動作開始
		Keep,	// 動作継続
		End,	// 動作終了
	}
	State	tap_	= State.None;
	State	swipe_	= State.None;
	State	flick_	= State.None;

    /// <summary>
    /// Each property returns the axis-and-button state when it is not None, otherwise the touch or
    /// mouse state.
    /// </summary>
    public State Tap { get { return tapHid_ != State.None ? tapHid_ : tap_; } }	// タップ
    public State Swipe { get { return swipeHid_ != State.None ? swipeHid_ : swipe_; } } // スワイプ
    public State Flick { get { return flickHid_ != State.None ? flickHid_ : flick_; } } // フリック

    public bool isInputHid() { return	tapHid_ != State.None ||
                                        swipeHid_ != State.None ||
                                        flickHid_ != State.None; }
    public bool isInputHidSwipe() { return swipeHid_ != State.None || flickHid_ != State.None; }

    /// <summary>
    /// When true, Update runs UpdateEmulate instead of the mouse/touch path and the HID path.
    /// </summary>
    [SerializeField] bool				emulateMode_	= false;

	/// <summary>
	/// Pixel margin; getDefaultTouch passes over touches within this distance of any screen edge.
	/// </summary>
	const float	touchSafetyMargin_ = 4f;

	public MultiTouch Touch { get { return multiTouch_; } }
	/// <summary>
	/// Holds one callback per touch slot. On update it raycasts each current touch against the
	/// EventSystem and passes the hits and the touch phase to that slot's callback.
	/// </summary>
	public sealed class MultiTouch
	{
		public delegate void TouchEvent(PointerEventData ev, List<RaycastResult> list, TouchPhase phase);

		public	void	update()
		{
			if (EventSystem.current == null)
			{
				return;
			}

			// The slot index is the touch's position in Input.touches, not its fingerId, and only
			// the first two touches are served because the array has two slots.
			for (int i = 0; i < touchEvents_.Length && i < Input.touchCount; ++i)
			{
				if (touchEvents_[i] == null)
				{
					continue;
				}

				var ev = new PointerEventData(EventSystem.current);
				var touch = Input.touches[i];
				ev.position = new Vector2(touch.position.x, touch.position.y);
				// results_ is one shared list that is cleared and refilled for each touch, so a
				// callback that needs the hits later must copy them.
				results_.Clear();
				EventSystem.current.RaycastAll(ev, results_);
				
				touchEvents_[i](ev, results_, touch.phase);
			}
			
		}

		/// <summary>
		/// Indices at or past the two slots are ignored; a second callback for the same slot is
		/// chained with += and both run.
		/// </summary>
		public void addEvent(int fingerIndex, TouchEvent callback)
		{
			if (touchEvents_.Length <= fingerIndex)
			{
				return;
			}

			if (touchEvents_[fingerIndex] == null)
			{
				touchEvents_[fingerIndex]	= callback;
			}
			else
			{
				touchEvents_[fingerIndex]	+= callback;
			}
		}

		TouchEvent[]	touchEvents_	= new TouchEvent[2];
		List<RaycastResult>	results_	= new List<RaycastResult>();
	}

	/// <summary>
	/// Returns the first touch lying more than touchSafetyMargin_ pixels inside every edge; on a
	/// 1080-wide screen, for example, a touch at x = 2 is passed over. If every touch is near an
	/// edge the first touch is used, and with no touches a default Touch is returned.
	/// </summary>
	Touch getDefaultTouch()
	{
		var n = Input.touchCount;
		if (0 < n)
		{
			// 画面端を避ける
			for (int i = 0; i < n; ++i)
			{
				var touch	= Input.touches[i];
				var pos	= touch.position;
				if (touchSafetyMargin_ < pos.x && pos.x < Screen.width - touchSafetyMargin_ &&
					touchSafetyMargin_ < pos.y && pos.y < Screen.height - touchSafetyMargin_)
				{
					return touch;
				}
			}
			return Input.touches[0];
		}
		return new Touch();
	}

	private MultiTouch	multiTouch_	= new MultiTouch();
	private float		downTime_	= 0f;
	private Vector3	startPosition_	= Vector3.zero;
	private Vector3	prevPosition_	= Vector3.zero;
	private Vector3	currentPosition_	= Vector3.zero;
	private Vector3	flickVec_	= Vector3.zero;
	[SerializeField]
	private Vector3	swipeScale_	= new Vector3( 1.0f, 1.5f, 1.0f );
	private float		swipeTimeThreshold_	= 0.1f;
	private float		swipeRangeThreashold_	= 0.025f;
	private float		flickTimeThreshold_	= 0.2f;
	private float		flickRangeThreshold_ = 0.2f;
	private Vector3	flickStartPos_	= Vector3.zero;
	private Vector3	flickEndPos_	= Vector3.zero;
	private Vector2	flickLastVec_	= Vector2.zero;
	private bool		onButtonDown_	= false;	// ButtonDownしたのが有効であるフラグ（リセットあり）
	private bool		isSwipe_	= false;
	private bool		isCheck_	= false;
	private bool		isTouchUI_	= false;
	[SerializeField]
	private float		adjustScale_	= 1.0f;
	private bool		reset_	= false;

	private int			lastUpdateFrame_	= 0;
	/// <summary>
	/// Finger followed by the touch paths; -1 means none, so the next touch read picks a new
	/// finger.
	/// </summary>
	private int			lastFingerId_		= -1;
	/// <summary>
	/// Created only on the fast-input path in Start; whether it is null tells Update, OnEnable and
	/// getCurrentPositionFromCenterRatio which path is active.
	/// </summary>
	private ImmediateInputAccumulator inputAccumulator_;
	private Action		updateNormal_;

	/// <summary>
	/// Scaled component-wise by swipeScale_ times adjustScale_; a delta of (0.1, 0.1, 0) with scale
	/// (1, 1.5, 1) and adjust 1 gives (0.1, 0.15, 0). While an axis swipe or flick is active, the
	/// HID positions are used instead.
	/// </summary>
	public Vector3 getSwipeVector()
	{
        if( isInputHidSwipe())
        {
            return Vector3.Scale((hidCurrentPosition_ - hidStartPosition_), (swipeScale_ * adjustScale_));
        }
        else
        {
		    return Vector3.Scale((currentPosition_ - startPosition_), (swipeScale_ * adjustScale_));
        }
	}
	public Vector3 getSwipeVectorNonScale()	// スケールがかかっていない値
	{
        // An HID flick direction wins even when no HID state is active, because isHidFlick_ stays
        // true until a touch flick in buttonUp clears it.
        if(isHidFlick())
        {
            return hidFlickDirection_;
        }
		if( isInputHidSwipe())
        {
            return (hidCurrentPosition_ - hidStartPosition_);
        }
        else
        {
		    return (currentPosition_ - startPosition_);
        }
	}

	/// <summary>
	/// Maps the scaled swipe length linearly onto 0..1; with min 0.1 and max 0.3, a length of 0.2
	/// gives 0.5. The two early returns mean that min equal to max never reaches the division.
	/// </summary>
	public float getSwipeRatio( float min, float max )
	{
		float	x	= getSwipeVector().magnitude;
		if (x <= min)
		{
			return 0f;
		}
		if (max <= x)
		{
			return 1f;
		}
		return (x - min) / (max - min);
	}

	/// <summary>
	/// A nonzero ratio is remapped into lower..higher while zero stays zero; ratio 0.5 with lower
	/// 0.2 and higher 1 gives 0.6.
	/// </summary>
	public float getSwipeRatioLowerCut( float min, float max, float lower, float higher )
	{
		float	ratio	= getSwipeRatio(min, max);
		if (0f < ratio)
		{
			return ratio * (higher - lower) + lower;
		}
		return 0f;
	}

	/// <summary>
	/// Reports the HID hold time while any HID state is active, otherwise the touch hold time
	/// accumulated by buttonKeep.
	/// </summary>
	public	float	getTapTime() {
		if (isInputHid())
        {
            return hidDownTime_;
        }
        else
        {
    		return downTime_;
        }
	}

	public bool isTouchUI() { return isTouchUI_; }

	void Awake()
	{
		lastFingerId_	= -1;
	}

	/// <summary>
	/// Disposes the accumulator created in Start and drops the reference so it is not used again.
	/// </summary>
	private void OnDestroy()
	{
		lastFingerId_	= -1;
        if (inputAccumulator_ == null)
            return;

        inputAccumulator_.Dispose();
        inputAccumulator_ = null;
	}

	void Start()
	{
		// Fast input reads positions and down/up events from the accumulator; otherwise
		// UpdateNormal polls the mouse and touches directly.
		OptionParameters op = OptionParameters.Instance;
		if (op.IsFastInputBattle.Value)
		{
			updateNormal_		= UpdateNormal2;
			inputAccumulator_	= new ImmediateInputAccumulator();
			inputAccumulator_.reset();
		}
		else
		{
			updateNormal_	= UpdateNormal;
		}

		tap_				= State.None;
		swipe_				= State.None;
		flick_				= State.None;
		isCheck_			= false;
		flickStartPos_	= flickEndPos_ = flickVec_ = Vector3.zero;

		if (Battle.Instance)
		{
			BattleDefines bd = Battle.Instance.Defines;
			if(bd != null)
            {
			    // When a battle and its defines exist, these values override the field defaults,
			    // so the thresholds used by buttonKeep and buttonUp come from battle data.
			    swipeScale_	= new Vector3( bd.getValue("mouseSwipeScaleX"),  bd.getValue("mouseSwipeScaleY"));
			    swipeTimeThreshold_	= bd.getValue("mouseSwipeTime");
			    swipeRangeThreashold_	= bd.getValue("mouseSwipeRange");
			    flickTimeThreshold_	= bd.getValue("mouseFlickTime");
			    flickRangeThreshold_	= bd.getValue("mouseFlickRange");
            }
		}
		lastUpdateFrame_	= Time.frameCount;
	}

	/// <summary>
	/// Mirrors the component's enabled state into the accumulator; UpdateNormal2 also sets it true
	/// on every frame it runs.
	/// </summary>
	private void OnEnable()
	{
		if (inputAccumulator_ != null)
		{
			inputAccumulator_.IsEnable	= true;
		}
	}

	private void OnDisable()
	{
		if (inputAccumulator_ != null)
		{
			inputAccumulator_.IsEnable	= false;
		}
	}

	void Update()
	{
		// With a parent unit, emulation follows the autopilot option unless the battle disables
		// autopilot, which forces emulation off; this overrides the EmulateMode setter every
		// frame.
		if (parentUnit_ != null ) {
            if( false == Battle.Instance.IsDisableAutoPilot ) {
                bool autoPilot = Config.OptionParameters.Instance.IsAutoPilot.Value;
                if (emulateMode_ != autoPilot) {
                    emulateMode_ = autoPilot;
                }
            } else {
                if( emulateMode_ ) {
                   emulateMode_ = false;
                }
            }
		}

		if (emulateMode_)
		{
			UpdateEmulate();
		}
		else
		{
			if (updateNormal_ != null)
			{
				updateNormal_();
			}

            // The HID state machine runs only outside emulation, with a parent unit, and while
            // BattleUI input is enabled.
            if (parentUnit_ != null && BattleUI.BattleInput.isEnableInput_g )
            {
			    updateHidInputMode();
            }
		}

		// Clearing the accumulator after this frame's update means the next frame sees only events
		// that arrived since then.
		if (inputAccumulator_ != null)
		{
			inputAccumulator_.reset();
		}
		lastUpdateFrame_	= Time.frameCount;
	}
    
	/// <summary>
	/// Clears gesture state but keeps currentPosition_ and prevPosition_, so the next frame's
	/// previous position stays continuous.
	/// </summary>
	private void reset()
	{
			startPosition_	= Vector3.zero;
			downTime_	= 0f;
			reset_	= false;
			isCheck_	= false;
			tap_	= State.None;
			swipe_	= State.None;
			flick_	= State.None;
			flickLastVec_	= Vector2.zero;
	}

	private	void	UpdateNormal2()
	{
		// buttonUp only raises reset_, so the previous frame's End states survive until this
		// point.
		if(reset_)
		{
			reset_	= false;
			reset();
		}

		// タッチの情報
		multiTouch_.update();

		// UIの上をタッチされたかどうか
		isTouchUI_ = checkTouchUI();

		inputAccumulator_.IsEnable	= true;

		// Pixels are divided by the shorter screen side, floored at 1 to avoid division by zero;
		// on a 1920x1080 screen the pixel (540, 540) becomes (0.5, 0.5).
		float snap	= Mathf.Max(1, Mathf.Min(Screen.width, Screen.height));
		// With no tracked finger, the accumulator is queried with the -1 id and the finger it
		// returns becomes the tracked one.
		if(0 > lastFingerId_ && 0 < inputAccumulator_.Count)
		{
			ImmediateInputAccumulator.Param? param = inputAccumulator_.getTouch(lastFingerId_);
			if (param != null)
			{
				lastFingerId_	= param.Value.fingerId;
				Vector2 pos	= param.Value.pos;
				currentPosition_	= new Vector3(pos.x / snap, pos.y / snap);
			}
		}
		// Still having no finger means there is no gesture this frame, so all gesture state is
		// cleared.
		if (0 > lastFingerId_)
		{
			reset();
			return;
		}
		// This call may switch lastFingerId_ to a live touch when the accumulator has nothing for
		// the tracked finger.
		Vector3 position	= getTouchInputPosition(lastFingerId_);

		if (0 < Input.touchCount)
		{
			for (int i = 0; i < Input.touchCount; ++i)
			{
				var touch	= Input.touches[i];
				if (touch.fingerId == lastFingerId_)
				{
					// Last movement direction of the tracked finger, used to place the end point
					// when the finger disappears without an up event.
					flickLastVec_	= touch.deltaPosition.normalized;
					break;
				}
			}
		}
  
		// 前回座標を記録
		prevPosition_	= currentPosition_;
		currentPosition_ = new Vector3( position.x / snap, position.y / snap );
		
		// タッチ開始したか
		ImmediateInputAccumulator.Param? down	= inputAccumulator_.getDown(lastFingerId_);
		bool newDown	= false;
		// A recorded down event replaces the polled position with the press position, so
		// buttonDown takes the exact press point as startPosition_.
		if (down != null)
		{
			Vector2	pos	= down.Value.pos;
			prevPosition_	= currentPosition_;
			currentPosition_ = new Vector3(pos.x / snap, pos.y / snap);

			buttonDown();
			newDown	= true;
		}


		// ボタンダウン状態を確認し終端をチェックする
		if ( isCheck_ )
		{
			ImmediateInputAccumulator.Param? touch	= inputAccumulator_.getTouch(lastFingerId_);
			ImmediateInputAccumulator.Param? up		= inputAccumulator_.getUpLast(lastFingerId_);
			// The gesture ends on an up event, or when the accumulator holds no events at all.
			if (up != null || 0 == inputAccumulator_.Count)
			{
				Vector2	pos = currentPosition_;
				if (touch != null)
				{
					// 意図的なボタンアップ
					float diff = touch.Value.time - up.Value.time;
					if (diff > 1e-05f)
					{
						buttonKeep(diff);
					}
				}
				else if (0 == inputAccumulator_.Count)
				{
					// 予想外のアップ
					pos	= (Vector2)startPosition_ + 0.001f * flickLastVec_;
					if (downTime_ < float.Epsilon)
					{
						buttonKeep(Time.deltaTime);
					}
				}

				Vector2 pos2	= up == null ? pos : up.Value.pos;
				// 前回座標を記録
				prevPosition_	= currentPosition_;
				currentPosition_ = new Vector3(pos2.x / snap, pos2.y / snap);
				

				buttonUp();
				// Dropping the finger lets the next gesture start with any finger.
				lastFingerId_	= -1;
			}
			else
			{
				// 継続
				buttonKeep(Time.deltaTime);
			}
		}
	}

	/// <summary>
	/// Mouse/touch polling path; positions are normalized by the screen width on both axes.
	/// </summary>
	private void UpdateNormal()
	{
		if(reset_)
		{
			startPosition_	= Vector3.zero;
			downTime_	= 0f;
			reset_	= false;
			isCheck_	= false;
			tap_	= State.None;
			swipe_	= State.None;
			flick_	= State.None;
		}
		
		// タッチの情報
		multiTouch_.update();
		
		// UIの上をタッチされたかどうか
		isTouchUI_ = checkTouchUI();


		Vector3 position	= getInputPosition();

		if (0 < Input.touchCount)
		{
			// Because this runs after getInputPosition, each frame with touches chooses its finger
			// afresh through getDefaultTouch instead of following one finger.
			lastFingerId_	= -1;
		}
  
		// 前回座標を記録
		prevPosition_	= currentPosition_;
		// Dividing both axes by the width keeps the aspect ratio; on a 1920x1080 screen the pixel
		// (960, 540) becomes (0.5, 0.28125).
		currentPosition_ = new Vector3( position.x / Screen.width, position.y / Screen.width );
		
		// タッチ開始したか
		if (getButtonDown())
		{
			buttonDown();
		}


		// ボタンダウン状態を確認し終端をチェックする
		if ( isCheck_ )
		{
			// Releasing mouse button 0 ends the gesture; otherwise this frame's time is added to
			// the hold.
			if (getButtonUp())
			{
				buttonUp();
			}
			else {
				// 押しっぱなし
				buttonKeep(Time.deltaTime);
			}
		}
	}

	bool getButtonDown()
	{
		if (Input.GetMouseButtonDown(0))
		{
			return true;
		}

		return false;
	}

	bool getButtonUp()
	{
		if (Input.GetMouseButtonUp(0))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Window in seconds, counted from the start of an axis swipe, within which an HID flick is
	/// accepted.
	/// </summary>
	private float acceptFlickSec_	= 0.15f;

	/// <summary>
	/// Starts a gesture at the current position; setting isCheck_ makes the caller run buttonKeep
	/// or buttonUp in the same frame.
	/// </summary>
	private void buttonDown()
	{

		tap_	= State.Start;
		flick_	= State.Start;
		isSwipe_	= false;
		startPosition_	= currentPosition_;
		prevPosition_	= currentPosition_;
		isCheck_	= true;
	}

	private void buttonUp()
	{
		tap_	= State.End;
		// A flick needs a short hold and enough travel. The distance is a plain length despite the
		// variable name: with a range of 0.2, a start of (0.1, 0.1) and an end of (0.4, 0.1) give
		// 0.3 and count as a flick.
		if (downTime_ <= flickTimeThreshold_)
		{
			// フリック処理のしきい値をチェック
			float	sqrMag	= Vector3.Magnitude(startPosition_ - currentPosition_);
			if (flickRangeThreshold_ <= sqrMag)
			{
				flick_	= State.End;
				flickVec_	= getSwipeVector();
				flickEndPos_	= currentPosition_;
				flickStartPos_	= startPosition_;
				// Clearing this makes getSwipeVectorNonScale stop returning the old axis flick
				// direction.
				isHidFlick_ = false;
			}
		}
		if (isSwipe_)
		{
			swipe_	= State.End;
		}
		// States become None at the start of the next update, so End is visible for one frame.
		reset_	= true;
	}

	private void buttonKeep( float dt )
	{
		// 開始座標が決定してない時は実行しない
		if (Vector3.zero == startPosition_ && !emulateMode_)
		{
			return;
		}



		if (emulateMode_ && false == onButtonDown_)
		{
			// NOTE: エミュレータのオートモードでは、onButtonDownにチェックをかけている場合があるためのチェック
			return;
		}

		// とりあえず判定
		if (State.Start == tap_)
		{
			tap_	= State.Keep;
		}

		// A flick stays possible only while the hold time is within the flick threshold; after
		// that it drops to None.
		if (downTime_ <= flickTimeThreshold_)
		{
			flick_	= State.Keep;
		}
		else
		{
			flick_	= State.None;
		}

		if (isSwipe_)
		{
			swipe_	= State.Keep;
		}
		else if (swipeTimeThreshold_ < downTime_)
		{
			if (swipeRangeThreashold_ <= getSwipeVector().magnitude)
			{
				isSwipe_	= true;
				swipe_	= State.Start;
			}
		}

		// Time is added after the checks, so this frame's decisions use the hold time up to the
		// previous frame.
		downTime_ += dt;
	}

	private bool checkTouchUI()
	{
		if (null != EventSystem.current)
		{
			// With TouchInputModuleEx, each touch's fingerId is tested; any other module uses the
			// parameterless check on the default pointer.
			if (EventSystem.current.currentInputModule is TouchInputModuleEx)
			{
				for (int i = 0; i < Input.touchCount; ++i)
				{
					bool over = EventSystem.current.IsPointerOverGameObject(Input.GetTouch(i).fingerId);
					if (over)
					{
						return true;
					}
				}
			}
			else
			{
				return EventSystem.current.IsPointerOverGameObject();
			}
		}
		return false;
	}

	public Vector3 getStartPosition() { return startPosition_; }
	public Vector2 getStartPositionV2() { return new Vector2(startPosition_.x, startPosition_.y); }
	public Vector3 getCurrentPosition() { return currentPosition_; }
	public Vector2 getCurrentPositionV2() { return new Vector2(currentPosition_.x, currentPosition_.y); }

	// カーソルの中心からの距離を返す
	public Vector3 getCurrentPositionFromCenterRatio()
	{
		// Returns the cursor as a screen fraction centred on zero, about -0.5..0.5 per axis. The
		// fast path multiplies back by snap on each axis, and the other paths undo the width-only
		// scaling on y; on a 1920x1080 screen the current position (0.5, 0.28125) gives (0, 0).
		if (inputAccumulator_ != null && !emulateMode_)
		{
			// Fast input positions are divided by the shorter screen side.
			float snap	= Mathf.Max(1, Mathf.Min(Screen.width, Screen.height));
			return new Vector3( currentPosition_.x*snap/Screen.width - 0.5f, currentPosition_.y*snap/Screen.height - 0.5f );
		}
		return new Vector3( currentPosition_.x - 0.5f, currentPosition_.y*Screen.width/Screen.height - 0.5f );
	}

    // 他インスタンスとの情報共有
    public void overwritePosition( MouseCtrl src ) {
        // Copies only the positions; gesture states and hold time stay with this instance.
        startPosition_   = src.startPosition_;
        currentPosition_ = src.currentPosition_;
    }

    
	public bool EmulateMode
	{
		set
		{
            // Turning emulation off always applies. Turning it on needs a parent unit and
            // autopilot allowed, and Update may override either choice every frame.
            if (value == false) {
    			emulateMode_	= false;
            } else if( !Battle.Instance.IsDisableAutoPilot && parentUnit_ != null ) {
			    // デフォルトがエミュレータタッチ
			    emulateMode_	= true;
            }
		}
		get { return emulateMode_; }
	}

	// エミュレータモード中のアップデート
	private void UpdateEmulate()
	{
		// The queue head is applied first, so this frame's emulated position and button flags come
		// from it.
		execEmulateQueue();

		if (reset_)
		{
			onButtonDown_	= false;
			startPosition_	= Vector3.zero;
			downTime_	= 0f;
			reset_	= false;
			isCheck_	= false;
			tap_	= State.None;
			swipe_	= State.None;
			flick_	= State.None;
		}

		// Emulated positions are used as given, with no screen normalization.
		Vector3 position	= emulatePosition_;

		// 前回座標を記録
		prevPosition_	= currentPosition_;
		currentPosition_ = position;

		isTouchUI_ = false;

		if (emulateButtonDown_)
		{
			onButtonDown_ = true;
			buttonDown();
		}


		// ボタンダウン状態を確認し終端をチェックする
		if (isCheck_)
		{
			if (emulateButtonUp_)
			{
				buttonUp();
			}
			else
			{
				// 押しっぱなし
				buttonKeep(Time.deltaTime);
			}
		}
	}

	// エミュレータパラメータ
	Vector3	emulatePosition_	= Vector3.zero;
	/// <summary>
	/// Down and up act as one-frame pulses, since Wait steps and an empty queue clear them.
	/// </summary>
	bool	emulateButtonDown_	= false;
	bool	emulateButtonUp_	= false;
	/// <summary>
	/// True between a Down step and an Up step; clearQueue uses it to release a held press.
	/// </summary>
	bool	emulateKeepDown_	= false;
	float	emulateWaitTime_ = 0f;

	private void setEmulateParam(bool down, bool up, Vector2 position)
	{
		emulateButtonDown_	= down;
		emulateButtonUp_	= up;
		emulatePosition_	= new Vector3(position.x, position.y);
	}

	private void resetEmulateParam()
	{
		emulateButtonDown_	= false;
		emulateButtonUp_	= false;
		emulatePosition_	= Vector3.zero;
	}

	public enum EmulateQueueType
	{
		Down,
		Wait,
		Up,
	}
	private sealed class EmulateQueue
	{
		public EmulateQueueType	type	= EmulateQueueType.Wait;
		public float time;
		public Vector2	vec1	= Vector2.zero;
		public Vector2	vec2	= Vector2.zero;
	}
	List<EmulateQueue>	emulateQueueList_	= new List<EmulateQueue>();

	/// <summary>
	/// Only the head runs each frame. Down and Up are consumed at once, while Wait stays until its
	/// time passes, so a queued tap takes at least three frames.
	/// </summary>
	void execEmulateQueue()
	{
		if (0 < emulateQueueList_.Count)
		{
			if(execEmulateQueue(emulateQueueList_.First() ) )
			{
				emulateQueueList_.RemoveAt(0);
			}
		}
		else
		{
			// With an empty queue there is no press and the position is zero.
			resetEmulateParam();
			emulateWaitTime_	= 0f;
		}
	}

	bool execEmulateQueue( EmulateQueue queue )
	{
		EmulateQueueType	type	= queue.type;
		switch (type)
		{
			case EmulateQueueType.Down:
			{
				setEmulateParam(true, false, queue.vec1);
				emulateWaitTime_	= 0f;
				emulateKeepDown_		= true;
			}
			return true;
			case EmulateQueueType.Wait:
			{
				bool end	= false;
				emulateWaitTime_	+= Common.AppTime.DeltaTime;
				if (queue.time <= emulateWaitTime_)
				{
					end	= true;
				}
				// Progress through the wait moves the position from vec1 to vec2; a time of 0.5
				// with 0.25 elapsed gives the midpoint. Vector2.Lerp clamps, so overshoot on the
				// final frame lands on vec2, and a non-positive time jumps straight to vec2 and
				// finishes.
				float ratio	= queue.time <= 0f ? 1f : emulateWaitTime_ / queue.time;
				setEmulateParam(false, false, Vector2.Lerp(queue.vec1, queue.vec2, ratio));

				if (end)
				{
					emulateWaitTime_	= 0f;
				}
				return end;
			}
			case EmulateQueueType.Up:
			{
				setEmulateParam(false, true, queue.vec1);
				emulateWaitTime_	= 0f;
				emulateKeepDown_		= false;
			}
			return true;
		}
		return false;
	}

	public void addQueue( EmulateQueueType type, float time, Vector2 vec1)
	{
		addQueue(type, time, vec1, Vector2.zero);
	}
	/// <summary>
	/// Appends to the end, behind any steps still pending.
	/// </summary>
	public void addQueue( EmulateQueueType type, float time, Vector2 vec1, Vector2 vec2 )
	{
		EmulateQueue	queue	= new EmulateQueue();
		queue.type	= type;
		queue.time	= time;
		queue.vec1	= vec1;
		queue.vec2	= vec2;
		emulateQueueList_.Add(queue);
	}

	public void clearQueue()
	{
		emulateQueueList_.Clear();
		// If a press is held, an Up at the last emulated position is queued so that the press is
		// released.
		if (emulateKeepDown_)
		{
			addQueue(EmulateQueueType.Up, 0f, emulatePosition_);
		}
	}

	/// <summary>
	/// Queues a press at pos, held for time seconds, then a release at the same point.
	/// </summary>
	void emulateTap( Vector2 pos, float time, bool clear )
	{
		if (clear)
		{
			clearQueue();
		}
		addQueue(EmulateQueueType.Down, 0f, pos);
		addQueue(EmulateQueueType.Wait, time, pos, pos);
		addQueue(EmulateQueueType.Up, 0f, pos);
	}

	/// <summary>
	/// Moves from src to dest over leapTime, then holds at dest for the rest of time; time 1 with
	/// leapTime 0.3 moves for 0.3 s and holds for 0.7 s. A leapTime above time gives the hold a
	/// negative time, which finishes on its first frame.
	/// </summary>
	void emulateSwipe( Vector2 src, Vector2 dest, float time, float leapTime, bool clear )
	{
		if (clear)
		{
			clearQueue();
		}
		addQueue(EmulateQueueType.Down, 0f, src);
		addQueue(EmulateQueueType.Wait, leapTime, src, dest );
		addQueue(EmulateQueueType.Wait, time - leapTime, dest, dest);
		addQueue(EmulateQueueType.Up, 0f, dest);
	}

    /// <summary>
    /// hidStartPosition_ is only ever set to zero, so the HID swipe vector equals the current axis
    /// vector.
    /// </summary>
    private Vector3 	hidStartPosition_	= Vector3.zero;
    private Vector3 	hidCurrentPosition_	= Vector3.zero;
    private Vector3 	hidPrevPosition_	= Vector3.zero;
    private Vector3     hidFlickDirection_  = Vector3.zero;
    private State       tapHid_             = State.None;
    private State       swipeHid_           = State.None;
    private State       flickHid_           = State.None;
    bool 				isHidFlick_	        = false;
    float 				hidDownTime_	    = 0f;
    float 				hidSwipeTime_	    = 0f;
    bool                readyHidFlick_      = false;
    /// <summary>
    /// Squared axis length from the previous update, compared against the current one to tell
    /// whether the stick is rising or falling.
    /// </summary>
    private float		prevInputVectorSqr_	= 0;

    public bool isHidFlick() { return isHidFlick_; }

    /// <summary>
    /// Runs one step each of the HID swipe, flick and tap state machines; each state advances at
    /// most one step per call.
    /// </summary>
    void updateHidInputMode()
    {
        var input = BattleUI.BattleInput.Instance;
        var vec = new Vector2(input.getAxisHorizontal(), input.getAxisVertical());
        float inputVectorSqr = vec.sqrMagnitude;
        // Squared deadzone, equal to an axis length of 0.05.
        const float HID_LENGTH_SQR = 0.0025f;

        bool hidSwipeFlg = HID_LENGTH_SQR < inputVectorSqr;
        var hidButDownFlg = input.getKeyDown(BattleUI.BattleInput.ButtonType.Tap);
        var hidButUpFlg = input.getKeyUp(BattleUI.BattleInput.ButtonType.Tap);
        var keepFlg = input.getKey(BattleUI.BattleInput.ButtonType.Assist);

        if (swipeHid_ == State.None)
        {
            if(hidSwipeFlg == true)
            {
                swipeHid_ = State.Start;
                hidCurrentPosition_ = new Vector3(vec.x, vec.y);
                hidSwipeTime_ = 0;
                readyHidFlick_ = false;
            }
        }
        else if (swipeHid_ == State.Start)
        {
            hidPrevPosition_ = hidCurrentPosition_;
            hidCurrentPosition_ = new Vector3(vec.x, vec.y);
            if (hidSwipeFlg == true)
            {
                swipeHid_ = State.Keep;
            }
            else
            {
                swipeHid_ = State.End;
            }
            hidSwipeTime_ += Time.deltaTime;
            prevInputVectorSqr_ = inputVectorSqr;
        }
        else if (swipeHid_ == State.Keep)
        {
            hidCurrentPosition_ = new Vector3(vec.x, vec.y);
            if (hidSwipeFlg == true)
            {
                // Once the axis length stops falling, the flick becomes ready and the direction is
                // stored. A later drop in length within acceptFlickSec_ of the swipe start fires a
                // flick.
                if(readyHidFlick_ == true)
                {
                    if( inputVectorSqr < prevInputVectorSqr_ && hidSwipeTime_ <= acceptFlickSec_)
                    {
                        flickHid_ = State.Start;
                        swipeHid_ = State.End;
                    }
                }
                else
                {
                    if(prevInputVectorSqr_ <=  inputVectorSqr)
                    {
                        readyHidFlick_ = true;
						hidFlickDirection_ = hidCurrentPosition_;
                    }
                }
            }
            else
            {
                // Releasing into the deadzone also fires a flick if one was ready and the swipe is
                // still within acceptFlickSec_.
                if(readyHidFlick_ == true && hidSwipeTime_ <= acceptFlickSec_)
                {
                    flickHid_ = State.Start;
                }
                swipeHid_ = State.End;
            }
            hidSwipeTime_ += Time.deltaTime;
            prevInputVectorSqr_ = inputVectorSqr;
        }
        else if (swipeHid_ == State.End)
        {
            swipeHid_ = State.None;
            // The End frame keeps the positions for one frame before they are zeroed here.
            hidStartPosition_ = hidCurrentPosition_ = hidPrevPosition_ =  Vector3.zero;
        }


        // A flick set to Start above becomes Keep within this same call, then End and None on the
        // next two calls; isHidFlick_ stays set afterwards.
        if (flickHid_ == State.Start)
        {
            isHidFlick_ = true;
            flickHid_ = State.Keep;
        }
        else if (flickHid_ == State.Keep)
        {
            flickHid_ = State.End;
        }
        else if (flickHid_ == State.End)
        {
            flickHid_ = State.None;
        }

        // Tap follows the button: Start on the press frame, Keep while held, End on release, and
        // None on the frame after.
        if (tapHid_ == State.None)
        {
            if (hidButDownFlg == true)
            {
                tapHid_ = State.Start;
            }
        }
        else if (tapHid_ == State.Start)
        {
            if (hidButUpFlg == true)
            {
                tapHid_ = State.End;
            }
            else
            {
                tapHid_ = State.Keep;
            }
        }
        else if (tapHid_ == State.Keep)
        {
            if (hidButUpFlg == true)
            {
                tapHid_ = State.End;
            }
        }
        else if (tapHid_ == State.End)
        {
            tapHid_ = State.None;
        }

        // Hold time counts only during Start and Keep and is reset otherwise.
        if (tapHid_ != State.None && tapHid_ != State.End)
        {
            hidDownTime_ += Time.deltaTime;
        }
        else
        {
            hidDownTime_ = 0f;
        }
    }

    /// <summary>
    /// Returns pixels: the accumulator's latest sample for the finger; else the mouse position when
    /// there are no touches; else a default touch, whose finger becomes the tracked one.
    /// </summary>
    Vector3 getTouchInputPosition(int fingerId)
    {
		ImmediateInputAccumulator.Param? param = inputAccumulator_.getTouchLast(fingerId);
		if (param == null)
		{
			if (0 == Input.touchCount)
			{
				return Input.mousePosition;
			}
			else
			{
				var touch = getDefaultTouch();
				lastFingerId_	= touch.fingerId;
				return touch.position;
			}
		}
		return param.Value.pos;
    }

	/// <summary>
	/// Returns pixels and follows lastFingerId_ while that finger is down. With no finger tracked,
	/// or the tracked finger gone, it switches to getDefaultTouch, and with no touches it uses the
	/// mouse position.
	/// </summary>
	Vector3 getInputPosition()
	{
		if (0 < Input.touchCount)
		{
			if (0 > lastFingerId_)
			{
				// リセットして最初のタッチ
				var touch	= getDefaultTouch();
				lastFingerId_	= touch.fingerId;
				return touch.position;
			}

			for (int i = 0; i < Input.touchCount; ++i)
			{
				var touch	= Input.touches[i];
				if (touch.fingerId == lastFingerId_)
				{
					return touch.position;
				}
			}

			{
				// 一時的なタッチアウト
				var touch = getDefaultTouch();
				lastFingerId_	= touch.fingerId;
				return touch.position;
			}
		}
		return Input.mousePosition;
	}
}
