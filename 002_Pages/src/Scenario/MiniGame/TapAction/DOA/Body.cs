/*
 * Runs a tap-timing mini game that is driven both by scenario script calls and by Unity's
 * per-frame Update. setup creates the stage and wires the UI. The functions registered in bind
 * then feed in gauge levels, auto-play data, cameras, avatars and footholds, and finally call
 * play. play moves the frame-driven state machine from tap-to-start through start, play and
 * play-end into result, then waits until the result state clears isPlay_. In play, each tap or
 * auto-play hit samples the tap gauge, adds its damage to the balance gauge, shows a timing result
 * and moves the character on. Reaching the goal or filling the balance gauge stores win and time
 * in result_, which the script reads through result.
 */
using Scenario.SelectWindow;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Reflection;
using StateMachineBase;
using UI;
using UnityEngine;
using UnityEngine.UI;
using PMath;
using InputSystem;
using Statics = PMath.Statics;
using UI.NumericText;

namespace Scenario.MiniGame.TapAction.DOA
{
	public class Body : BodyBase
	{
		[SerializeField]
		private CanvasGroup cg_;                // キャンバス群
		[SerializeField]
		private Fadable fadableUI_;             // フェード可能なUI(設定/ステータスバー/数値操作不可能群)
		[SerializeField]
		private Menu menu_;                     // 設定UI
		[SerializeField]
		private Gauge tapUI_;                   // 操作ゲージUI
		[SerializeField]
		private BalanceGauge balanceUI_;        // バランスゲージUI
		[SerializeField]
		private Tap2Start tap2startUI_;         // 操作Text
		[SerializeField]
		private Timer timerUI_;                 // タイマーUI
		[SerializeField]
		private CameraSwitcher cameraSwitcher_; // カメラ切り替えUI
		[SerializeField]
		private ProgressUI progUI_;             // 進み具合UI
		[SerializeField]
		private GaugeResult gaugeResultUI_;     // 操作ゲージ結果UI
		[SerializeField]
		private GameResult gameResultUI_;       // ゲーム結果UI
		[SerializeField]
		private UIButtonEx skipBtn_;            // ボタン: 終了
		[SerializeField]
		private Animator anim_;                 // ゲーム演出アニメーター
		/// <summary>
		/// Registered under this name; BinderPrefix is prepended to every function name in bind, so
		/// setEnableInput becomes the script function doa_setEnableInput.
		/// </summary>
		protected override string BindName { get { return "MiniGame_TapAction_DOA"; } }
		protected override string BinderPrefix { get { return "doa_"; } }

		/// <summary>
		/// Filled by setupMsg, where each field is read with getMsg using a key spelled exactly
		/// like the field name.
		/// </summary>
		public class Msg
		{
			public string title;                    // タイトル
			public string selectCharaWinTitle;      // キャラ一覧: タイトル
			public string selectCharaWinSubmitBtn;  // キャラ一覧: 選択ボタン
			public string selectCosWinTitle;        // コスチューム一覧: タイトル
			public string selectCosWinSubmitBtn;    // コスチューム一覧: 選択ボタン
			public string selectCosWinBackBtn;      // コスチューム一覧: 戻る
			public string autoPlayMode;             // 項目: オートプレイ
			public string manualPlayMode;           // 項目: マニュアルプレイ
			public string autoCameraMode;           // 項目: オートカメラ
			public string manualCameraMode;         // 項目: マニュアルカメラ
			public string cameraNumber;             // 項目: カメラ番号
			public string tap2Start;                // Text: ゲーム開始
			public string skip;                     // ボタン: 終了
			public string menuTitle;                // メニュー: タイトル
			public string autoTitle;                // メニュー: オート設定
			public string autoSliderMin;            // メニュー: オート強さ(Min)
			public string autoSliderMax;            // メニュー: オート強さ(Max)
			public string cameraTitle;              // メニュー: カメラ設定
		}
		/// <summary>
		/// Null until setupMsg runs; updateCameraLbl and the character selection window in
		/// setupAvatar read it.
		/// </summary>
		private Msg msgTbl_;                        // メッセージテーブル
		/// <summary>
		/// GameFSM carries the frame's dt, because the state handlers receive only the phase;
		/// Update writes dt before calling update.
		/// </summary>
		private GameFSM state_ = new GameFSM();     // タスク
		protected class GameFSM : FSMBase
		{
			public float dt;
		}
		// 結果情報
		private struct Result
		{
			public bool isWin;
			public bool isGameEnd;
			public float time;
			/// <summary>
			/// Called by play before every run, so a second run never reports the previous win or
			/// time.
			/// </summary>
			public void reset()
			{
				isWin = false;
				isGameEnd = false;
				time = 0;
			}
		}
		/// <summary>
		/// Written once in statePlay when the game ends and read by the script-facing result
		/// function.
		/// </summary>
		private Result result_;

		// アバター設定
		private CharaCtrl.AvatarSetting avatarSetting_ = new CharaCtrl.AvatarSetting();
		// CBase/Costumeマップ
		private Dictionary<uint /*CbaseHash*/, List<uint /*CosHash*/>> costumeMap_ = 
			new Dictionary<uint, List<uint>>();
		// ゲームステージ
		private Stage stage_ = null;
		/// <summary>
		/// setup instantiates the stage from this prefab; if it is unassigned, stage_ stays null
		/// and the camera buttons are not wired.
		/// </summary>
		[SerializeField]
		private Stage stagePrefab_ = null;
		// 足場リスト
		private List<Stage.FootHoldPrm> footHoldPrmList_ = null;
		// ユーザー入力
		private bool isTapped_ = false;
		// プレイ中か
		private bool isPlay_ = false;
		// 背景キャラクターコスチュームマップ
		private Dictionary<uint /*CbaseHash*/, string> bgCostumeMap_ = 
			new Dictionary<uint, string>();
		// オート演算
		private AutoPlay autoPlay_ = new AutoPlay();
		// 自動カメラ
		private bool isAutoCamera_ = true;
		// フェード状態
		[Serializable]
		private class Fadable
		{
			public CanvasGroup cg;
			/// <summary>
			/// Starts true via setup; becomes false only through setVisible, which the menu's close
			/// callback uses.
			/// </summary>
			public bool Visible { get; private set; }
			/// <summary>
			/// Seconds of fade progress, clamped to 0..TIME in update; it rises while visible and
			/// falls while hidden.
			/// </summary>
			private float rate_ = 0;
			/// <summary>
			/// Full fade length in seconds; at 60 fps (dt about 0.0167) a complete fade in or out
			/// takes about 15 frames.
			/// </summary>
			private const float TIME = 0.25f;
			private Action<bool> onVis_ = null; // フェード時にコールバック

			/// <summary>
			/// Sets Visible directly without invoking the callback, so the callback first fires on
			/// a later setVisible.
			/// </summary>
			public void setup(Action<bool> onVis)
			{
				onVis_ = onVis;
				Visible = true;
			}

			/// <summary>
			/// The callback runs on every call, even when visibility does not change; Body uses it
			/// to cut off the tap gauge while hidden or in auto mode.
			/// </summary>
			public void setVisible(bool visible)
			{
				Visible = visible;
				if (null != onVis_)
				{
					onVis_(Visible);
				}
			}
			/// <summary>
			/// The input check runs before the ramp, so a touch that re-shows the UI starts fading
			/// it in on the same frame.
			/// </summary>
			public void update(float dt)
			{
				// 共通入力による表示切り替え
				if (!Visible)
				{
					// タッチ / クリック / ボタン
					if (0 < Input.touchCount ||
						Input.GetMouseButton(0) ||
						PadInput.getButton(PadInput.Behavior.Submit))
					{
						// Plays a sound effect once; it cannot repeat on held input because
						// Visible is true from here on.
						Sound.Player.playSE("doaxvv_se002");
						setVisible(true);
					}
				}

				// 更新
				if (Visible)
				{
					rate_ += dt;
				}
				else
				{
					rate_ -= dt;
				}
				rate_ = Mathf.Clamp(rate_, 0f, TIME);
				var alpha = Statics.divSafe(rate_, TIME, Visible ? 1f : 0f);
				// Interaction and raycasts are on only when the UI is almost fully shown, so a
				// half-faded panel never takes clicks.
				var flg = 0.999f < alpha;
				cg.alpha = alpha;
				cg.interactable = flg;
				cg.blocksRaycasts = flg;
			}
		}
		private float fadableAlpha_ = 1.0f;

		/*==========================================================================*/
		/*==========================================================================*/
		/*==========================================================================*/

		public Gauge TapUI { get { return tapUI_; } }
		public BalanceGauge BalanceUI { get { return balanceUI_; } }
		public bool IsAutoCamera { get { return isAutoCamera_; } }

		/// <summary>
		/// Order matters: the stage has to exist before reset and before any scripted call that
		/// uses stage_, CameraCtrl or BgCharaMgr.
		/// </summary>
		public override void setup(ScenarioPlayer player)
		{
			base.setup(player);

			// スキップボタンクリック時
			skipBtn_.onClick.AddListener(() => {
				player_.skip();
			});
			// タップ入力
			btn_.OnPressedBegin.AddListener(() =>
			{
				// Only raises a flag; the state handlers consume it and clear it, so presses
				// outside tap-to-start and play do nothing.
				isTapped_ = true;
			});
			// 足場リストの初期化
			footHoldPrmList_ = new List<Stage.FootHoldPrm>();

			// フェードUI
			fadableUI_.setup(vis => 
			{
				// フェード完了時
				tapUI_.setForceCutoff(!vis || autoPlay_.IsAutoMode);
			});

			// ゲージUI
			tapUI_.setup();
			
			// バランスゲージ	
			balanceUI_.setup();

			// タイマーUI
			timerUI_.reset();
			// Stays hidden until stateStart shows and resets it.
			timerUI_.vis(false);

			// オートプレイ
			autoPlay_.setup(tapUI_);

			// 進み具合UI
			progUI_.reset(1.0f);

			// 操作ゲージ結果UI
			gaugeResultUI_.setup();

			// ゲーム終了結果UI
			gameResultUI_.setup();

			// メニュー
			menu_.setup(
				// 自動プレイ切り替え
				() =>
				{
					// Toggles auto mode, forces the tap gauge cut off while auto plays, and
					// returns the new mode.
					var res = !autoPlay_.IsAutoMode;
					autoPlay_.useAutoMode(res);
					tapUI_.setForceCutoff(autoPlay_.IsAutoMode);
					return autoPlay_.IsAutoMode;
				},
				// プレイレベル設定
				(lvReal) =>
				{
					// The slider value is truncated, so 2.7 selects auto level 2.
					var lv = (int)lvReal;
					autoPlay_.setLevel(lv);
				},
				// スイッチカメラ
				() =>
				{
					switchCameraMode(!IsAutoCamera);
				},
				// 設定UIを閉じる
				() =>
				{
					// Hides the fadable UI; Fadable.update shows it again on the next touch, click
					// or Submit press.
					fadableUI_.setVisible(false);
				}
			);

			// ステージ生成
			if (null != stagePrefab_)
			{
				stage_ = Instantiate(stagePrefab_);
				if (null == stage_)
				{
					Diagnostics.Error.stop("Stageの生成に失敗しました。");
				}

				// The stage gets this Body, and it can call back into the public members such as
				// TapUI and updateProgUI.
				stage_.setup(this);

				// タスク変更
				state_.transition(stateIdle);

				// 更新対象に登録
				player.addNode(stage_);

				// カメラパラメータ変更
				// 前のパラメータ
				cameraSwitcher_.cameraSwitchNextBtn.onClick.AddListener(() =>
				{
					// The next button passes true and the previous button passes false; either
					// press also switches to manual camera mode and refreshes the camera label.
					stage_.CameraCtrl.switchAngle(true, false);
					switchCameraMode(false);
				});

				// 次のパラメータ
				cameraSwitcher_.cameraSwitchPrevBtn.onClick.AddListener(() =>
				{
					stage_.CameraCtrl.switchAngle(false, false);
					switchCameraMode(false);
				});

				// Hidden until tap-to-start shows it; the release of statePlay hides it again.
				cameraSwitcher_.vis(false);
			}

			// タスク変更
			state_.transition(stateIdle);

			// Input starts disabled and the timer starts at zero until the script calls play.
			reset();
		}

		/// <summary>
		/// Safe to call twice (OnDestroy also calls it): stage_ is set to null at the end, so a
		/// second call skips all the stage work.
		/// </summary>
		public override void delete()
		{
			// 更新対象から削除
			if (null != stage_)
			{
				if (null != player_)
				{
					player_.remNode(stage_);
				}
			}

			// 削除
			if (null != (object)stage_)
			{
				// The cast to object tests the reference itself and bypasses Unity's
				// destroyed-object equality, so the stage's own delete runs even when its
				// GameObject is already destroyed.
				stage_.delete();
			}
			if (null != stage_)
			{
				// Unity's overloaded null test is false for a destroyed object, so Destroy is
				// called only while the stage object is still alive.
				Destroy(stage_.gameObject);
			}
			stage_ = null;

			base.delete();
		}

		/*==========================================================================*/
		/*==========================================================================*/

		/// <summary>
		/// メッセージ設定
		/// </summary>
		public override void setupMsg()
		{
			// Must run before updateCameraLbl or setupAvatar, which dereference msgTbl_.
			msgTbl_ = new Msg();
			{
				msgTbl_.title = getMsg("title");
				msgTbl_.selectCharaWinTitle = getMsg("selectCharaWinTitle");
				msgTbl_.selectCharaWinSubmitBtn = getMsg("selectCharaWinSubmitBtn");
				msgTbl_.selectCosWinTitle = getMsg("selectCosWinTitle");
				msgTbl_.selectCosWinSubmitBtn = getMsg("selectCosWinSubmitBtn");
				msgTbl_.selectCosWinBackBtn = getMsg("selectCosWinBackBtn");
				msgTbl_.autoPlayMode = getMsg("autoPlayMode");
				msgTbl_.manualPlayMode = getMsg("manualPlayMode");
				msgTbl_.autoCameraMode = getMsg("autoCameraMode");
				msgTbl_.manualCameraMode = getMsg("manualCameraMode");
				msgTbl_.cameraNumber = getMsg("cameraNumber");
				msgTbl_.tap2Start = getMsg("tap2Start");
				msgTbl_.skip = getMsg("skip");
				msgTbl_.menuTitle = getMsg("menuTitle");
				msgTbl_.autoTitle = getMsg("autoTitle");
				msgTbl_.autoSliderMin = getMsg("autoSliderMin");
				msgTbl_.autoSliderMax = getMsg("autoSliderMax");
				msgTbl_.cameraTitle = getMsg("cameraTitle");
			}

			skipBtn_.setLabel(msgTbl_.skip);
			// The skip button is shown again here; the release of statePlayEnd hides it.
			skipBtn_.gameObject.SetActive(true);

			// 設定UIの設定
			menu_.setLable(msgTbl_, autoPlay_.IsAutoMode);

			// カメララベル設定
			updateCameraLbl();

			// タップして開始ラベル設定
			tap2startUI_.setMsg(msgTbl_.tap2Start);

			// タイトルメッセージも一緒に
			gameResultUI_.setMsg(msgTbl_.title);
		}

		// カメラ切り替え(AUTO)
		public void switchCameraMode(bool auto)
		{
			// Only the flag and the label change here; the stage side reads IsAutoCamera.
			isAutoCamera_ = auto;
			updateCameraLbl();
		}

		// カメララベルを更新
		public void updateCameraLbl()
		{
			// cameraNumber is used as a format string whose {0} gets the current angle index; for
			// example, "Cam {0}" with index 2 becomes "Cam 2". This needs both stage_ and msgTbl_.
			menu_.setCameraLbl(
				string.Format(msgTbl_.cameraNumber, (stage_.CameraCtrl.AngleIdx).ToString()),
				!isAutoCamera_ ? msgTbl_.manualCameraMode : msgTbl_.autoCameraMode);
		}

		// 進み具合UIを更新
		public void updateProgUI(float prog)
		{
			// The value is on the scale set by the last ProgressUI.reset: 1 after setup, or the
			// count of float footholds after setupFootHold.
			progUI_.setProg(prog);
		}

		// UI側のアニメーションを再生
		public void playAnim(string key)
		{
			// The key is hashed as given; Animator.StringToHash is case-sensitive, so the key has
			// to match the trigger name exactly.
			anim_.SetTrigger(Animator.StringToHash(key));
		}

		private void OnDestroy()
		{
			delete();
		}

		/// <summary>
		/// The state machine runs first, so transitions and gauge updates use this frame's dt
		/// before the stage and the fadable UI update.
		/// </summary>
		private void Update()
		{
			// 経過時間
			var dt = Time.deltaTime;

			// 状態更新
			state_.dt = dt;
			state_.update();

			// ステージ更新
			stage_.update(dt);

			// Fadableの更新
			fadableUI_.update(dt);
		}

		// 準備
		int stateIdle(int state)
		{
			// Every handler returns 0. The machine stays idle because this state's update does
			// nothing, until play moves it to tap-to-start.
			switch (state)
			{
				// Hides all gameplay UI. The camera switcher and timer are not touched here; they
				// are hidden by setup and by the release of statePlay and statePlayEnd.
				case StateMachineBase.FSMBase.STATE_ENTER:
					// 表示制御
					{
						// 設定UI
						menu_.vis(false);
						// 操作ゲージUI
						tapUI_.hide();
						// バランスゲージUI
						balanceUI_.hide();
						// 操作テキスト
						tap2startUI_.vis(false);
						// 進み具合UI
						progUI_.vis(false);
						// 操作ゲージ結果
						gaugeResultUI_.vis(false);
					}
					break;

				case StateMachineBase.FSMBase.STATE_UPDATE:
					break;

				case StateMachineBase.FSMBase.STATE_RELEASE:
					break;
			}

			return 0;
		}

		// タップで開始
		int stateTapToStart(int state)
		{
			// Waits for the first tap after entry, then moves to stateStart.
			switch (state)
			{
				case StateMachineBase.FSMBase.STATE_ENTER:
					// スキップ可能にする
					{
						skipBtn_.gameObject.SetActive(true);
					}

					// 設定
					{
						// フェード可能なUIを表示状態にする
						fadableUI_.setVisible(true);
						// 設定UI
						menu_.vis(true);
						// 操作ゲージUI
						tapUI_.hide();
						// 進み具合UI
						progUI_.vis(true);
						// 操作テキスト
						tap2startUI_.vis(true);
						// カメラ切り替えUI
						cameraSwitcher_.vis(true);
					}

					// 初期化
					isTapped_ = false;
					// Clearing the flag on entry stops a press made before this state from
					// starting the game at once.
					break;

				case StateMachineBase.FSMBase.STATE_UPDATE:
					// ゲーム開始タップ(ユーザー直接操作時)
					if (isTapped_)
					{
						// ゲーム開始へ
						state_.transition(stateStart);
					}
					break;

				case StateMachineBase.FSMBase.STATE_RELEASE:
					// 設定
					{
						// 操作テキスト
						tap2startUI_.vis(false);
					}
					// 初期化
					isTapped_ = false;
					// Clearing the flag again keeps the starting tap from counting as the first
					// gameplay input.
					break;
			}

			return 0;
		}

		// ゲーム開始
		int stateStart(int state)
		{
			// A one-frame state that resets and shows the play UI, then moves to play on its first
			// update.
			switch (state)
			{
				case StateMachineBase.FSMBase.STATE_ENTER:
					// 設定
					{
						// 設定UI
						menu_.vis(true);
						// 操作ゲージUI
						tapUI_.show();
						// バランスゲージ
						balanceUI_.reset();
						balanceUI_.show();
						// Balance recovery stays on for the whole run and is switched off in the
						// release of statePlay.
						balanceUI_.useRecovery(true);
						// カウンター
						timerUI_.reset();
						// The timer shows zero here; it advances only in statePlay's update, so
						// the recorded time covers play frames only.
						timerUI_.vis(true);
						// 進み具合UI
						progUI_.vis(true);
						// 操作ゲージ結果
						gaugeResultUI_.vis(true);
					}
					break;

				case StateMachineBase.FSMBase.STATE_UPDATE:
					// プレイを開始
					state_.transition(statePlay);
					break;

				case StateMachineBase.FSMBase.STATE_RELEASE:
					break;
			}

			return 0;
		}

		// プレイ中
		int statePlay(int state)
		{
			switch (state)
			{
				// Resets the character, then sizes the tap gauge from the next foothold's level
				// and the balance gauge from the current one, using the parameters registered
				// through levelSetting.
				case StateMachineBase.FSMBase.STATE_ENTER:
					// 設定
					{
						isTapped_ = false;
						stage_.CharaCtrl.playReset();
						tapUI_.setting(stage_.CharaCtrl.NextHootHoldLevel);
						balanceUI_.setting(stage_.CharaCtrl.CurrentHootHoldLevel);
					}
					break;

				// Input is ignored while the character is acting. In manual mode the tap flag
				// triggers a step; in auto mode simulate decides. Each step adds the tap damage to
				// the balance gauge (with a limit of 1 for manual play or the auto level's damage
				// limit), shows the timing result and hands its index to playMoveNext.
				case StateMachineBase.FSMBase.STATE_UPDATE:
					// 演出中は入力を受け取らない
					if (! stage_.CharaCtrl.IsActing)
					{
						// ユーザーの入力
						if (!autoPlay_.IsAutoMode ?
							isTapped_ :
							autoPlay_.simulate())
						{
							// 入力値取得
							tapUI_.sampling(0f);

							// 操作ゲージデータの取得
							balanceUI_.addValue(tapUI_.LastDamage, !autoPlay_.IsAutoMode ? 1 : autoPlay_.getDamageLimit());

							// バランスゲージ
							balanceUI_.sampling();

							// 結果UI
							var timingIdx = gaugeResultUI_.play(tapUI_.LastDamage, tapUI_.LastValueRange);

							// 次の足場へ
							stage_.CharaCtrl.playMoveNext(timingIdx);
						}
					}

					// ゴール判定
					if (stage_.CharaCtrl.IsGoal ||
						(1.0f <= balanceUI_.LastValue))
					{
						// 終了情報の記録
						result_.isWin = stage_.CharaCtrl.IsGoal;
						// A frame that ends the game skips the else branch below, so the timer
						// does not count that frame. The result is a win only if the goal is
						// reached; if the goal and a full balance gauge happen on the same frame,
						// it still counts as a win.
						result_.isGameEnd = true;
						// Seconds of play accumulated by timerUI_.update.
						result_.time = timerUI_.Count;

						// 終了演出へ
						state_.transition(statePlayEnd);
					}
					else
					{
						// 入力値の更新
						tapUI_.update(!stage_.CharaCtrl.IsActing ? state_.dt : 0f);

						// ゲージを自動再生する
						tapUI_.setGaugeVis(!stage_.CharaCtrl.IsActing);

						// ゲージを更新する
						balanceUI_.update(!stage_.CharaCtrl.IsActing ? state_.dt : 0f);

						// TapToStart、プレイ中、終了までの時間計測
						timerUI_.update(state_.dt);

						// 操作ゲージ結果
						gaugeResultUI_.vis(!autoPlay_.IsAutoMode);

						// 入力状態初期化
						isTapped_ = false;
					}
					// Gauges get dt 0 while the character acts, which freezes them. The tap flag
					// is cleared every frame, so taps made during an action are dropped.
					break;

				case StateMachineBase.FSMBase.STATE_RELEASE:
					// 設定
					{
						// Restores the fadable UI and hides the play controls before the end
						// sequence.
						isTapped_ = false;
						// フェード可能なUIを表示状態にする
						fadableUI_.setVisible(true);
						// 設定UI
						menu_.vis(false);
						// 操作ゲージUI
						tapUI_.hide();
						// バランスゲージ
						balanceUI_.hide();
						balanceUI_.useRecovery(false);
						// カメラ切り替えUI
						cameraSwitcher_.vis(false);
					}
					break;
			}

			return 0;
		}

		// ゲーム終了中
		int statePlayEnd(int state)
		{
			// Waits until the character's final action ends, then moves to stateResult.
			switch (state)
			{
				case StateMachineBase.FSMBase.STATE_ENTER:
					break;

				case StateMachineBase.FSMBase.STATE_UPDATE:
					// キャラの動作が終わったら
					if (!stage_.CharaCtrl.IsActing)
					{
						// 格好いいリザルトで正解発表まで
						state_.transition(stateResult);
					}
					break;

				case StateMachineBase.FSMBase.STATE_RELEASE:
					// スキップ不可にする
					skipBtn_.gameObject.SetActive(false);

					// タイマーを非表示にして結果を表示する
					timerUI_.vis(false);

					// 設定UI
					progUI_.vis(false);

					// 操作ゲージ結果
					gaugeResultUI_.vis(false);

					// ゲーム結果UI
					gameResultUI_.setTime(timerUI_.num.Value);
					// The result UI takes the number currently shown on the timer display, not
					// result_.time.
					break;
			}

			return 0;
		}

		// リザルト表示 (ゲーム終了)
		int stateResult(int state)
		{
			// Clearing isPlay_ lets the play coroutine finish; one frame later the machine returns
			// to idle.
			switch (state)
			{
				case StateMachineBase.FSMBase.STATE_ENTER:
					isPlay_ = false;
					break;

				case StateMachineBase.FSMBase.STATE_UPDATE:
					state_.transition(stateIdle);
					break;

				case StateMachineBase.FSMBase.STATE_RELEASE:
					break;
			}

			return 0;
		}

		/*==========================================================================*/
		/*==========================================================================*/
		protected override void bind(ref FunctionUtil.FunctionBinder binder)
		{
			// Functions that return IEnumerator (setupAvatar, waitCreateBgAvatar, play) are
			// registered with bindSAE. Functions without arguments use bind, and the rest use
			// bindSA.
			base.bind(ref binder);

			// ユーザーからの入力を受け付けるか
			binder.bindSA(this.BinderPrefix + "setEnableInput", this.setEnableInput);

			// レベル設定
			binder.bindSA(this.BinderPrefix + "levelSetting", this.levelSetting);

			// オート情報設定
			binder.bindSA(this.BinderPrefix + "autoSetting", this.autoSetting);

			// 操作ゲージの結果設定
			binder.bindSA(this.BinderPrefix + "timingResultSetting", this.timingResultSetting);

			// 使用カメラ角度設定
			binder.bindSA(this.BinderPrefix + "addRandamCameraSetting", this.addRandamCameraSetting);

			// 声の再生割合設定
			binder.bindSA(this.BinderPrefix + "setActionVoiceRatio", this.setActionVoiceRatio);

			// 声の設定
			binder.bindSA(this.BinderPrefix + "setActionVoice", this.setActionVoice);

			// コスチュームのマップ情報
			binder.bindSA(this.BinderPrefix + "setCostumeMap", this.setCostumeMap);

			// アバターアニメーションの設定
			binder.bindSA(this.BinderPrefix + "setAvatarAnim", this.setAvatarAnim);

			// バランスゲージのサイズ情報
			binder.bindSA(this.BinderPrefix + "setBalanceBorder", this.setBalanceBorder);

			// アバター情報を構築する
			binder.bindSAE(this.BinderPrefix + "setupAvatar", this.setupAvatar);

			// アバター情報を取得する
			binder.bindSA(this.BinderPrefix + "getAvatarParam", this.getAvatarParam);

			// アバターの活性状態を変更する
			binder.bindSA(this.BinderPrefix + "setAvatarActive", this.setAvatarActive);

			// 背景キャラクターのコスチュームのマップ情報
			binder.bindSA(this.BinderPrefix + "setBgCostumeMap", this.setBgCostumeMap);

			// 背景キャラクターのコスチュームのマップ情報を取得する
			binder.bindSA(this.BinderPrefix + "getBgCostumeMap", this.getBgCostumeMap);

			// 背景用アバターを追加する
			binder.bindSA(this.BinderPrefix + "addBgAvatar", this.addBgAvatar);

			// 背景用アバターのアニメーションを追加する
			binder.bindSA(this.BinderPrefix + "addBgAvatarAnimState", this.addBgAvatarAnimState);

			// 背景用アバターを生成する
			binder.bind(this.BinderPrefix + "createBgAvatar", this.createBgAvatar);

			// 背景用アバターを生成するまで待つ
			binder.bindSAE(this.BinderPrefix + "waitCreateBgAvatar", this.waitCreateBgAvatar);

			// 背景用アバターを破棄する
			binder.bind(this.BinderPrefix + "destroyBgAvatar", this.destroyBgAvatar);

			// 背景用アバターの表示設定
			binder.bindSA(this.BinderPrefix + "setBgAvatarVisible", this.setBgAvatarVisible);

			// 足場情報を追加する
			binder.bindSA(this.BinderPrefix + "addFootHold", this.addFootHold);

			// 足場情報を構築する
			binder.bind(this.BinderPrefix + "setupFootHold", this.setupFootHold);

			// 足場情報を取得する
			binder.bindSA(this.BinderPrefix + "getFootHoldName", this.getFootHoldName);

			// カメラの活性状態を変更する
			binder.bindSA(this.BinderPrefix + "setCameraActive", this.setCameraActive);

			// カメラアニメ制御
			binder.bindSA(this.BinderPrefix + "playCameraAnim", this.playCameraAnim);

			// UIアニメ制御
			binder.bindSA(this.BinderPrefix + "playUIAnim", this.playUIAnim);

			// ゲームを終了させる
			binder.bind(this.BinderPrefix + "reset", this.reset);

			// ゲームを実行する
			binder.bindSAE(this.BinderPrefix + "play", this.play);

			// 結果情報を取得する
			binder.bindSA(this.BinderPrefix + "result", this.result);
		}

		// ユーザーからの入力を受け付けるか
		protected void setEnableInput(ScrArg argEnabled)
		{
			// Forwards the argument's Bool to the overload that takes a bool.
			setEnableInput(argEnabled.Bool);
		}

		// レベル設定
		private void levelSetting(
				ScrArg argLevel, 
				ScrArg argHitValue, 
				ScrArg argMinValue, 
				ScrArg argMaxValue, 
				ScrArg argSpeed, 
				ScrArg argLineWidth,
				ScrArg argMaxDamage,
				ScrArg argRecovery)
		{
			// ゲージ
			var level = argLevel.I32;
			// Each call registers one level. The script passes line width before max damage, but
			// the gauge's addParam takes max damage first.
			tapUI_.addParam(
					level,
					argHitValue.F, 
					argMinValue.F, 
					argMaxValue.F, 
					argSpeed.F,
					argMaxDamage.F,
					argLineWidth.F);
			// バランスゲージ
			balanceUI_.addParam(
					level,
					argRecovery.F);
		}

		// オート情報設定
		private void autoSetting(ScrArg argLevel, ScrArg argDamageLimit, ScrArg argErrorMin, ScrArg argErrorMax, ScrArg argThroughMin, ScrArg argThroughMax, ScrArg argIsDefault)
		{
			// Throughput min and max are read as integers, while the other values are read as
			// floats.
			autoPlay_.addParam(argLevel.I32, argDamageLimit.F, argErrorMin.F, argErrorMax.F, argThroughMin.I32, argThroughMax.I32);

			// level設定
			bool isDefault = argIsDefault.Bool;
			if (isDefault)
			{
				// When the script marks this level as the default, the menu slider starts on it.
				menu_.setAutoPlaySlider(argLevel.I32);
			}
		}

		// 操作ゲージの結果設定
		private void timingResultSetting(
				ScrArg argKey, 
				ScrArg argMin, 
				ScrArg argMax)
		{
			// The key is lowercased before hashing, so "Good" and "good" register the same border,
			// with min and max stored as x and y.
			gaugeResultUI_.addBorder(CRC32.compute(argKey.Str.ToLower()), new Vector2(argMin.F, argMax.F));
		}

		// 使用カメラ角度設定
		private void addRandamCameraSetting(ScrArg argAngle)
		{
			stage_.CameraCtrl.addRandomAngle(argAngle.I32);
		}

		// 声の再生割合設定
		private void setActionVoiceRatio(ScrArg argRatio)
		{
			stage_.CharaCtrl.setPlayVoiceRatio(argRatio.F);
		}

		// 声の設定
		private void setActionVoice(ScrArg argSituation, ScrArg argGrade, ScrArg argVoiceId)
		{
			// The grade goes through Util.convArgtoHash, while the situation and the voice id are
			// passed as strings.
			stage_.CharaCtrl.setVoice(argSituation.Str, Util.convArgtoHash(argGrade), argVoiceId.Str);
		}

		// コスチュームのマップ情報
		private void setCostumeMap(ScrArg argCbaseId, ScrArg argCosId)
		{
			// Groups costume hashes under their base id and skips a costume already in the list,
			// so repeated calls do not add duplicates.
			var cbaseId = CRC32.compute(argCbaseId.Str);
			if (!costumeMap_.ContainsKey(cbaseId))
			{
				costumeMap_.Add(cbaseId, new List<uint>());
			}
			var cosId = CRC32.compute(argCosId.Str);
			if (!costumeMap_[cbaseId].Contains(cosId))
			{
				costumeMap_[cbaseId].Add(cosId);
			}
		}

		// 背景キャラクターのコスチュームのマップ情報
		private void setBgCostumeMap(ScrArg argCbaseId, ScrArg argCosId)
		{
			// The last call for a base id wins. The costume is stored as a string, not hashed.
			var cbaseId = CRC32.compute(argCbaseId.Str);
			var cosId = argCosId.Str;
			bgCostumeMap_[cbaseId] = cosId;
		}

		// 背景キャラクターのコスチュームのマップ情報を取得する
		private ScrArg getBgCostumeMap(ScrArg argCbaseId)
		{
			// The key is computed with Util.convArgtoHash, not CRC32; an unknown id returns an
			// empty string.
			var cbaseId = Util.convArgtoHash(argCbaseId);
			if (bgCostumeMap_.ContainsKey(cbaseId))
			{
				return ScrArg.ret(bgCostumeMap_[cbaseId]);
			}
			return ScrArg.ret(string.Empty);
		}

		// アバターアニメーションの設定
		private void setAvatarAnim(ScrArg argAnimKey, ScrArg argAnimId, ScrArg argAnimTransitionDuration, ScrArg argAnimNormalizedTime, ScrArg argAnimTrans, ScrArg argAnimMove)
		{
			// Keys are lowercased, so "Balance_S" goes to the balance_s list; an unknown key adds
			// nothing but still resends the setting.
			var animKey = argAnimKey.Str.ToLower();
			var param = new CharaCtrl.AvatarSetting.Param(
					argAnimId.Str,
					argAnimTransitionDuration.F, 
					argAnimNormalizedTime.F, 
					argAnimTrans.F, 
					argAnimMove.F);
			switch (animKey)
			{
				case "start":		avatarSetting_.animStart.Add(param);		break;
				case "stand":		avatarSetting_.animStand.Add(param);		break;
				case "move":		avatarSetting_.animMove.Add(param);			break;
				case "balance_s":	avatarSetting_.animBalanceS.Add(param);		break;
				case "balance_l":	avatarSetting_.animBalanceL.Add(param);		break;
				case "fall":		avatarSetting_.animFall.Add(param);			break;
				case "goalmove":	avatarSetting_.animGoalMove.Add(param);		break;
				case "goalact":		avatarSetting_.animGoalAct.Add(param);		break;
			}

			// After every call, the whole accumulated setting is pushed again, so the controller
			// always holds every animation added so far.
			stage_.CharaCtrl.avatarSetting(avatarSetting_);
		}

		// バランスゲージのサイズ情報
		private void setBalanceBorder(ScrArg argL, ScrArg argS)
		{
			// バランスゲージサイズを設定
			var borderInfo = new BalanceGauge.Border(argL.F, argS.F);
			// The character controller and the balance UI receive the same Border instance.
			stage_.CharaCtrl.balanceBorderSetting(borderInfo);
			balanceUI_.balanceBorderSetting(borderInfo);
		}

		// アバター情報を構築する
		private IEnumerator setupAvatar(ScrArg argUseProperty)
		{
			// Picks the base and costume ids, then runs the controller's createAvatar enumerator
			// inside this coroutine.
			bool isUseProperty = argUseProperty.Bool;

			uint cbaseId = 0;
			uint cosId = 0;
			do
			{
				// 設定を取得する
				if (costumeMap_.Count == 0)
				{
					// The warning does not stop execution; the avatar is then requested with ids 0
					// and 0.
					Diagnostics.Error.warn("キャラクターが設定されていません。");
				}
				else if (costumeMap_.Count == 1)
				{
					// Count is the number of base ids, so one character with several costumes
					// skips the window and uses its first registered costume.
					var info = costumeMap_.First();
					cbaseId = info.Key;
					cosId = info.Value[0];
				}
				else
				{
					CharaListWin.Body.create(
						Player.Layouter.WindowRoot,
						Player.TexManager,
						costumeMap_,
						isUseProperty,
						(selCbaseId, selCosId) => {
							cbaseId = selCbaseId;
							cosId = selCosId;
						},
						msgTbl_.selectCharaWinTitle,
						msgTbl_.selectCharaWinSubmitBtn,
						msgTbl_.selectCosWinTitle,
						msgTbl_.selectCosWinSubmitBtn,
						msgTbl_.selectCosWinBackBtn);
					// Yields once per frame until the window's callback supplies a nonzero base
					// id.
					while (0 == cbaseId)
					{
						yield return null;
					}
				}
			} while (false);

			// アバター作成を依頼する
			var waitCreate = stage_.CharaCtrl.createAvatar(cbaseId, cosId);
			while (waitCreate.MoveNext()) yield return waitCreate.Current;
		}

		// アバター情報を取得する
		private ScrArg getAvatarParam(ScrArg argKey)
		{
			// Maps the current avatar's ids back through the table accessors; any other key
			// returns 0 as a long.
			var key = argKey.Str.ToLower();
			switch (key)
			{
				case "cbaseid":
					return ScrArg.ret(Singleton<Chara_BaseTableAccessor>.Instance.getId(stage_.CharaCtrl.Avatar.CharaBaseId));
				case "costumeid":
					return ScrArg.ret(Singleton<Costume_BaseTableAccessor>.Instance.getId(stage_.CharaCtrl.Avatar.CostumeId));
			}

			return ScrArg.ret(0L);
		}

		// アバターの活性状態を変更する
		private void setAvatarActive(ScrArg argActive)
		{
			// Comparing through object skips Unity's destroyed-object check; a missing stage or
			// controller makes the call a no-op.
			if (null == (object)stage_) return;
			var charaCtrl = stage_.CharaCtrl;
			if (null == (object)charaCtrl) return;
			charaCtrl.setAvatarActive(argActive.Bool);
		}

		// 背景用アバターを追加する
		private void addBgAvatar(ScrArg argHandle, ScrArg argCbaseId, ScrArg argCosId, ScrArg argNodeId, ScrArg argIsRandom)
		{
			// Every id, including the handle, passes through Util.convArgtoHash; only the random
			// flag is read as a bool.
			stage_.BgCharaMgr.addAvatar(Util.convArgtoHash(argHandle), Util.convArgtoHash(argCbaseId), Util.convArgtoHash(argCosId), Util.convArgtoHash(argNodeId), argIsRandom.Bool);
		}

		// 背景用アバターのアニメーションを追加する
		private void addBgAvatarAnimState(ScrArg argHandle, ScrArg argTime, ScrArg argState, ScrArg argTransitionDuration)
		{
			stage_.BgCharaMgr.addAnimState(Util.convArgtoHash(argHandle), argTime.F, argState.Str, argTransitionDuration.F);
		}

		// 背景用アバターを生成する
		private void createBgAvatar()
		{
			stage_.BgCharaMgr.createAvatar();
		}

		// 背景用アバターを生成するまで待つ
		private IEnumerator waitCreateBgAvatar()
		{
			// Returns the manager's enumerator directly, so the script waits on the manager's own
			// progress.
			return stage_.BgCharaMgr.waitCreateAvatar();
		}

		// 背景用アバターを破棄する
		private void destroyBgAvatar()
		{
			stage_.BgCharaMgr.destroyBgAvatar();
		}

		// 背景用アバターの表示設定
		private void setBgAvatarVisible(ScrArg argVisible)
		{
			stage_.BgCharaMgr.setAvatarVisible(argVisible.Bool);
		}

		// 足場情報を追加する
		private void addFootHold(ScrArg argPosX, ScrArg argPosY, ScrArg argPosZ, ScrArg argType, ScrArg argLevel)
		{
			// The type arrives as an integer and is cast to FootHoldType; entries accumulate until
			// setupFootHold builds them.
			footHoldPrmList_.Add(new Stage.FootHoldPrm(
				new Vector3(argPosX.F, argPosY.F, argPosZ.F),
				(FootHold.FootHoldType)argType.I32,
				argLevel.I32));
		}

		// 足場情報を構築する
		private void setupFootHold()
		{
			// The progress maximum counts only NormalFloat and LastFloat entries; five footholds
			// with three NormalFloat and one LastFloat give a maximum of 4.
			stage_.buildFootHold(footHoldPrmList_);

			// 進み具合UIのリセット
			progUI_.reset(footHoldPrmList_.Count(a =>
				(FootHold.FootHoldType.NormalFloat == a.type) ||
				(FootHold.FootHoldType.LastFloat == a.type)));
		}

		// 足場情報を取得する
		private ScrArg getFootHoldName(ScrArg argType)
		{
			return ScrArg.ret(stage_.getFootHoldName((FootHold.FootHoldType)argType.I32));
		}

		// カメラの活性状態を変更する
		private void setCameraActive(ScrArg argActive)
		{
			if (null == stage_)
			{
				// The message is prefixed with the method's name, taken through reflection.
				Diagnostics.Error.stop(
					(MethodBase.GetCurrentMethod().Name) + " ステージが存在しません");
			}
			stage_.setCameraActive(argActive.Bool);
		}

		// カメラアニメ制御
		private ScrArg playCameraAnim(ScrArg argKey)
		{
			// アニメーションキー
			var key = argKey.Str.ToLower();
			// default shares the "none" branch, so any unknown key selects 0. For example,
			// "Success" is lowercased to success and gives 3.
			var animNo = 0;
			switch (key)
			{
				default:
				case "none":	animNo = 0;		break;
				case "cut0":	animNo = 1;		break;
				case "cut1":	animNo = 2;		break;
				case "success":	animNo = 3;		break;
				case "failure":	animNo = 4;		break;
			}

			stage_.ctrlAnim("State", animNo);
			// Returns true only when a real animation (a nonzero state) was requested.
			return ScrArg.ret(0 != animNo);
		}

		// UIアニメ制御
		private void playUIAnim(ScrArg argKey)
		{
			// アニメーションキー
			var key = argKey.Str;
			// Unlike the other keyed functions, this key is not lowercased.
			playAnim(key);
		}

		// ゲームを終了させる
		private void reset()
		{
			// Also used by setup; it stops input and zeroes the timer but leaves the state machine
			// where it is.
			setEnableInput(false);
			timerUI_.reset();
		}

		// ゲームを実行する
		private IEnumerator play()
		{
			// isPlay_ is set before the transition, so the wait loop below cannot end until
			// stateResult clears it.
			isPlay_ = true;

			// 入力を受け付けるようにする
			setEnableInput(true);

			// 結果情報の初期化
			result_.reset();

			// TapToStart！タイマースタートまで移行
			state_.transition(this.stateTapToStart);
			while (isPlay_)
			{
				yield return null;
			}

			// 入力を受け付けないようにする
			setEnableInput(false);
		}

		// 結果情報を取得する
		private ScrArg result(ScrArg target)
		{
			// "win" returns a bool and "time" returns seconds as a double; any other key returns 0
			// as a long.
			var targetHash = target.Str.ToLower();
			switch (targetHash)
			{
				case "win": return ScrArg.ret(result_.isWin);
				case "time": return ScrArg.ret((double)result_.time);
			}
			return ScrArg.ret(0L);
		}

		// タイマーUI
		[Serializable]
		private class Timer
		{
			public CanvasGroup cg;
			public Root num;

			/// <summary>
			/// Seconds accumulated from each frame's dt; the display is refreshed on every reset
			/// and update.
			/// </summary>
			private float counter_;
			public float Count { get { return counter_; } }

			public void reset()
			{
				counter_ = 0;
				num.setValue(counter_, false);
			}

			public void vis(bool v)
			{
				// Changes only the alpha; the timer keeps counting while it is hidden.
				cg.alpha = !v ? 0 : 1;
			}

			public void update(float dt)
			{
				counter_ += dt;
				num.setValue(counter_, false);
			}
		}

		// 進み具合UI
		[Serializable]
		private class ProgressUI
		{
			public CanvasGroup cg;
			public Slider slider;

			public void reset(float max)
			{
				// The maximum is the total step count, so setProg values are in steps, not
				// fractions.
				slider.maxValue = max;
				slider.value = 0;
			}

			public void vis(bool v)
			{
				cg.alpha = !v ? 0 : 1;
			}

			public void setProg(float v)
			{
				slider.value = v;
			}
		}

		// カメラ切り替え
		[Serializable]
		private class CameraSwitcher
		{
			public CanvasGroup cg;
			public UIButtonEx cameraSwitchNextBtn;
			public UIButtonEx cameraSwitchPrevBtn;

			public void vis(bool v)
			{
				// Unlike the other vis helpers, this one also blocks interaction while hidden, so
				// invisible buttons cannot be pressed.
				cg.alpha = !v ? 0 : 1;
				cg.interactable = v;
				cg.blocksRaycasts = v;
			}
		}
		[Serializable]
		private class Tap2Start
		{
			public GameObject obj;
			public UITextEx textEx;

			public void setMsg(string str)
			{
				textEx.text = str;
			}

			public void vis(bool v)
			{
				// Hides by deactivating the GameObject rather than by changing alpha.
				obj.SetActive(v);
			}
		}

		// ゲーム結果UI
		[Serializable]
		private class GameResult
		{
			public UITextEx title;
			public Root time;

			public void setup()
			{
				title.text = string.Empty;
				// A null value clears the time display until setTime passes the final timer value.
				time.setValue(null, true);
			}

			public void setMsg(string str)
			{
				title.text = str;
			}
			public void setTime(double? t)
			{
				time.setValue(t, true);
			}
		}
	}
}
