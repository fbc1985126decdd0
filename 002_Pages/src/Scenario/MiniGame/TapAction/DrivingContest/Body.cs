/*
 * Runs a three-shot driving minigame driven by timed taps, with one Body component owning the UI,
 * the 3D stage and a small state machine. Each frame Update advances state_ unless the pause
 * window is open. The states run in this order: idle, start, power gauge, spin gauge, shot,
 * landing wait and result, with an optional level-up step before the next start. The button
 * listener only sets isTapped_, and each state reads and clears it. Scripts configure the game and
 * start it through functions registered in bind, and play() returns a coroutine that yields until
 * the third result has finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Error = Diagnostics.Error;
using Observable = UniRx.Observable;
using ObservableExtensions = UniRx.ObservableExtensions;
using Unit = UniRx.Unit;

namespace Scenario.MiniGame.TapAction.DrivingContest
{
	public class Body : BodyBase
	{
		[SerializeField] private PowerBar   powerBar_;
		[SerializeField] private SpinBar    spinBar_;
		[SerializeField] private ScoreUI    currentScore_;
		[SerializeField] private ScoreBoard scoreBoard_;
		[SerializeField] private PerformanceUI performanceUI_ = default;
		[SerializeField] private PoaseWin poase_ = default;
		[SerializeField] private Anemoscope anemoscope_;
		[SerializeField] private GameObject asterisk_;
		[SerializeField] private Animator   anim_;

		/// <summary>
		/// When this is unassigned, setup creates no stage and never moves the machine to idle, and
		/// the many later stage_ calls expect it to be set.
		/// </summary>
		[SerializeField]               private Stage  stagePrefab_;

		/// <summary>
		/// Inspector-only debug launch: set this true and the next Update fires the stage once with
		/// the test values below, bypassing the gauges.
		/// </summary>
		[SerializeField]               private bool  testFire_ = false;
		[SerializeField][Range(-89,89)]private float testAngle_ = 20f;
		[SerializeField]               private float testAccele_ = 30f;
		[SerializeField]               private float testDrag_ = 0;
		[SerializeField]               private float testWindPower_ = 0;
		[SerializeField]               private Vector2 testWindDirection_ = Vector2.zero;
		[SerializeField][Range(-89,89)]private float testDirect_ = 0f;
		[SerializeField]               private int testEffectType_ = 0;

		/// <summary>
		/// Each state method is called with ENTER, EXEC or EXIT and returns 0. transition switches
		/// the active method.
		/// </summary>
		private GameFSM state_ = new GameFSM();

		private Stage    stage_;
		private AvatarSetting avatarSetting_;
		private Scenario.Character.Avatar avatar_;
		
		/// <summary>
		/// The number of shots per round. playPrm_, the scoreBoard_ slots and the "yard0".."yard2"
		/// results are all indexed 0 to PLAY_COUNT-1.
		/// </summary>
		public const int PLAY_COUNT = 3;
		private PlayPrm[] playPrm_;
		private EffectPrm effectPrm_;
		
		private int playIdx_;
		/// <summary>
		/// Set once the critical area of the power bar has been revealed through stateLevelUp. Only
		/// stateIdle's ENTER sets it back to false, so the reveal happens at most once per round.
		/// </summary>
		private bool visPowerCritical_;
		private ScoreEvaluation    scoreEvl_;
		
		/// <summary>
		/// Written by the button listener at any time. A tap made while a state is waiting stays
		/// true until that state reads it or a later ENTER clears it.
		/// </summary>
		private bool  isTapped_;
		private bool  isPlay_;

		/// <summary>
		/// stateEffectWait_ blocks EXEC while a timed UI effect runs. stateNextWait_ marks that a
		/// decision was made and a short delay is counting. stateTime_ is the seconds spent in the
		/// current state or phase.
		/// </summary>
		private bool  stateEffectWait_;
		private bool  stateNextWait_;
		private float stateTime_;

		/// <summary>
		/// Animator parameter hashes cached in statics and shared by all instances. A value of 0
		/// means the hash has not been computed yet.
		/// </summary>
		private static int animAnemoscope_g;
		private static int animPower_g;
		private static int animPowerC_g;
		private static int animSpin_g;
		private static int animScore_g;
		private static int animCurrentScore_g;

		private static int animGaugeResult0_g;
		private static int animGaugeResult1_g;
		private static int animGaugeResult2_g;
		private static int animGaugeResult3_g;

		private static int animMainState_g;
		private static int animFade_g;

		/// <summary>
		/// Values written to the "MainState" integer parameter of anim_.
		/// </summary>
		private const int MAINSTATE_IDLE   = 0;
		private const int MAINSTATE_START  = 10;
		private const int MAINSTATE_PLAY   = 20;
		private const int MAINSTATE_RESULT = 30;

		/// <summary>
		/// Values written to the "UI_CurrentScore" integer parameter: hidden, counting during the
		/// shot, and confirmed on the result screen.
		/// </summary>
		private const int CURRENT_SCORE_HIDE    = 0;
		private const int CURRENT_SCORE_SHOW    = 1;
		private const int CURRENT_SCORE_CONFIRM = 2;

		public bool IsPoase => poase_.IsPoase;

		/// <summary>
		/// The order matters: hashes must exist before any animator call, and playPrm_, effectPrm_
		/// and scoreEvl_ must be built before reset() and the bound script functions use them.
		/// </summary>
		public override void setup(ScenarioPlayer player)
		{
			base.setup(player);

			setupAnimHash();

			btn_.OnPressedBegin.AddListener(()=>{
				isTapped_ = true;
			});
			if(null != stagePrefab_) {
				stage_ = GameObject.Instantiate(stagePrefab_);
				if(null == stage_) Error.stop("Stageの生成に失敗しました。");

				// Called with the world position where the ball is lost. It maps that position to
				// local coordinates of the root canvas through the canvas's world camera, places
				// the asterisk_ marker there and plays a sound effect.
				stage_?.setup(this, (Vector3 lostPos)=>{
							// UIを配置する
							GameObject parent = Game.Instance?.gameObject ?? AliceScriptViewer.Instance?.gameObject;
							Canvas canvas = parent?.GetComponent<Canvas>();
							// With no Canvas found on Game or AliceScriptViewer, the marker is
							// simply not shown.
							if(null == canvas) return;
							Camera camera = canvas.worldCamera;
							Vector3 srcPos = camera.WorldToScreenPoint(lostPos);
							RectTransform canvasRect = canvas.GetComponent<RectTransform>();
							Vector2 uiPos = Vector2.zero;
							RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasRect, srcPos, camera, out uiPos);
							this.asterisk_.transform.localPosition = uiPos;
							this.asterisk_.SetActive(true);
							
							// SE
							Sound.Player.playSE("golf_se_011");
						});

				player.addNode(stage_);
				state_.transition(stateIdle);
			}

			// Playパラメータの準備
			playPrm_ = new PlayPrm[PLAY_COUNT];
			for (int i = 0; i < playPrm_.Length; ++i)
			{
				playPrm_[i] = new PlayPrm();
			}

			// エフェクトパラメータの準備
			effectPrm_ = new EffectPrm();

			scoreEvl_ = new ScoreEvaluation();
			
			this.poase_.setup(() => {
				this.player_.skip();
			});

			this.anemoscope_.setup();

			this.reset();
		}
		
		/// <summary>
		/// The stage is deleted, removed from the player and destroyed, then nulled. OnDestroy also
		/// calls delete, so a second call skips the stage work.
		/// </summary>
		public override void delete()
		{
			stage_?.delete();
			if(null != stage_)
			{
				player_?.remNode(stage_);
			}
			if(null != stage_)
			{
				GameObject.Destroy(stage_.gameObject);
			}
			stage_ = null;

			base.delete();
		}

		public override void setupMsg()
		{
			currentScore_.setup(getMsg("unevaluable"));
			scoreBoard_.setup(getMsg("unevaluable"));
			this.poase_.setMsg( this.getMsg);
			this.performanceUI_.setMsg( this.getMsg);
		}

		protected override string BindName
		{
			get { return "MiniGame_TapAction_DrivingContest"; }
		}
		
		protected override string BinderPrefix 
		{
			get { return "golf_"; }
		}
		
		private void OnDestroy()
		{
			delete();
		}

		/// <summary>
		/// While paused, the state machine does not advance, so state timers and gauges freeze.
		/// </summary>
		private void Update()
		{
			if(this.poase_.IsPoase)
			{
				return;
			}
			state_.update();

			if( testFire_ )
			{
				// テスト発射
				testFire_ = false;
				stage_.reset();
				// Atan2(x, y) gives the wind angle in radians measured from the +Y axis. For
				// example, (1, 0) gives π/2 and (0, 1) gives 0.
				float wdir = Mathf.Atan2(testWindDirection_.x, testWindDirection_.y);
				stage_.launch(new Vector3(testAngle_,testDirect_,0), testAccele_, testDrag_, testWindPower_, wdir, 5f, testEffectType_);
			}
		}

		/// <summary>
		/// Computes each hash only when its cached static is still 0, so later instances reuse the
		/// stored values.
		/// </summary>
		private void setupAnimHash()
		{
			if(animAnemoscope_g == 0)		animAnemoscope_g        = Animator.StringToHash("UI_Anemoscope");
			if(animPower_g == 0)			animPower_g				= Animator.StringToHash("UI_Power");
			if(animPowerC_g == 0)			animPowerC_g			= Animator.StringToHash("UI_Power_critical");
			if(animSpin_g == 0)				animSpin_g				= Animator.StringToHash("UI_Spin");
			if(animScore_g == 0)			animScore_g				= Animator.StringToHash("UI_Score");
			if(animCurrentScore_g == 0)		animCurrentScore_g		= Animator.StringToHash("UI_CurrentScore");

			if(animGaugeResult0_g == 0)		animGaugeResult0_g		= Animator.StringToHash("Perforeance_GaugeResult_good");
			if(animGaugeResult1_g == 0)		animGaugeResult1_g		= Animator.StringToHash("Perforeance_GaugeResult_nice");
			if(animGaugeResult2_g == 0)		animGaugeResult2_g		= Animator.StringToHash("Perforeance_GaugeResult_great");
			if(animGaugeResult3_g == 0)		animGaugeResult3_g		= Animator.StringToHash("Perforeance_GaugeResult_critical");

			if(animMainState_g == 0)		animMainState_g			= Animator.StringToHash("MainState");
			if(animFade_g == 0)				animFade_g				= Animator.StringToHash("fade");
		}
		/// <summary>
		/// The anemoscope shows the wind direction derived from the current shot's spin target, not
		/// from the spin actually chosen.
		/// </summary>
		private void setAnemoscope()
		{
			float dir = PlayPrm.getSpin2WindDirDeg(playPrm_[playIdx_].SpinTarget);
			anemoscope_.setDirection(dir);
		}
		/// <summary>
		/// Returns without touching the UI when playIdx_ does not address an existing entry of
		/// playPrm_.
		/// </summary>
		private void resetUIParam()
		{
			if(null == playPrm_) return;
			if(playPrm_.Length <= 0) return;
			if(playIdx_ < 0 || playPrm_.Length <= playIdx_) return;
			var prm = playPrm_[playIdx_];
			powerBar_.setValue(0f);
			// The critical band is drawn but only shown after the level-up reveal has set
			// visPowerCritical_.
			powerBar_.setCriticalArea(prm.CriticalSpot.x, prm.CriticalSpot.y, visPowerCritical_);
			for(int i = 0; i < prm.GaugeRange.Length; ++i)
			{
				powerBar_.setGauge(i, prm.GaugeRange[i].x, prm.GaugeRange[i].y);
			}
			// 0.5 is the middle of the spin bar, where the spin gauge's ping-pong motion also
			// starts.
			spinBar_.setValue(0.5f);
			spinBar_.setTarget(prm.SpinTarget);
			for(int i = 0; i < prm.SpinMarker.Length; ++i)
			{
				// VisibleSpinMarker is read with the same index as SpinMarker, so it must have at
				// least as many entries.
				spinBar_.setMarker(i, prm.SpinMarker[i].x, prm.SpinMarker[i].y, prm.VisibleSpinMarker[i]);
			}
			currentScore_.setTargetValue(0);

			setAnemoscope();

			asterisk_.SetActive(false);
		}

		private enum GaugeType
		{
			OneShot,
			Repeat,
			Pingpong,
		}

		private enum UIAnimStatus
		{
			AllHide,
			Power,
			Spin,
			Shot,
			Result,
			LevelUp,
		}
		/// <summary>
		/// Turns each UI status into one fixed set of animator flags. Every flag is written on each
		/// call, so the flags from the previous status are always cleared.
		/// </summary>
		private void setUIAnimStatus(UIAnimStatus status)
		{
			if(null == anim_) return;
			bool isPower = false;
			bool isPowerC = false;
			bool isSpin = false;
			bool isScore = false;
			bool isAnemoscope = false;
			int  currentScore = CURRENT_SCORE_HIDE;
			// AllHide and any unknown value leave every flag false and the current score hidden.
			// LevelUp is Power with the critical indicator added.
			switch(status)
			{
			default:
			case UIAnimStatus.AllHide:	break;
			case UIAnimStatus.Power:	isPower				= true; isScore				= true; isAnemoscope	= true; break;
			case UIAnimStatus.Spin:		isSpin				= true; isScore				= true; isAnemoscope	= true; break;
			case UIAnimStatus.Shot:		currentScore		= CURRENT_SCORE_SHOW;		break;
			case UIAnimStatus.Result:	isScore				= true; currentScore		= CURRENT_SCORE_CONFIRM; break;
			case UIAnimStatus.LevelUp:	isPower				= true; isPowerC			= true; isScore			= true; isAnemoscope	= true; break;
			}
			anim_.SetBool(animAnemoscope_g, isAnemoscope);
			anim_.SetBool(animPower_g,	isPower);
			anim_.SetBool(animPowerC_g,	isPowerC);
			anim_.SetBool(animSpin_g,	isSpin);
			anim_.SetBool(animScore_g,	isScore);
			anim_.SetInteger(animCurrentScore_g, currentScore);
		}

		/// <summary>
		/// Resolves idHash to a key of the actress voice table before playing it. A base-character
		/// id is mapped to its ex actress id, an actress id to its default ex id, and a situation
		/// id is kept. Any other id triggers a warning and is passed on unchanged. Returns what the
		/// voice player returns.
		/// </summary>
		private int playVoice(uint idHash, string voiceId)
		{
			var prmBase   = Singleton<Chara_BaseTableAccessor>.Instance;
			var prmActress= Singleton<ActressTableAccessor>.Instance;
			var prmSituation = Singleton<Actress_Voice_SituationTableAccessor>.Instance;
			var actOvcPrm = Singleton<Actress_VoiceTableAccessor>.Instance;

			if(!actOvcPrm.containsKeyHash(idHash)) {
				if(prmBase.containsKeyHash(idHash)) {
					idHash = prmBase.getExActressId(idHash);
				} else if(prmActress.containsKeyHash(idHash)) {
					idHash = prmActress.getDefaultExId(idHash);
				} else if(prmSituation.containsKeyHash(idHash)) {
				} else {
					Error.warn("");
				}
			}
			
			return Sound.AliceVoicePlayer.Instance.playVoice(
				idHash,
				Sound.AliceVoicePlayer.AssetType.Scenario,
				voiceId
			);
		}

		// 待機状態
		private int stateIdle(int state)
		{
			switch (state)
			{
				// Puts the stage and UI back to their starting values, hides the UI and blocks
				// input. The critical reveal is also reset here for the next round.
				case StateMachineBase.FSMBase.ENTER:
					stage_.reset();
					visPowerCritical_ = false;
					resetUIParam();
					setEnableInput(false);
					setUIAnimStatus(UIAnimStatus.AllHide);
					break;
				case StateMachineBase.FSMBase.EXEC:
					break;
				case StateMachineBase.FSMBase.EXIT:
					break;
			}
			return 0;
		}

		// スタート（ピンワープ等）
		private int stateStart(int state)
		{
			switch (state)
			{
				// Prepares the current shot, playIdx_. The shot voice is played only when setup
				// supplied a character id and this shot has a voice id.
				case StateMachineBase.FSMBase.ENTER:
					resetUIParam();

					performanceUI_.setShotNumber(playIdx_);

					stage_.setBallVisible(true);
					this.poase_.refresh(this.scoreEvl_, playPrm_);
					this.poase_.showBtn(true);
					this.setEnableInput(true);
					stateTime_		= 0f;
					stateNextWait_	= false;
					isTapped_		= false;
					if(avatarSetting_.cbaseId != 0 && !string.IsNullOrEmpty(playPrm_[playIdx_].ShotVoiceId)) playVoice(avatarSetting_.cbaseId, playPrm_[playIdx_].ShotVoiceId);
					
					// For 0.25 s the EXEC branch ignores taps while the main state, the power UI
					// and the fade-in start. The observable is bound to this object's lifetime, so
					// the delayed callback is dropped if the object is destroyed.
					stateEffectWait_= true;
					Observable
						.ReturnUnit()
						.TakeUntilDestroy(this.gameObject)
						.Do(_ => 
						{
							this.anim_.SetInteger(animMainState_g, MAINSTATE_PLAY);
						})
						.Do(_ => 
						{
							this.setUIAnimStatus(UIAnimStatus.Power);
						})
						.Do( _ => 
						{
							this.anim_.SetBool(animFade_g, false);
						})
						.Delay(TimeSpan.FromSeconds(0.25))
						.Subscribe( _ => 
						{
							stateEffectWait_ = false;
						})
						;
					avatar_?.AvatarBuilder?.AvatarProvider?.playAnimationCrossFade(avatarSetting_.animStandbyId, 0.4f);
					break;
				case StateMachineBase.FSMBase.EXEC:
					// A tap made during the 0.25 s wait is kept and acted on as soon as the wait
					// ends.
					if(stateEffectWait_) break;
					if (isTapped_)
					{
						this.anim_.SetInteger(animMainState_g, MAINSTATE_IDLE);
						isTapped_ = false;
						state_.transition(stateAction0);
					}
					break;
				case StateMachineBase.FSMBase.EXIT:
					break;
			}
			return 0;
		}

		// パワーゲージ
		private int stateAction0(int state)
		{
			switch (state)
			{
				// Input is enabled only while a gauge is running, and EXIT disables it again.
				case StateMachineBase.FSMBase.ENTER:
					stateTime_ = 0f;
					stateEffectWait_ = false;
					stateNextWait_	= false;
					setEnableInput(true);
					isTapped_		= false;
					setUIAnimStatus(UIAnimStatus.Power);
					break;
				case StateMachineBase.FSMBase.EXEC:
					// After the tap, the power bar holds for 0.5 s before the spin gauge starts.
					// The time is checked before it is incremented.
					if(stateNextWait_)
					{
						if (0.5f <= stateTime_) state_.transition(stateAction1);
						stateTime_			+= Time.deltaTime;
					}
					else
					{
						// Records the bar value as the shot's power and plays the animator trigger
						// for its rank: 0 good, 1 nice, 2 great, 3 critical. Rank 3 also gets its
						// own sound effect.
						if (isTapped_)
						{
							powerBar_.playDecisionEffect();
							playPrm_[playIdx_].setPowerValue(powerBar_.Value);
							// 現在のゲージの判定を取る
							int rank = playPrm_[playIdx_].calcPowerGaugeRank(powerBar_.Value);
							switch(rank)
							{
							case 0:	anim_.SetTrigger(animGaugeResult0_g);	break;
							case 1:	anim_.SetTrigger(animGaugeResult1_g);	break;
							case 2:	anim_.SetTrigger(animGaugeResult2_g);	break;
							case 3:	anim_.SetTrigger(animGaugeResult3_g);	break;
							}
							if(rank == 3)
							{
								// クリティカルが出た時は大きなSEを鳴らす
								Sound.Player.playSE("golf_se_004");
							}
							else
							{
								Sound.Player.playSE("golf_se_003");
							}
							stateNextWait_ = true;
							stateTime_ = 0;
						}
						else
						{
							// ゲージ演算
							float pg = stateTime_ / playPrm_[playIdx_].PowerGaugeSpeed;	// ゲージの量
							// PowerGaugeSpeed is the number of seconds needed to fill the bar.
							// With 2 s, the bar is at 0.5 after 1 s. When pg reaches 1, the timer
							// restarts, so the bar refills from empty like a saw tooth until a
							// tap.
							powerBar_.setValue(Mathf.Clamp01(pg));
							stateTime_ += Time.deltaTime;
							if(1 <= pg) stateTime_ = 0f;
						}
					}
					break;
				case StateMachineBase.FSMBase.EXIT:
					setEnableInput(false);
					break;
			}
			return 0;
		}

		// スピンゲージ
		private int stateAction1(int state)
		{
			switch (state)
			{
				// The anemoscope is refreshed before the spin gauge appears, and the pause button
				// is hidden once the spin is chosen.
				case StateMachineBase.FSMBase.ENTER:
					stateTime_ = 0f;
					stateEffectWait_ = false;
					stateNextWait_	= false;
					setEnableInput(true);
					isTapped_		= false;
					setAnemoscope();
					setUIAnimStatus(UIAnimStatus.Spin);
					this.spinBar_.playMarkerEffect();
					break;
				case StateMachineBase.FSMBase.EXEC:
					if(stateNextWait_)
					{
						// Waits 0.5 s after the spin tap before moving on to the shot.
						if (0.5f <= stateTime_) state_.transition(stateShot);
					}
					else
					{
						if (isTapped_)
						{
							this.poase_.showBtn(false);
							// 現在のゲージの判定を取る
							int rank = playPrm_[playIdx_].calcSpinGaugeRank(spinBar_.Value);
							switch(rank)
							{
							case 0:	anim_.SetTrigger(animGaugeResult1_g);	break;
							case 1:	anim_.SetTrigger(animGaugeResult2_g);	break;
							case 2:	anim_.SetTrigger(animGaugeResult3_g);	break;
							}
							Sound.Player.playSE("golf_se_003");
							
							this.spinBar_.playDecisionEffect();
							playPrm_[playIdx_].setSpinValue(spinBar_.Value);

							stateNextWait_ = true;
							stateTime_ = 0;
							// This break leaves the switch, so stateTime_ is not incremented in
							// the frame of the tap and the 0.5 s hold starts from 0.
							break;
						}
						else
						{
							// ゲージ演算
							float	t = 0.5f + (stateTime_ / playPrm_[playIdx_].SpinGaugeSpeed);	// ゲージの量
							// The position starts at mid-bar and bounces between 0 and 1. With
							// SpinGaugeSpeed 1, the value is 1 at 0.5 s, 0.5 at 1 s and 0 at 1.5
							// s.
							spinBar_.setValue(Mathf.PingPong(t, 1f));
						}
					}
					stateTime_			+= Time.deltaTime;
					break;
				case StateMachineBase.FSMBase.EXIT:
					setEnableInput(false);
					break;
			}
			return 0;
		}

		// シュート
		private int stateShot(int state)
		{
			switch (state)
			{
				// The score is computed from the chosen power and spin before the swing animation
				// starts.
				case StateMachineBase.FSMBase.ENTER:
					stateTime_		= 0;
					stateEffectWait_= false;
					stateNextWait_	= false;
					isTapped_		= false;
					playPrm_[playIdx_].calcScore();
					setUIAnimStatus(UIAnimStatus.Shot);
					this.poase_.showBtn(false);
					avatar_?.AvatarBuilder?.AvatarProvider?.playAnimationCrossFade(avatarSetting_.animSwingId, 0.1f);
					break;
				case StateMachineBase.FSMBase.EXEC:
					// The ball is launched only once avatarSetting_.shotTime seconds have passed,
					// so the launch lines up with the swing animation. A shotTime of 0 launches in
					// the first EXEC.
					if (avatarSetting_.shotTime <= stateTime_)
					{
						// Rank 0 builds a random off-target shot, and ranks 1 and up use the tuned
						// values for that rank. The azimuth is negated for the stage, and the wind
						// direction comes from the spin actually chosen.
						int rank = scoreEvl_.getRank(playPrm_[playIdx_].Evaluation);
						effectPrm_.setupPlayPrm(playPrm_[playIdx_], rank);
						stage_.launch(
							new Vector3(effectPrm_.ElevationAngle, -effectPrm_.AzimuthAngle, 0),
							effectPrm_.InitialVelocity, effectPrm_.Drag, effectPrm_.WindPower, PlayPrm.getSpin2WindDirRad(playPrm_[playIdx_].SpinValue), effectPrm_.LifeTime, rank);
						stage_.setBallVisible(false);

						// For rank 0, the count-up shows a random ForeScore instead of the real
						// score, and isFore makes the later steps blank this shot.
						if(rank == 0)
						{
							currentScore_.setTargetValue( effectPrm_.ForeScore, effectPrm_.MeasureTime );
							effectPrm_.isFore = true;
						}
						else
						{
							currentScore_.setTargetValue( playPrm_[playIdx_].Score, effectPrm_.MeasureTime );
							effectPrm_.isFore = false;
						}
						
						// ショット時のSE
						string seId = "golf_se_006";
						// The first effect depends only on whether the rank is below 2. The second
						// picks one of three sounds by rank: 3 or more, 2, or below 2.
						if(rank < 2) seId = "golf_se_007";
						Sound.Player.playSE(seId);
						// ヘッドスピードと風のSE
						seId = "golf_se_010";
						if(2 <= rank) seId = "golf_se_009";
						if(3 <= rank) seId = "golf_se_008";
						Sound.Player.playSE(seId);
						

						// The transition happens in the same frame as the launch, so the launch
						// code runs once.
						state_.transition(stateActionEnd);
					}
					stateTime_			+= Time.deltaTime;
					break;
				case StateMachineBase.FSMBase.EXIT:
					break;
			}
			return 0;
		}
		private int stateActionEnd(int state)
		{
			switch (state)
			{
				case StateMachineBase.FSMBase.ENTER:
					stateTime_ = 0;
					stateNextWait_ = false;
					stateEffectWait_ = true;
					// After 1 s, a voice plays by rank (rank 0, or rank 3 and up), and the wait
					// flag clears so the count-up check can begin.
					Observable
						.ReturnUnit()
						.TakeUntilDestroy(this.gameObject)
						.Delay(TimeSpan.FromSeconds(1d))
						.Subscribe( _ =>
						{
							// 着弾時のボイス
							int rank = scoreEvl_.getRank(playPrm_[playIdx_].Evaluation);
							if(rank == 0)		Sound.Player.playSE("golf_voice_02");
							else if(3 <= rank )	Sound.Player.playSE("golf_voice_01");
							stateEffectWait_ = false;
						})
						;
					break;
				case StateMachineBase.FSMBase.EXEC:
					// Moves on only when the score count-up has reached its target. A Fore shot
					// then has its displayed score cleared with null.
					if(!stateEffectWait_)
					{
						// スコアがカウントアップし終わるまで待つ
						if(currentScore_.Coutup.TargetValue <= currentScore_.Coutup.CurrentValue)
						{
							if(effectPrm_.isFore)
							{
								currentScore_.setTargetValue(null);
							}
							stage_.reset();
							state_.transition(stateResult);
						}
					}
					break;
				case StateMachineBase.FSMBase.EXIT:
					break;
			}
			return 0;
		}

		private int stateResult(int state)
		{
			switch (state)
			{
				case StateMachineBase.FSMBase.ENTER:
					stateTime_			= 0f;
					stateEffectWait_	= false;
					stateNextWait_		= false;
					setEnableInput(false);
					asterisk_.SetActive(false);
					// A Fore shot is stored on the board as null instead of its random count-up
					// value.
					scoreBoard_.setScore(playIdx_, effectPrm_.isFore ? null : (double?) playPrm_[playIdx_].Score);

					this.poase_.refresh(this.scoreEvl_, playPrm_);
					
					this.performanceUI_.setScore(this.scoreEvl_, playPrm_);

					Sound.Player.playSE("golf_se_012");
					setUIAnimStatus(UIAnimStatus.Result);
					
					// FindIndex returns -1 when no entry of playPrm_ has a higher Score than the
					// current shot.
					int maxScoreIndex = System.Array.FindIndex(playPrm_, a=>playPrm_[playIdx_].Score < a.Score);
					// 2打目以降で最高スコアを更新した時
					bool flash = !effectPrm_.isFore && 0 < playIdx_ && maxScoreIndex < 0 && maxScoreIndex != playIdx_;
					
					// The board animator receives shot number plus one, so 0 means no highlight. A
					// nonzero value also plays a voice.
					scoreBoard_.playShowEffect(flash ? playIdx_ + 1 : 0);

					avatar_?.AvatarBuilder?.AvatarProvider?.playAnimationCrossFade(avatarSetting_.animFollowthroughId, 0.1f);
					break;
				case StateMachineBase.FSMBase.EXEC:
					// stateNextWait_ makes sure the fade and its delayed decision are started only
					// once, 2 s after the result appears.
					if( !stateNextWait_ && 2f <= stateTime_)
					{
						// 結果を見せたら一旦画面をフェードアウトする
						stateNextWait_ = true;
						Observable
							.ReturnUnit()
							.TakeUntilDestroy(this.gameObject)
							.Do(_ => 
							{
								this.anim_.SetBool(animFade_g, true);
							})
							.Delay(TimeSpan.FromSeconds(0.25))
							.Subscribe( _ =>
							{
								// After the last shot, the machine returns to idle. Otherwise a
								// high power rank triggers the one-time critical reveal before the
								// next start.
								if(PLAY_COUNT <= playIdx_+1)
								{
									state_.transition(stateIdle);
								}
								// クリティカル演出判定
								else if(playPrm_[playIdx_].IsPowerHighRank && !visPowerCritical_)
								{
									visPowerCritical_ = true;
									state_.transition(stateLevelUp);
								}
								else
								{
									state_.transition(stateStart);
								}
							})
							;
					}
					
					stateTime_ += Time.deltaTime;
					break;
				case StateMachineBase.FSMBase.EXIT:
					// Advances to the next shot when leaving the result. After the third shot it
					// wraps to 0 and clears isPlay_, which ends the play() coroutine.
					++playIdx_;
					if(PLAY_COUNT <= playIdx_)
					{
						playIdx_ = 0;
						isPlay_ = false;
					}
					break;
			}
			return 0;
		}
		
		// パワーのレベルアップ演出等
		private int stateLevelUp(int state)
		{
			switch (state)
			{
				// The UI is reset with visPowerCritical_ already true, so the critical area of the
				// power bar is shown during this step and in the following shots.
				case StateMachineBase.FSMBase.ENTER:
					resetUIParam();
					
					stage_.setBallVisible(true);

					stateTime_		= 0;

					setEnableInput(false);
					// Input stays off while the LevelUp UI shows. The state holds for 2 s after
					// the effect flag clears and then starts the next shot.
					stateEffectWait_ = true;
					Observable
						.ReturnUnit()
						.TakeUntilDestroy(this.gameObject)
						.Do(_ => 
						{
							this.anim_.SetBool(animFade_g, false);
						})
						.Do(_ => 
						{
							this.setUIAnimStatus(UIAnimStatus.LevelUp);
						})
						.Subscribe( _ =>
						{
							stateEffectWait_ = false;
						})
						;
					break;
				case StateMachineBase.FSMBase.EXEC:
					if(stateEffectWait_) break;
					if (2f <= stateTime_)
					{
						state_.transition(stateStart);
					}
					stateTime_			+= Time.deltaTime;
					break;
				case StateMachineBase.FSMBase.EXIT:
					break;
			}
			return 0;
		}

		protected override void bind(ref FunctionUtil.FunctionBinder binder)
		{
			base.bind(ref binder);
			// Every bound name is prefixed with BinderPrefix. Handlers that take an index use it
			// directly as an array index with no range check.
			binder.bindSA(BinderPrefix+"setEnableInput",	( // 入力の有効化(遷移中にボタンのクリックが行われるのを防ぐ)
					ScrArg argEnabled)=>{
				setEnableInput(argEnabled.Bool);
			});
			binder.bindSA(BinderPrefix+"setup",		( // 初期化
					ScrArg argCbaseId,
					ScrArg argHandle,
					ScrArg argShotTime,
					ScrArg argAnimStandbyId,
					ScrArg argAnimSwingId,
					ScrArg argAnimFollowthroughId)=>{
				// Stores the character, the avatar handle, the swing delay and the animation names
				// used by the start, shot and result states. It then looks up the avatar linked to
				// the handle.
				avatarSetting_.cbaseId		= Util.convArgtoHash(argCbaseId);
				avatarSetting_.handle		= Util.convArgtoHash(argHandle);
				avatarSetting_.shotTime		= argShotTime.F;
				avatarSetting_.animStandbyId= argAnimStandbyId.Str;
				avatarSetting_.animSwingId= argAnimSwingId.Str;
				avatarSetting_.animFollowthroughId= argAnimFollowthroughId.Str;
				avatar_ = this.player_.getLinkedAvatarModels(avatarSetting_.handle);
			});
			binder.bind(BinderPrefix+"reset",	() =>{ // リセット
				reset();
			});
			binder.bindSA(BinderPrefix+"setScoreEvaluation",	( 	// 採点基準
					ScrArg argIdx,
					ScrArg argThreshold)=>{
				scoreEvl_.setup(argIdx.I32, argThreshold.F);
			});
			binder.bindSA(BinderPrefix+"setupFixedPrm",	( 	// 固定パラメータ
					ScrArg argAzimuthAngleMax)=>{
				effectPrm_.setupFixedPrm(argAzimuthAngleMax.F);
			});
			binder.bindSA(BinderPrefix+"setupShotPrm",	( 	// ショット用パラメータ
					ScrArg argIdx,
					ScrArg argElAngle,
					ScrArg argInitVel,
					ScrArg argDrag,
					ScrArg argWind,
					ScrArg argMeasureTime,
					ScrArg argLifeTime)=>{
				effectPrm_.setupShotPrm(argIdx.I32, argElAngle.F, argInitVel.F, argDrag.F, argWind.F, argMeasureTime.F, argLifeTime.F);
			});
			binder.bindSA(BinderPrefix+"setParam",	( 	// ゲージ用パラメータ
				ScrArg argIdx		        ,
				ScrArg argBaseValue		    ,
				ScrArg argPowerGaugeSpeed	,
				ScrArg argCriticalValue		,
				ScrArg argCriticalSpotMin	,
				ScrArg argCriticalSpotMax	,
				ScrArg argSpinTarget		,
				ScrArg argSpinGaugeSpeed	)=>{
				// argIdx picks one shot, from 0 to PLAY_COUNT-1. The critical spot is passed as a
				// min/max pair.
				playPrm_[argIdx.I32].setup(
					argBaseValue	    .F, 
					argPowerGaugeSpeed	.F, 
					argCriticalValue	.F, 
					new Vector2(argCriticalSpotMin	.F, argCriticalSpotMax	.F), 
					argSpinTarget	    .F, 
					argSpinGaugeSpeed	.F);
			});
			binder.bindSA(BinderPrefix+"setVoiceId",	( 	// 声のアクターID
					ScrArg argIdx,
					ScrArg argShotVoiceId)=>{
				playPrm_[argIdx.I32].setVoiceId(argShotVoiceId.Str);
			});
			binder.bindSA(BinderPrefix+"setPowerGauge",	( 	// パワーゲージの判定条件
					ScrArg argType,
					ScrArg argMin,
					ScrArg argMax)=>{
				// Power gauge ranges are shared: the same range is written into every shot.
				for (int i = 0; i < playPrm_.Length; ++i)
				{
					playPrm_[i].setGaugeRange(argType.I32, argMin.F, argMax.F);
				}
			});
			binder.bindSA(BinderPrefix+"setSpinMarker",	( 	// スピンマーカー
					ScrArg argIdx,
					ScrArg argType,
					ScrArg argMin, 
					ScrArg argMax, 
					ScrArg argVisible)=>{
				playPrm_[argIdx.I32].setSpinMarker(argType.I32, argMin.F, argMax.F, argVisible.Bool);
			});
			binder.bindSAE(BinderPrefix+"play",	( 	// シーケンス実行
					) => {
				// Registered with bindSAE so that the script runs the coroutine returned by play()
				// and continues only when it finishes.
				return play();
			});
			binder.bindSA(BinderPrefix+"result",	(
					ScrArg target) => { // 結果を取得
				// Matching ignores case. "yard" returns the best score over all shots, and "rank"
				// returns the evaluation rank of the best evaluation. Any other key returns 0.
				switch(target.Str.ToLower())
				{
				case "yard":	return ScrArg.ret(PlayPrm.getMaxScore     (playPrm_));
				case "yard0":	return ScrArg.ret(playPrm_[0].Score);	
				case "yard1":	return ScrArg.ret(playPrm_[1].Score);
				case "yard2":	return ScrArg.ret(playPrm_[2].Score);
				case "rank":	return ScrArg.ret(scoreEvl_.getRank(PlayPrm.getMaxEvaluation(playPrm_)));
				}
				return ScrArg.ret(0);
			});
			binder.bindSA(BinderPrefix+"playMainEffect",	( // UIの再生状態を更新
					ScrArg	argId)=>{
				int state = MAINSTATE_IDLE;
				switch(argId.Str.ToLower())
				{
					case "idle":  	state = MAINSTATE_IDLE  ; break;
					case "start": 	state = MAINSTATE_START ; break;
					case "play":	state = MAINSTATE_PLAY  ; break;
					case "result":	state = MAINSTATE_RESULT; break;
				}
				// Updating the animator with zero time before and after setting the parameter
				// makes the state change take effect at once instead of on the next animator
				// update.
				this.anim_.Update(0f);
				this.anim_.SetInteger(animMainState_g, state);
				this.anim_.Update(0f);
			});
			binder.bindSA(BinderPrefix+"setCameraFov",	( // カメラのFOV
					ScrArg	argFov)=>{
				stage_.Camera.fieldOfView = argFov.F;
			});
			binder.bindSA(BinderPrefix+"setSpinTargetVisible",	( // スピンターゲットの表示/非表示
					ScrArg	argVis)=>{
				this.spinBar_.setTargetActive(argVis.Bool);
			});
		}

		/// <summary>
		/// Returns UI and machine to idle without changing playIdx_ or the per-shot parameters.
		/// play() is what restarts from shot 0.
		/// </summary>
		private void reset()
		{
			setEnableInput(false);
			powerBar_.setValue(0f);
			spinBar_.setValue(0.5f);
			currentScore_.setTargetValue(0);
			scoreBoard_.reset();
			asterisk_.SetActive(false);
			state_.transition(stateIdle);
			performanceUI_.setShotNumber(0);
			performanceUI_.setScore(scoreEvl_, playPrm_);
			poase_.refresh(scoreEvl_, playPrm_);
		}

		/// <summary>
		/// Sets isPlay_, starts shot 0 and yields every frame until the result state clears isPlay_
		/// after the last shot. It then blocks input and clears the fade flag.
		/// </summary>
		private IEnumerator play()
		{
			isPlay_ = true;
			playIdx_ = 0;
			state_.transition(stateStart);
			while(isPlay_) yield return null;
			setEnableInput(false);
			anim_.SetBool(animFade_g, false);
		}

		[Serializable]
		private class ScoreBoard
		{
			/// <summary>
			/// Holds one entry per shot, indexed by playIdx_, so it needs at least PLAY_COUNT
			/// elements.
			/// </summary>
			public ScoreUI[]	scoreList;
			public Animator		anim;
			
			private int animShow_g;

			public void setup(string unevaluableMsg)
			{
				foreach(var score in scoreList)
				{
					score.setup(unevaluableMsg);
				}
			}
			
			public void reset()
			{
				foreach(var score in scoreList)
				{
					score.setValue(0, true);
				}
				playShowEffect(0);
			}
			public void setScore(int idx, double? score)
			{
				scoreList[idx].setValue(score, true);
			}
			/// <summary>
			/// Caches the hash per instance on first use. idx 0 removes the highlight, and any
			/// other value is the shot number plus one to highlight.
			/// </summary>
			public void playShowEffect(int idx)
			{
				if(animShow_g == 0)
				{
					animShow_g				= Animator.StringToHash("update");
				}
				anim.SetInteger(animShow_g, idx);
				if(0 != idx) Sound.Player.playSE("golf_voice_04");
			}
		}

		/// <summary>
		/// Filled only by the script "setup" function. The state methods read it as it is, so
		/// cbaseId 0 disables the shot voice.
		/// </summary>
		private struct AvatarSetting
		{
			public uint cbaseId;
			public uint handle;
			public float shotTime;
			public string animStandbyId;
			public string animSwingId;
			public string animFollowthroughId;
		}
		
		/// <summary>
		/// Turns a shot's rank into launch values for the stage.
		/// </summary>
		private class EffectPrm
		{
			/// <summary>
			/// Each table has four entries, indexed by rank minus one, so ranks 1 to 4 are valid
			/// and "setupShotPrm" indices run from 0 to 3.
			/// </summary>
			float[]	elAngleList_	= { 20f, 20f, 20f, 20f };
			float[]	initVelList_	= {100f,200f,200f,300f };
			float[]	dragList_		= {  6f,  6f,  6f,  6f };
			float[]	windList_		= { 50f, 50f, 50f, 50f };
			float[]	measureTimeList_= {  7f,  7f,  7f,  7f };
			float[]	lifeTimeList_	= {  5f,  5f,  5f,  5f };
			float	azimuthAngleMax_= 10f;
			public bool isFore;

			public float ElevationAngle	{get; private set;}
			public float AzimuthAngle	{get; private set;}
			public float InitialVelocity{get; private set;}
			public float Drag			{get; private set;}
			public float WindPower		{get; private set;}
			public float MeasureTime	{get; private set;}
			public float LifeTime		{get; private set;}
			/// <summary>
			/// Gives a new random value from 100 to 200 on every read. The shot state reads it
			/// once, for the count-up target.
			/// </summary>
			public float ForeScore		{get {return UnityEngine.Random.Range(100f, 200f);}}

			public void setupFixedPrm(float azimuthAngleMax)
			{
				azimuthAngleMax_ = azimuthAngleMax;
			}
			public void setupShotPrm(int idx, float elAngle, float initVel, float drag, float wind, float measureTime, float lifeTime)
			{
				elAngleList_[idx]		= elAngle;
				initVelList_[idx]		= initVel;
				dragList_[idx]			= drag;
				windList_[idx]			= wind;
				measureTimeList_[idx]	= measureTime;
				lifeTimeList_[idx]		= lifeTime;
			}

			/// <summary>
			/// Rank 0 ignores the tables and the spin. It rolls a random elevation, a random
			/// azimuth of 27 to 30 degrees to one side, a random speed, and short measure and life
			/// times.
			/// </summary>
			public void setupPlayPrm(PlayPrm prm, int rank)
			{
				if(rank == 0)
				{
					ElevationAngle = UnityEngine.Random.Range(20f,  27f);
					AzimuthAngle   = UnityEngine.Random.Range(27f,  30f);
					// The integer Random.Range excludes its upper bound, so it returns 0 or 1 and
					// each side is equally likely.
					AzimuthAngle  *= UnityEngine.Random.Range(0,2)==1 ? -1f : 1f;
					
					InitialVelocity= UnityEngine.Random.Range(100f,200f);
					Drag           = 6;
					WindPower      = 50;
					MeasureTime    = 3f;
					LifeTime       = 1f;
				}
				else
				{
					int idx = rank-1;
					ElevationAngle = elAngleList_[idx];
					// The spin's wind angle is scaled against 90 degrees. With azimuthAngleMax_ 10
					// and a 45 degree spin angle, the azimuth is 5 degrees.
					AzimuthAngle   = azimuthAngleMax_ * ( PlayPrm.getSpin2WindDirDeg(prm.SpinValue)/90f );
					
					InitialVelocity= initVelList_[idx];
					Drag           = dragList_[idx];
					WindPower      = windList_[idx];
					MeasureTime    = measureTimeList_[idx];
					LifeTime       = lifeTimeList_[idx];
				}
			}
		}

		/// <summary>
		/// Adds nothing to FSMBase. It gives Body a named type for its state machine.
		/// </summary>
		protected class GameFSM : StateMachineBase.FSMBase {}
	}
}
