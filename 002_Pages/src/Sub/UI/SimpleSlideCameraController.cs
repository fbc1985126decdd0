/*
 * Moves a sliding camera from pointer input, keeping it inside limits with some overshoot and
 * inertia. Each frame Update refreshes the pointer state through the base class, then update ticks
 * a hierarchical state machine. Its states turn drags and pinches into moves of a shared
 * range-limited movable, and after each change they copy its position into the camera. Subclasses
 * supply the zoom bounds, the overshoot margins and the four edge limits; the protected *Simple
 * helpers can compute an edge limit from a world point. setup must run before update or any
 * pass-through member, because it creates stateMachine_.
 */
using System;
using System.Linq;

using UnityEngine;

using ReflectionEx;

using PMath;

using InputSystem;

using StateMachineBase;
using SimpleHFSM = StateMachineBase.SimpleHFSM;

using Debug = UnityEngine.Debug;

namespace Sub.UI
{
	/// <summary>
	/// The edge getters are read again whenever the range is refreshed. Limits may therefore depend
	/// on the current camera position and zoom, and they follow the camera as it moves.
	/// </summary>
	public abstract class SimpleSlideCameraController : global::UI.UIGraphicPointerInsideChecker
	{
		/// <summary>
		/// setup reads this through createLimitedRangeMovable, so it must be assigned before setup
		/// runs.
		/// </summary>
		[SerializeField]
		SlideCamera			camera_	= null;

		/// <summary>
		/// Lets a subclass return its own machine from createStateMachine, while the controller
		/// only sees this surface.
		/// </summary>
		protected interface IStateMachine : SimpleHFSM.IMachine
		{
			bool				IsDragging				{ get; }

			void normalSnap(Vector3 cameraSpacePos, NTweener.TweenerFunc easingFunc, float? timeLength);

			void haltControll( bool keepShiftSpeed = false );

			void reset( bool useSnapEasing = false );

			Vector3 NormalSnapTargetPos { get; }
		}


		/// <summary>
		/// ZoomMin and ZoomMax become the z component of the bottom and top range limits, so they
		/// bound the slide-space z that pinching changes.
		/// </summary>
		public abstract float	ZoomMin						{ get; }
		public abstract float	ZoomMax						{ get; }
		/// <summary>
		/// Used only by the *Simple limit helpers when useMargin is true. Top widens the upper y
		/// limit, Bottom lowers the lower y limit, and Hori widens both x limits.
		/// </summary>
		public virtual float	ShiftSafeAreaAdditionalLengthTop	{ get{ return 0; } }
		public virtual float	ShiftSafeAreaAdditionalLengthBottom	{ get{ return 0; } }
		public virtual float	ShiftSafeAreaAdditionalLengthHori	{ get{ return 0; } }
		/// <summary>
		/// Per-axis overshoot allowed past the range. refreshLimitedRangeXYLimit copies the x and y
		/// parts and shrinks them when the limits cross; z is used only when the range is created.
		/// </summary>
		public abstract Vector3	ShiftOverLimitLengthMaxTop	{ get; }
		public abstract Vector3	ShiftOverLimitLengthMaxBottom	{ get; }

		/// <summary>
		/// Values are in slide space, with Bottom meant as the lower value. Crossed values are
		/// still handled by refreshLimitedRangeXYLimit.
		/// </summary>
		protected abstract float	getShiftLimitPosBottomX( bool useMargin );
		protected abstract float	getShiftLimitPosBottomY( bool useMargin );
		protected abstract float	getShiftLimitPosTopX( bool useMargin );
		protected abstract float	getShiftLimitPosTopY( bool useMargin );

		/// <summary>
		/// Null until setup runs. update, setEnable and OnEnable check for null, but the
		/// pass-through members use it directly.
		/// </summary>
		protected IStateMachine	stateMachine_ = null;


		public SlideCamera Camera { get { return camera_; } }


		/// <summary>
		/// While false, update returns before ticking, so the machine keeps its state but receives
		/// no input.
		/// </summary>
		public bool IsEnable { get;  private set; }

		public bool IsDragging { get { return stateMachine_.IsDragging; } }


		/// <summary>
		/// Acts only on a change. Disabling just clears the flag. Enabling resets the machine with
		/// easing: the position syncs to the camera, speed is zeroed, and SmoothShift pulls the
		/// camera back into range.
		/// </summary>
		public void setEnable( bool isEnable )
		{
			if( IsEnable == isEnable ) return;

			IsEnable = isEnable;

			if( isEnable )
			{
				if( stateMachine_ == null ) return;

				stateMachine_.reset( true );
			}
		}


		/// <summary>
		/// Enables the controller and builds the machine. The machine's constructor creates the
		/// range from the current camera position and enters Idle.
		/// </summary>
		public virtual void setup()
		{
			IsEnable = true;

			stateMachine_ = createStateMachine();
		}

		/// <summary>
		/// Starts at -1 so the first call in any frame passes the repeat-call guard.
		/// </summary>
		private int lastUpdateFrameCount_ = -1;

		// updateは呼ばないと動かないので終了を調べるのも兼ねる
		public virtual bool update()
		{
			// Returns true only after a real tick. Being inactive or disabled, a second call in
			// the same frame, or no setup all return false.
			if( gameObject.activeInHierarchy == false || IsEnable == false ) return false;

			// Update calls update, and other code may call it as well. The frame check keeps input
			// sampling and movement to one step per frame.
			if( lastUpdateFrameCount_ == Time.frameCount )
			{
				// 多重呼出防止
				return false;
			}
			lastUpdateFrameCount_ = Time.frameCount;

			if( stateMachine_ == null ) return false;

			// All input reading, state changes and camera moves happen inside this tick.
			stateMachine_.tick( Timer.Statics.fixedDeltaT( 2f, false ) );

			// Runs after the tick, so the listener follows this frame's camera position.
			if( Sound.Player.IsValid )
			{
				// サウンドのリスナー(音が聴こえるポイント)の位置をキャラクターのいる平面座標に設定
				Sound.Player.setListenerPos( getPosGroundFromScreen(), Quaternion.identity );
			}

			return true;
		}

		/// <summary>
		/// With a null easingFunc the camera jumps to the target and ends in Idle. Otherwise it
		/// eases over timeLength, or NormalSnapEaseTimeLengthDefault when that is null.
		/// </summary>
		public void normalSnap( Vector3 targetSlideSpacePos, NTweener.TweenerFunc easingFunc = null, float? timeLength = null )
		{
			stateMachine_.normalSnap( targetSlideSpacePos, easingFunc, timeLength );
		}

		/// <summary>
		/// The last target given to a snap; it stays at the zero vector until the first snap.
		/// </summary>
		public Vector3 getNormalSnapTargetPos()
		{
			return stateMachine_.NormalSnapTargetPos;
		}

		/// <summary>
		/// Drops the current input. With keepShiftSpeed the camera keeps coasting in SmoothShift.
		/// Otherwise it goes through transitionStop, which by default is Idle: speed is zeroed and
		/// the position is clamped into range.
		/// </summary>
		public void haltControll( bool keepShiftSpeed = false )
		{
			stateMachine_.haltControll( keepShiftSpeed );
		}

		/// <summary>
		/// The half-life is passed to the range movable and also decays the speed carried into a
		/// snap. The sample count is read once, in StateDragging's constructor, so later changes to
		/// it have no effect.
		/// </summary>
		protected virtual float ShiftSpeedHalfLife { get { return 0.4f; } }
		protected virtual int ShiftSpeedSampleNum { get { return 5; } }

		// スナップイージング時間の既定値
		protected virtual float NormalSnapEaseTimeLengthDefault{ get{ return 1; } }

		// 速度減衰ステートへの遷移条件を満たした瞬間と、移動限界位置イージングへの遷移条件を満たした瞬間とで、移動限界位置イージングを優先するべきか？の判定に使用する時間長
		//	ドラッグが終了し、かつ範囲内でこの時間長以上減衰状態にとどまっていた場合のみ、速度を止めて範囲内へのイージングを優先する。
		protected virtual float ClampSnapEaseTimeStartLength { get { return 1; } }

		// 停止状態へ遷移する速度の上限
		protected virtual float CameraStopSpeedMax { get { return 30; } }

		// ドラッグ量 px に対するカメラ移動量の上限倍率
		protected virtual Vector2 FixDraggingGroundPointToScreenMaxGradient
		{
			// Example: a 10 px horizontal drag caps the ground move on x at 10 * 5 = 50
			// slide-space units.
			get { return new Vector2( 5, 5 ); }
		}


		/// <summary>
		/// Projects a screen point onto the XZ plane passed as 0; drag and pinch math rely on this
		/// ground point.
		/// </summary>
		public Vector3	getPosGroundFromScreen( Vector2 screenPos )
		{
			return camera_.getWorldPosOnPlaneXZFromScreen( 0, screenPos );
		}

		public Vector3	getPosGroundFromScreen()
		{
			return camera_.getWorldPosOnPlaneXZFromScreen( 0 );
		}

		// 画面位置取得
		public Vector2 getPosScreenFromGround( Vector3 groundPos )
		{
			return camera_.getScreenPosFromWorldPos( groundPos );
		}

		/// <summary>
		/// The x and y limits come from the subclass getters and z from ZoomMin and ZoomMax.
		/// Refreshing the limits then corrects any crossed x or y limits before the position is
		/// synced to the camera.
		/// </summary>
		public SmoothLimitedRangeMovable<Vector3> createLimitedRangeMovable( bool useMargin = true )
		{
			var rangeMovable = SmoothLimitedRangeMovable<Vector3>.create( getShiftLimitPosBottom( useMargin ), getShiftLimitPosTop( useMargin ), ShiftOverLimitLengthMaxBottom, ShiftOverLimitLengthMaxTop, ShiftSpeedHalfLife, ClampSnapEaseTimeStartLength );

			refreshLimitedRangeXYLimit( rangeMovable, useMargin );

			rangeMovable.pos = Camera.getPosByCameraSpace();

			return rangeMovable;
		}

		/// <summary>
		/// Centers crossed limits. Example: topX 4, bottomX 10 gives center 7; both limits collapse
		/// to 7 and each x margin shrinks by 3. Normal limits, such as top 10 and bottom 4, pass
		/// through unchanged.
		/// </summary>
		public void refreshLimitedRangeXYLimit( SmoothLimitedRangeVector3 range, bool useMargin = true )
		{
			float topX = getShiftLimitPosTopX( useMargin );
			float topY = getShiftLimitPosTopY( useMargin );
			float bottomX = getShiftLimitPosBottomX( useMargin );
			float bottomY = getShiftLimitPosBottomY( useMargin );

			float centerX = ( topX + bottomX ) * 0.5f;
			float centerY = ( topY + bottomY ) * 0.5f;

			// Margins are reset from the properties on every call, so the reductions below never
			// accumulate across refreshes.
			range.RangeX.OverLimitMarginTop = ShiftOverLimitLengthMaxTop.x;
			range.RangeX.OverLimitMarginBottom = ShiftOverLimitLengthMaxBottom.x;
			range.RangeY.OverLimitMarginTop = ShiftOverLimitLengthMaxTop.y;
			range.RangeY.OverLimitMarginBottom = ShiftOverLimitLengthMaxBottom.y;

			// 上限と下限が逆転した場合は中央に寄せ、その分だけはみ出し許容量を減らす
			if( topX <= centerX )
			{
				range.RangeX.OverLimitMarginTop -= centerX - topX;
			}
			if( topY <= centerY )
			{
				range.RangeY.OverLimitMarginTop -= centerY - topY;
			}
			if( centerX <= bottomX )
			{
				range.RangeX.OverLimitMarginBottom -= bottomX - centerX;
			}
			if( centerY <= bottomY )
			{
				range.RangeY.OverLimitMarginBottom -= bottomY - centerY;
			}

			// Max and min with the center keep RangeTop >= RangeBottom even when the subclass
			// limits are crossed.
			range.RangeX.RangeTop = Mathf.Max( centerX, topX );
			range.RangeX.RangeBottom = Mathf.Min( bottomX, centerX );
			range.RangeY.RangeTop = Mathf.Max( centerY, topY );
			range.RangeY.RangeBottom = Mathf.Min( bottomY, centerY );
		}

		/// <summary>
		/// Assumes the movable's Range is a SmoothLimitedRangeVector3; the cast through object lets
		/// the generic type convert.
		/// </summary>
		public void refreshLimitedRangeXYLimit( SmoothLimitedRangeMovable<Vector3> range, bool useMargin = true )
		{
			refreshLimitedRangeXYLimit( (SmoothLimitedRangeVector3)(object)range.Range, useMargin );
		}

		/// <summary>
		/// base.Update must run first so IsPointerInside is current when StateControllable reads it
		/// during the tick.
		/// </summary>
		protected override void Update()
		{
			base.Update();	// pointer_ 更新
			
			update();
		}

		// アクティブになった瞬間に速度をパージします
		protected virtual void OnEnable()
		{
			// Unity can call OnEnable before setup, so a missing machine is skipped. The reset
			// keeps the position, drops speed and lets SmoothShift ease the camera into range.
			if( stateMachine_ == null ) return;

			stateMachine_.reset( true );
		}

		// ステートマシン生成
		protected virtual IStateMachine createStateMachine()
		{
			// Called only from setup; a subclass overrides it to supply a machine with extra or
			// altered states.
			return new SimpleStateMachineImpl( this );
		}

		/// <summary>
		/// Self-referencing generic base for the machine. StateControllable is the parent of the
		/// four movement states and holds the input reading and the snap and halt handlers. Target
		/// gives the states typed access to the controller.
		/// </summary>
		protected abstract class SimpleStateMachine<StateMachine, Target> : SimpleHFSM.SimpleMachine<StateMachine, Target>, IStateMachine
			where StateMachine : SimpleStateMachine<StateMachine, Target>
			where Target : SimpleSlideCameraController
		{
			/// <summary>
			/// rangeMovable_ must exist before entering Idle, because Idle's enter handler clamps
			/// and writes its position.
			/// </summary>
			public SimpleStateMachine( Target target ) : base( target )
			{
				createStates();

				rangeMovable_	= target_.createLimitedRangeMovable();

				transition( stateIdle_ );
			}

			/// <summary>
			/// True only while StateDragging is the current state.
			/// </summary>
			public bool IsDragging { get { return CurrentState is StateDragging; } }


			protected Vector3			normalSnapTargetPos_ = new Vector3();

			// レンジを限定した移動に対して慣性つき移動を行う仕組み
			protected SmoothLimitedRangeMovable<Vector3>	rangeMovable_	= null;

			/// <summary>
			/// Public calls become signals. StateControllable handles them, and SnapEasing also
			/// handles SignalSnap so a new snap can restart an ongoing one.
			/// </summary>
			public void normalSnap( Vector3 cameraSpacePos, NTweener.TweenerFunc easingFunc, float? timeLength )
			{
				processEvent( new SignalSnap( cameraSpacePos, easingFunc, timeLength ) );
			}

			public void haltControll( bool keepShiftSpeed = false )
			{
				processEvent( new SignalHaltControll( keepShiftSpeed ) );
			}

			/// <summary>
			/// Syncs pos to the camera before halting, so the clamp or coast starts from where the
			/// camera is. With easing, speed is zeroed after entering SmoothShift, so it only pulls
			/// the camera back into range and then stops.
			/// </summary>
			public void reset( bool useSnapEasing = false )
			{
				refreshRangeMovableVerticalLimit();
				rangeMovable_.pos = target_.Camera.getPosBySlideSpace();

				if( useSnapEasing )
				{
					haltControll( true );
					rangeMovable_.Speed = Vector3.zero;
				}
				else
				{
					haltControll( false );
				}
			}

			public Vector3	NormalSnapTargetPos
			{
				get{ return normalSnapTargetPos_; }
			}

			/// <summary>
			/// Filled by createStates. An override must still fill them, because the handlers
			/// transition to these fields.
			/// </summary>
			protected StateControllable	stateControllable_ = null;
			protected StateIdle			stateIdle_ = null;
			protected StateSnapEasing	stateSnapEasing_ = null;
			protected StateSmoothShift	stateSmoothShift_ = null;
			protected StateDragging		stateDragging_ = null;

			protected virtual void createStates()
			{
				// StateControllable is created first because it is the parent of the other four
				// states.
				stateControllable_ = new StateControllable( this );
				stateIdle_ = new StateIdle( stateControllable_ );
				stateSnapEasing_ = new StateSnapEasing( stateControllable_ );
				stateSmoothShift_ = new StateSmoothShift( stateControllable_ );
				stateDragging_ = new StateDragging( stateControllable_ );
			}

			/// <summary>
			/// Recomputes the x and y limits. It runs before most moves, since the *Simple limits
			/// depend on the camera position.
			/// </summary>
			protected void refreshRangeMovableVerticalLimit()
			{
				target_.refreshLimitedRangeXYLimit( rangeMovable_ );
			}
			/// <summary>
			/// Every change to the movable must end with this call, or the camera stays where it
			/// was.
			/// </summary>
			protected void refreshCameraPosByRengeMovable()
			{
				target_.Camera.setPosBySlideSpace( rangeMovable_.pos );
			}
			/// <summary>
			/// Hook for stopping after a halt or once coasting ends; the default is Idle.
			/// </summary>
			protected virtual void transitionStop( SimpleHFSM.IState state )
			{
				state.transition( stateIdle_ );
			}

			/// <summary>
			/// Reads finger input each tick and switches between Dragging and SmoothShift on drag
			/// edges. Snap and halt requests are handled here as well.
			/// </summary>
			protected class StateControllable : State<StateControllable, SimpleStateMachine<StateMachine, Target>>
			{
				public StateControllable( SimpleStateMachine<StateMachine, Target> parent ) : base( parent )
				{
				}

				/// <summary>
				/// Holds the previous tick's drag or pinch status, used to detect when a drag
				/// starts and ends.
				/// </summary>
				private bool			isDragedNow_ = false;
				private FingerInput		fInput_ = new FingerInput( false );

				private void processEvent( SimpleHFSM.SignalEnter e )
				{
					isDragedNow_ = false;
					fInput_.reset();
				}

				private void processEvent( SimpleHFSM.SignalTick e )
				{
					// Transitions happen before the drag or pinch signal is sent. On a drag's
					// first frame, Dragging has already zeroed its samples; on release, Dragging's
					// exit sets the coasting speed.
					fInput_.update( Tgt.IsPointerInside );

					if( isDragedNow_ && fInput_.IsLastDragged == false && fInput_.IsLastPinched == false )
					{
						transition( Root.stateSmoothShift_ );
					}
					else if( isDragedNow_ == false && ( fInput_.IsLastDragged || fInput_.IsLastPinched ) )
					{
						transition( Root.stateDragging_ );
					}

					// A pinch takes priority over a plain drag in the same tick. A tap is sent
					// independently of both.
					if( fInput_.IsLastPinched )
					{
						var param = fInput_.LastPinchedParam;
						this.processEvent( new SignalPinch( e.DeltaT, param.srcPos, param.dstPos, param.rot, param.scale ) );
					}
					else if( fInput_.IsLastDragged )
					{
						this.processEvent( new SignalDrag( e.DeltaT, fInput_.LastDraggedParam.srcPos, fInput_.LastDraggedParam.dstPos ) );
					}
					if( fInput_.IsLastTapped )
					{
						this.processEvent( new SignalTap( fInput_.LastTappedParam.beginPos ) );
					}

					isDragedNow_ = fInput_.IsLastDragged || fInput_.IsLastPinched;
				}

				/// <summary>
				/// The SnapEasing setup comes after the transition, because that state's enter
				/// handler clears signalSnap_ and would otherwise wipe the new request.
				/// </summary>
				private void processEvent( SignalSnap e )
				{
					if( e.EasingFunc == null )
					{
						transition( Root.stateIdle_ );
						Root.normalSnapTargetPos_ = e.TargetSlideSpacePos;
						Root.rangeMovable_.pos = e.TargetSlideSpacePos;
						Root.rangeMovable_.Speed = Vector3.zero;

						Root.refreshCameraPosByRengeMovable();
					}
					else
					{
						transition( Root.stateSnapEasing_ );
						Root.stateSnapEasing_.setup( e );
					}
				}
				private void processEvent( SignalHaltControll e )
				{
					// Input is reset so a finger still down doesn't restart a drag on the next
					// tick.
					fInput_.reset();
					isDragedNow_ = false;
					if( e.KeepShiftSpeed )
					{
						transition( Root.stateSmoothShift_ );
					}
					else
					{
						Root.transitionStop( this );
					}
				}
			}
			// 入力を受付けていないかつ移動の慣性が完全に止まった状態の通常通り移動可能な状態
			protected class StateIdle : State<StateIdle, StateControllable>
			{
				public StateIdle( StateControllable parent ) : base( parent )
				{
				}

				private void processEvent( SimpleHFSM.SignalEnter e )
				{
					Root.refreshRangeMovableVerticalLimit();
					Root.rangeMovable_.Speed = Vector3.zero;
					Root.rangeMovable_.pos = Root.rangeMovable_.Range.getNearestInsideValue( Root.rangeMovable_.pos );
					Root.refreshCameraPosByRengeMovable();
				}
			}

			// normalSnap中
			protected class StateSnapEasing : State<StateSnapEasing, StateControllable>
			{
				public StateSnapEasing( StateControllable parent ) : base( parent )
				{
				}

				/// <summary>
				/// A default SignalSnap has a null EasingFunc, so a tick must not run between
				/// entering this state and setup.
				/// </summary>
				private SignalSnap		signalSnap_ = new SignalSnap();

				public void setup( SignalSnap e )
				{
					signalSnap_ = e;

					// 目標位置に変化
					Root.normalSnapTargetPos_	= e.TargetSlideSpacePos;

					// 接続情報の作成
					snapTweenElapsedTime_	= 0;
					snapTweenStartPos_		= Root.rangeMovable_.pos;
					snapTweenShiftSpeedStart_ = Root.rangeMovable_.Speed;
				}

				private void processEvent( SimpleHFSM.SignalEnter e )
				{
					signalSnap_ = new SignalSnap();
				}
				/// <summary>
				/// Any exit leaves speed at zero, so SmoothShift after a snap only corrects
				/// overshoot.
				/// </summary>
				private void processEvent( SimpleHFSM.SignalExit e )
				{
					Root.rangeMovable_.Speed = Vector3.zero;	// 停止時は 0速度
				}

				private float	snapTweenElapsedTime_	= 0;
				private Vector3	snapTweenStartPos_		= Vector3.zero;
				/// <summary>
				/// Stored as Vector2, so the z part of the speed is dropped when the snap starts.
				/// </summary>
				private Vector2	snapTweenShiftSpeedStart_	= Vector2.zero;

				private void processEvent( SimpleHFSM.SignalTick e )
				{
					// 時間正規化
					float lengthTime = signalSnap_.TimeLength ?? Tgt.NormalSnapEaseTimeLengthDefault;
					// Elapsed time is added after the blend, so the first tick uses t = 0.
					// Example: length 1, elapsed 0.25, linear easing gives rate 0.25, and pos is
					// 0.75 * start + 0.25 * target.
					float rate = signalSnap_.EasingFunc( 0, 1, snapTweenElapsedTime_ / lengthTime );

					//移動限界
					Root.rangeMovable_.Range.calc( snapTweenStartPos_, Root.rangeMovable_.Speed * e.DeltaT, out snapTweenStartPos_ );

					//速度
					snapTweenShiftSpeedStart_ *= PMath.Statics.calcRateByHalfLife( Tgt.ShiftSpeedHalfLife, e.DeltaT );

					// The decayed speed is scaled by 1 - rate, so carried motion fades to nothing
					// as the snap completes.
					Vector2 rateNormSpeed = snapTweenShiftSpeedStart_;
					Root.rangeMovable_.Speed = rateNormSpeed * ( 1 - rate );

					Root.refreshRangeMovableVerticalLimit();

					// The target is re-clamped every tick because the limits may change as the
					// camera moves.
					Vector3 tgtPos = Root.rangeMovable_.Range.getNearestInsideValue( signalSnap_.TargetSlideSpacePos );

					//カメラの位置補間
					Root.rangeMovable_.pos = snapTweenStartPos_ * ( 1 - rate ) + tgtPos * rate;
					Root.refreshCameraPosByRengeMovable();

					snapTweenElapsedTime_ += e.DeltaT;
					// When time is up, the position lands exactly on the clamped target before
					// handing over to SmoothShift.
					if( lengthTime <= snapTweenElapsedTime_ )
					{
						Root.rangeMovable_.pos = tgtPos;
						Root.refreshCameraPosByRengeMovable();
						transition( Root.stateSmoothShift_ );
					}
				}

				private void processEvent( SignalSnap e )
				{
					setup( e );
				}
			}
			// 速度減衰と範囲判定でカメラ位置を更新するステート
			protected class StateSmoothShift : State<StateSmoothShift, StateControllable>
			{
				public StateSmoothShift( StateControllable parent ) : base( parent )
				{
				}

				private void processEvent( SimpleHFSM.SignalTick e )
				{
					// A full step with the tick's delta, then the limits are refreshed for the new
					// camera position. A zero-time update then re-evaluates against those limits
					// without advancing time.
					Root.rangeMovable_.update( e.DeltaT, Vector3.zero, true );
					Root.refreshCameraPosByRengeMovable();

					Root.refreshRangeMovableVerticalLimit();

					Root.rangeMovable_.update( 0, Vector3.zero, true );
					Root.refreshCameraPosByRengeMovable();

					checkStopping();
				}

				/// <summary>
				/// Stops only when slow enough and inside the range. Example: speed 25 with the
				/// default 30 but outside the range keeps coasting until the movable brings it
				/// back.
				/// </summary>
				protected virtual void checkStopping()
				{
					float srcSpeed = Root.rangeMovable_.Speed.magnitude;
					if( srcSpeed <= Tgt.CameraStopSpeedMax && Root.rangeMovable_.IsInside )
					{
						Root.transitionStop( this );
					}
				}
			}
			// 速度を真値としてドラッグでカメラ位置を更新するステート
			protected class StateDragging : State<StateDragging, StateControllable>
			{
				public StateDragging( StateControllable parent ) : base( parent )
				{
					shiftSpeedSampler_ = new SmoothLinedSamplerVector2( Tgt.ShiftSpeedSampleNum );
				}

				protected SmoothLinedSamplerVector2 shiftSpeedSampler_ = null;

				/// <summary>
				/// The release speed is the sampler's average, not the last frame's delta, which
				/// smooths out a jerky final frame.
				/// </summary>
				protected virtual void calcSpeed()
				{
					Root.rangeMovable_.Speed = shiftSpeedSampler_.Average;
				}

				/// <summary>
				/// Zero-filling means a drag shorter than the sample count averages in those zeros,
				/// which damps the release speed of quick flicks.
				/// </summary>
				protected virtual void setup()
				{
					shiftSpeedSampler_.fill( Vector2.zero );
				}

				private void processEvent( SimpleHFSM.SignalEnter e )
				{
					setup();
				}
				/// <summary>
				/// Speed and limits are set here, before the next state's first tick uses them.
				/// </summary>
				private void processEvent( SimpleHFSM.SignalExit e )
				{
					calcSpeed();
					Root.refreshRangeMovableVerticalLimit();
				}

				private void processEvent( SignalDrag e )
				{
					dragAndPinch( e.DeltaT, e.SrcPos, e.DstPos );
				}

				private void processEvent( SignalPinch e )
				{
					dragAndPinch( e.DeltaT, e.SrcPos, e.DstPos, e.Scale );
				}

				/// <summary>
				/// Moves the camera so the ground under the finger follows it, capped by
				/// FixDraggingGroundPointToScreenMaxGradient. Example: dragging from (100,100) to
				/// (110,100) gives dragDelta (-10,0), so the x move is clamped to within ±50.
				/// </summary>
				private void dragAndPinch( float deltaT, Vector2 dragSrcPos, Vector2 dragDstPos, float pinchScale = 1 )
				{
					var camera = Tgt.Camera;

					var cameraPosSlideSpaceBefore = camera.transform.localPosition;

					var rangeMovable = Root.rangeMovable_;

					Root.refreshRangeMovableVerticalLimit();

					// カメラのプロジェクションによらずここから取れるのはプレイエリア座標の現在点なので、ソコから現在カメラ座標を引いて画角類似に相対座標化する。
					var worldPosOnWindowsSrcBefore = Tgt.getPosGroundFromScreen( dragSrcPos );
					var worldPosOnWindowsDestBefore = Tgt.getPosGroundFromScreen( dragDstPos );

					// The ground delta is negated so the content moves with the finger. z is
					// zeroed so a drag alone never zooms.
					var camDeltaPosSlideSpace = camera.getSlideSpaceVecFromWorldVec( -( worldPosOnWindowsDestBefore - worldPosOnWindowsSrcBefore ) );
					camDeltaPosSlideSpace.z = 0;

					var dragDeltaPos = -( dragDstPos - dragSrcPos );

					Vector2 fixedMax
						= new Vector2
						(
							Mathf.Abs( dragDeltaPos.x * Tgt.FixDraggingGroundPointToScreenMaxGradient.x ),
							Mathf.Abs( dragDeltaPos.y * Tgt.FixDraggingGroundPointToScreenMaxGradient.y )
						);
					// 単に吸着しすぎだったので上限値をかけて緩和
					camDeltaPosSlideSpace.x = Mathf.Max( -fixedMax.x, Mathf.Min( camDeltaPosSlideSpace.x, fixedMax.x ) );
					camDeltaPosSlideSpace.y = Mathf.Max( -fixedMax.y, Mathf.Min( camDeltaPosSlideSpace.y, fixedMax.y ) );

					// Velocity per second is sampled, so the release speed stays independent of
					// frame rate.
					shiftSpeedSampler_.addSample( camDeltaPosSlideSpace / deltaT );

					// ピンチズーム
					if( pinchScale != 1 )
					{
						var range = (SmoothLimitedRangeVector3)rangeMovable.Range;

						// Moves toward the ground point under the pinch by 1 - 1/scale. Example:
						// scale 2 moves halfway, keeping that point under the fingers. The 0.0001
						// keeps scale 0 from dividing by zero.
						Vector3 scaleOffsetWorld = Tgt.getPosGroundFromScreen( dragSrcPos ) - cameraPosSlideSpaceBefore;
						scaleOffsetWorld *= 1 - ( 1f / ( pinchScale + 0.0001f ) );
						Vector3 scaleOffset = camera.getSlideSpaceVecFromWorldVec( scaleOffsetWorld );

						if( camera.Camera.orthographic == true )
						{
							// For orthographic cameras, z zoom is log2 of the scale: 2 gives +1
							// and 0.5 gives -1.
							scaleOffset.z = Mathf.Log( pinchScale, 2 );
						}

						// 移動範囲で制限されたZ変化量に合わせてスケール移動量全体を調整する
						Vector3 finalPos;
						range.calc( rangeMovable.pos, scaleOffset, out finalPos );
						finalPos -= rangeMovable.pos;

						// Scales the whole offset by the allowed share of z. Example: wanted z 1
						// but range allows 0.4, so x and y shrink to 40%. A near-zero z skips the
						// division.
						scaleOffset *= Mathf.Abs(scaleOffset.z) < 0.000001f ? 1 : ( finalPos.z / scaleOffset.z );

						camDeltaPosSlideSpace += scaleOffset;
					}

					rangeMovable.update( deltaT, camDeltaPosSlideSpace, false );
					Root.refreshCameraPosByRengeMovable();

					// update()してるので、代わりに終了判定
					Root.refreshRangeMovableVerticalLimit();
					// The zero-time update re-evaluates the position against the refreshed limits
					// after the camera moved.
					rangeMovable.update( 0, Vector3.zero, false );
					Root.refreshCameraPosByRengeMovable();
				}
			}

			// =============================================

			protected struct SignalSnap : SimpleHFSM.Signal
			{
				public SignalSnap( Vector3 targetSlideSpacePos, NTweener.TweenerFunc easingFunc, float? timeLength ) : this()
				{
					TargetSlideSpacePos = targetSlideSpacePos;
					EasingFunc = easingFunc;
					TimeLength = timeLength;
				}

				public Vector3 TargetSlideSpacePos { get; private set; }
				public NTweener.TweenerFunc EasingFunc { get; private set; }
				public float? TimeLength { get; private set; }

				private void dummy()
				{
					var cache = new MethodCache<SignalSnap>( null, null );
				}
			}

			/// <summary>
			/// Carries the position where the tap began.
			/// </summary>
			protected struct SignalTap : SimpleHFSM.Signal
			{
				public SignalTap( Vector2 pos ) : this()
				{
					Pos = pos;
				}

				public Vector2 Pos { get; private set; }

				private void dummy()
				{
					var cache = new MethodCache<SignalTap>( null, null );
				}
			}

			/// <summary>
			/// Screen positions of the drag at the previous and current sample, plus the tick's
			/// delta.
			/// </summary>
			protected struct SignalDrag : SimpleHFSM.Signal
			{
				public SignalDrag( float deltaT, Vector2 srcPos, Vector2 dstPos ) : this()
				{
					DeltaT = deltaT;
					SrcPos = srcPos;
					DstPos = dstPos;
				}

				public float DeltaT { get; private set; }
				public Vector2 SrcPos { get; private set; }
				public Vector2 DstPos { get; private set; }

				private void dummy()
				{
					var cache = new MethodCache<SignalDrag>( null, null );
				}
			}
			/// <summary>
			/// Scale 1 means no zoom, and dragAndPinch then skips the zoom step.
			/// </summary>
			protected struct SignalPinch : SimpleHFSM.Signal
			{
				public SignalPinch( float deltaT, Vector2 srcPos, Vector2 dstPos, float rot, float scale ) : this()
				{
					DeltaT = deltaT;
					SrcPos = srcPos;
					DstPos = dstPos;
					Rot = rot;
					Scale = scale;
				}
				public float DeltaT { get; private set; }
				public Vector2 SrcPos { get; private set; }
				public Vector2 DstPos { get; private set; }
				public float Rot { get; private set; }
				public float Scale { get; private set; }

				private void dummy()
				{
					var cache = new MethodCache<SignalPinch>( null, null );
				}
			}

			/// <summary>
			/// KeepShiftSpeed picks between coasting in SmoothShift and stopping through
			/// transitionStop.
			/// </summary>
			protected struct SignalHaltControll : SimpleHFSM.Signal
			{
				public SignalHaltControll( bool keepShiftSpeed = false ) : this()
				{
					KeepShiftSpeed = keepShiftSpeed;
				}

				public bool KeepShiftSpeed { get; private set; }

				private void dummy()
				{
					var cache = new MethodCache<SignalHaltControll>( null, null );
				}
			}
		}
		/// <summary>
		/// The default machine returned by createStateMachine; it adds nothing to the base.
		/// </summary>
		private class SimpleStateMachineImpl : SimpleStateMachine<SimpleStateMachineImpl, SimpleSlideCameraController>
		{
			public SimpleStateMachineImpl( SimpleSlideCameraController tgt ) : base( tgt )
			{

			}
		}

		/// <summary>
		/// Finds the slide-space x where a chosen viewport fraction lands on limitWorldPos, keeping
		/// the camera's current depth. limitRate 0 puts the left edge there, 0.5 the center, and 1
		/// the right edge. Perspective cameras walk back along that viewport ray, scaled by
		/// 1/dot(normal, ray). The margin is subtracted to widen the lower limit.
		/// </summary>
		protected float getShiftLimitPosBottomXSimple( Vector3 limitWorldPos, float limitRate = 0, bool useMargin = true )
		{
			Vector3 basePos;
			Vector3 limitPos;

			var cmr = camera_.Camera;

			if( cmr.orthographic )
			{
				var mov = camera_.transform.right * ( camera_.OrthoRadiusX * ( 1 - limitRate * 2 ) );

				basePos = camera_.SlideSpaceNormal * Vector3.Dot( camera_.transform.localPosition - limitWorldPos, camera_.SlideSpaceNormal ) + limitWorldPos + mov;
				limitPos = basePos;
			}
			else
			{
				// ビューポート端は同じ半径は使わせてくれない()
				var vec = ( camera_.ViewportLeftVec * ( 1 - limitRate ) + camera_.ViewportRightVec * limitRate ).normalized;
				var mag = 1 / Vector3.Dot( camera_.SlideSpaceNormal, vec );

				basePos = vec * Vector3.Dot( camera_.transform.localPosition - limitWorldPos, camera_.SlideSpaceNormal ) * mag + limitWorldPos;
				limitPos = basePos;
			}

			var margin = useMargin ? ShiftSafeAreaAdditionalLengthHori : 0;

			var limitPosF = Vector3.Dot( limitPos - camera_.BasePos, camera_.SlideSpaceRight );

			return limitPosF - margin;
		}
		/// <summary>
		/// Same as the x version on the up axis: limitRate 0 puts the bottom edge on the point. The
		/// margin uses ShiftSafeAreaAdditionalLengthBottom.
		/// </summary>
		protected float getShiftLimitPosBottomYSimple( Vector3 limitWorldPos, float limitRate = 0, bool useMargin = true )
		{
			Vector3 basePos;
			Vector3 limitPos;

			var cmr = camera_.Camera;

			if( cmr.orthographic )
			{
				var mov = camera_.transform.up * ( camera_.OrthoRadiusY * ( 1 - limitRate * 2 ) );

				basePos = camera_.SlideSpaceNormal * Vector3.Dot( camera_.transform.localPosition - limitWorldPos, camera_.SlideSpaceNormal ) + limitWorldPos + mov;
				limitPos = basePos;
			}
			else
			{
				// ビューポート端は同じ半径は使わせてくれない()
				var vec = ( camera_.ViewportBottomVec * ( 1 - limitRate ) + camera_.ViewportTopVec * limitRate ).normalized;
				var mag = 1 / Vector3.Dot( camera_.SlideSpaceNormal, vec );

				basePos = vec * Vector3.Dot( camera_.transform.localPosition - limitWorldPos, camera_.SlideSpaceNormal ) * mag + limitWorldPos;
				limitPos = basePos;
			}

			var margin = useMargin ? ShiftSafeAreaAdditionalLengthBottom : 0;

			var limitPosF = Vector3.Dot( limitPos - camera_.BasePos, camera_.SlideSpaceUp );

			return limitPosF - margin;
		}
		/// <summary>
		/// Mirror of the bottom x limit: the offset is subtracted and the ray runs from right to
		/// left, so limitRate 0 puts the right edge on the point. The margin is added.
		/// </summary>
		protected float getShiftLimitPosTopXSimple( Vector3 limitWorldPos, float limitRate = 0, bool useMargin = true )
		{
			Vector3 basePos;
			Vector3 limitPos;

			var cmr = camera_.Camera;

			if( cmr.orthographic )
			{
				var mov = camera_.transform.right * ( camera_.OrthoRadiusX * ( 1 - limitRate * 2 ) );

				basePos = camera_.SlideSpaceNormal * Vector3.Dot( camera_.transform.localPosition - limitWorldPos, camera_.SlideSpaceNormal ) + limitWorldPos - mov;
				limitPos = basePos;
			}
			else
			{
				// ビューポート端は同じ半径は使わせてくれない()
				var vec = ( camera_.ViewportRightVec * ( 1 - limitRate ) + camera_.ViewportLeftVec * limitRate ).normalized;
				var mag = 1 / Vector3.Dot( camera_.SlideSpaceNormal, vec );

				basePos = vec * Vector3.Dot( camera_.transform.localPosition - limitWorldPos, camera_.SlideSpaceNormal ) * mag + limitWorldPos;
				limitPos = basePos;
			}

			var margin = useMargin ? ShiftSafeAreaAdditionalLengthHori : 0;

			var limitPosF = Vector3.Dot( limitPos - camera_.BasePos, camera_.SlideSpaceRight );

			return limitPosF + margin;
		}
		/// <summary>
		/// Mirror of the bottom y limit: limitRate 0 puts the top edge on the point, and
		/// ShiftSafeAreaAdditionalLengthTop is added.
		/// </summary>
		protected float getShiftLimitPosTopYSimple( Vector3 limitWorldPos, float limitRate = 0, bool useMargin = true )
		{
			Vector3 basePos;
			Vector3 limitPos;

			var cmr = camera_.Camera;

			if( cmr.orthographic )
			{
				var mov = camera_.transform.up * ( camera_.OrthoRadiusY * ( 1 - limitRate * 2 ) );

				basePos = camera_.SlideSpaceNormal * Vector3.Dot( camera_.transform.localPosition - limitWorldPos, camera_.SlideSpaceNormal ) + limitWorldPos - mov;
				limitPos = basePos;
			}
			else
			{
				// ビューポート端は同じ半径は使わせてくれない()
				var vec = ( camera_.ViewportTopVec * ( 1 - limitRate ) + camera_.ViewportBottomVec * limitRate ).normalized;
				var mag = 1 / Vector3.Dot( camera_.SlideSpaceNormal, vec );

				basePos = vec * Vector3.Dot( camera_.transform.localPosition - limitWorldPos, camera_.SlideSpaceNormal ) * mag + limitWorldPos;
				limitPos = basePos;
			}

			var margin = useMargin ? ShiftSafeAreaAdditionalLengthTop : 0;

			var limitPosF = Vector3.Dot( limitPos - camera_.BasePos, camera_.SlideSpaceUp );

			return limitPosF + margin;
		}

		/// <summary>
		/// x and y come from the subclass and z is ZoomMin; the top limit below pairs with ZoomMax.
		/// </summary>
		private Vector3	getShiftLimitPosBottom( bool useMargin )
		{
			return new Vector3( getShiftLimitPosBottomX( useMargin ), getShiftLimitPosBottomY( useMargin ), ZoomMin );
		}
		private Vector3	getShiftLimitPosTop( bool useMargin )
		{
			return new Vector3( getShiftLimitPosTopX( useMargin ), getShiftLimitPosTopY( useMargin ), ZoomMax );
		}
	}
}
