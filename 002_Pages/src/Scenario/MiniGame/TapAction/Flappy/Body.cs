/*
 * Runs one play session of the tap-to-fly minigame as a state machine, stepped once per frame from
 * Update, that moves from title to tap-to-start, then to play and then to result. setup must run
 * first, because it publishes the instance, stores the end callback and enters the title state.
 * setGameMode then chooses the stage manager that the tap-to-start and play states use. A press on
 * btn_ raises isTapped_ for one frame, and each state reads that flag to decide when to advance.
 * When the object is destroyed, either through the UI's second callback or through forceStop,
 * OnDestroy calls the stored end callback and then clears it.
 */
using static Extensions;
using System;

namespace Scenario.MiniGame.TapAction.Flappy
{
	/// <summary>
	/// 本体制御クラス
	/// </summary>
	public class Body : MonoBehaviourEx
	{
		[UnityEngine.SerializeField]
		private UnityEngine.Camera objCamera_ = null; // EffectとObjを描画するカメラ.

		[UnityEngine.SerializeField]
		private UnityEngine.Camera mainCamera_ = null; // RenderTextureを画面に描画するカメラ.

		[UnityEngine.SerializeField]
		private RenderCamera renderCamera_ = null; // RenderTexture制御クラス.

		[UnityEngine.SerializeField]
		private UI.UIButtonEx btn_ = null; // 操作を受け付けるボタン.

		[UnityEngine.SerializeField]
		private UICtrl ui_ = null; // ui制御.

		[UnityEngine.SerializeField]
		private CharaCtrl chara_ = null; // キャラクター制御.

		[UnityEngine.SerializeField]
		private AprilFoolsManager aprilMngr_ = null; // エイプリルフールマネージャー.

		[UnityEngine.SerializeField]
		private RaceManager raceMngr_ = null; // レースマネージャー.

		/// <summary>
		/// ゲームの状態遷移
		/// </summary>
		private class GameFSM : StateMachineBase.FSMBase
		{
			public float dt = 0;
		}

		/// <summary>
		/// Set by setup and read through Instance by other classes. forceStop destroys the object
		/// and clears this field.
		/// </summary>
		private static Body instance_g = null;

		private static bool isExist_g = false;

		/// <summary>
		/// Handle of the last sound started through playSE, shared by every caller. A value of -1
		/// means no sound has been started yet.
		/// </summary>
		private static int seHandle_g = -1;

		private static System.Action end_g = null;

		private ManagerBase mngr_ = null;

		/// <summary>
		/// Design resolution in pixels (width 360, height 640), which Start fits to the real
		/// screen.
		/// </summary>
		private UnityEngine.Vector2 screenSize_ = new UnityEngine.Vector2(360, 640);

		/// <summary>
		/// Visible area in world units, built by Start. Its height is negative, so yMin is the top
		/// edge and yMax is the bottom edge, and CharaCtrl, Emission, Item and Obstacle all read it
		/// that way.
		/// </summary>
		private UnityEngine.Rect renderRect_ = UnityEngine.Rect.zero;

		private GameFSM state_ = new GameFSM();

		private bool isPlay_ = false;

		private bool isTapped_ = false;

		public static Body Instance { get { return instance_g; } }

		public UnityEngine.Rect RenderRect { get { return renderRect_; } }

		/// <summary>
		/// セットアップ
		/// </summary>
		public void setup(Action request, System.Action end)
		{
			instance_g = this;

			renderCamera_.setup();

			end_g = end;

			// The first callback restarts the game at tap-to-start. The second calls request and
			// destroys this object, which fires the end callback through OnDestroy.
			ui_.setup(() =>
			{
				playSE("flappy_se001");
				state_.transition(stateTapToStart);
			}, () =>
			{
				playSE("flappy_se001");
				request();
				Destroy(gameObject);
			});

			// Only raises the flag. Update clears it after the state has run, so each press is
			// seen in at most one frame.
			btn_.OnPressedBegin.AddListener(() => { isTapped_ = true; });

			state_.transition(stateTitle);
		}

		public void setMsg(System.Func<string,string> getMsg)
		{
			ui_.setMsg(getMsg);
		}

		/// <summary>
		/// ゲームモード設定
		/// </summary>
		public void setGameMode(int mode)
		{
			// Normal uses aprilMngr_ and hides the race manager. Both race modes use raceMngr_ and
			// hide aprilMngr_. Any other value leaves mngr_ as it was.
			switch(mode)
			{
				case (int)Def.GameMode.Normal:
					raceMngr_.setActive(false);
					mngr_ = aprilMngr_;
					break;
				case (int)Def.GameMode.Race:
				case (int)Def.GameMode.RaceEvent:
					aprilMngr_.setActive(false);
					mngr_ = raceMngr_;
					break;
			}

			ui_.setGameMode(mode);
			chara_.setup(mode);
			mngr_.setup();
		}

		/// <summary>
		/// 敵をセットした時系列データ
		/// </summary>
		public void setRacePattern(string name)
		{
			raceMngr_.setRacePattern(name);
			// The rank starts at the enemy count of the pattern that was just set; for example, 5
			// enemies gives a starting rank of 5.
			chara_.setRank(raceMngr_.EnemyNum);
		}

		/// <summary>
		/// 強制終了
		/// </summary>
		public static void forceStop()
		{
			if(null != instance_g)
			{
				// Destroying the object runs OnDestroy, so the end callback still fires on a
				// forced stop.
				Destroy(instance_g.gameObject);
				instance_g = null;
			}
		}

		public static void playSE(string key)
		{
			// Stops the previous sound if it is still playing, so sounds started here never
			// overlap. Sounds played directly on Sound.Player are not tracked by this handle.
			if(seHandle_g != -1 && Sound.Player.isSEPlaying(seHandle_g))
			{
				Sound.Player.stopSE(seHandle_g);
			}
			seHandle_g = Sound.Player.playSE(key);
		}

		/// <summary>
		/// 初期化
		/// </summary>
		void Start()
		{
			float cameraAspect = 0;
			cameraAspect = (float)UnityEngine.Screen.height / (float)UnityEngine.Screen.width;
			// If height divided by width is at most 16:9, the camera keeps a half-height of 320
			// pixels. Taller screens scale it up: 1080x2400 gives 2.22/1.78 = 1.25, so the size
			// becomes 400.
			if(cameraAspect <= (16.0f / 9.0f))
			{
				mainCamera_.orthographicSize = screenSize_.y / 2;
			}
			else
			{
				var rate = cameraAspect / (16.0f / 9.0f);
				mainCamera_.orthographicSize = rate * (screenSize_.y / 2);
			}

			// At 100 pixels per unit, the camera size becomes world units; a size of 320 gives a
			// half-height of 3.2.
			var pixelParUnit = 100;
			var vertical = mainCamera_.orthographicSize / pixelParUnit;
			var horizontal = 0.0f;
			// Screens no wider than 9:16 keep a half-width of 1.8 units. Wider screens scale it:
			// 1536x2048 (ratio 0.75) gives 0.75/0.5625 × 1.8 = 2.4.
			if(((float)UnityEngine.Screen.width / (float)UnityEngine.Screen.height) <= (9.0f / 16.0f))
			{
				horizontal = screenSize_.x / 2 / pixelParUnit;
			}
			else
			{
				horizontal = ((float)UnityEngine.Screen.width / (float)UnityEngine.Screen.height) / (9.0f / 16.0f) * (screenSize_.x / 2) / pixelParUnit;
			}

			// The rect starts at the top-left corner and has a negative height; for example,
			// 1080x1920 gives (-1.8, 3.2, 3.6, -6.4).
			renderRect_ = new UnityEngine.Rect(-horizontal, vertical, horizontal * 2.0f, -vertical * 2.0f);
		}

		/// <summary>
		/// 画面更新
		/// </summary>
		void Update()
		{
			state_.dt = UnityEngine.Time.deltaTime;
			state_.update();

			// Cleared after the state update, so a tap is used by one state update only and does
			// not carry into the next frame.
			isTapped_ = false;
		}

		/// <summary>
		/// 削除通知
		/// </summary>
		void OnDestroy()
		{
			if(null == end_g)
			{
				return;
			}
			end_g();
			// Cleared after the call, so the static callback fires at most once for each setup.
			end_g = null;
		}

		private int stateIdle(int state)
		{
			switch(state)
			{
				// Hides the whole object on entry. This state does no work on update or leave.
				case StateMachineBase.State.ENTER: gameObject.SetActive(false); break;
				case StateMachineBase.State.LEAVE: break;
				case StateMachineBase.State.UPDATE: break;
			}

			return StateMachineBase.State.None;
		}

		private int stateTitle(int state)
		{
			switch(state)
			{
				case StateMachineBase.State.ENTER:
					{
						gameObject.SetActive(true);

						ui_.Title.setActive(true);
					}
					break;
				case StateMachineBase.State.UPDATE:
					{
						if(isTapped_)
						{
							playSE("flappy_se009");

							state_.transition(stateTapToStart);
						}
					}
					break;
				case StateMachineBase.State.LEAVE:
					{
						ui_.Title.setActive(false);
					}
					break;
			}

			return StateMachineBase.State.None;
		}

		private int stateTapToStart(int state)
		{
			switch(state)
			{
				case StateMachineBase.State.ENTER:
					{
						// bgm
						Sound.Player.playBGM("bgm_flappy_minigame", null, false);

						ui_.TapToStart.setActive(true);
						ui_.reset();

						mngr_.reset();
						chara_.reset();
					}
					break;
				case StateMachineBase.State.UPDATE:
					{
						if(isTapped_)
						{
							playSE("flappy_se001");

							state_.transition(statePlay);
						}
					}
					break;
				case StateMachineBase.State.LEAVE:
					{
						ui_.TapToStart.setActive(false);
						// Hands a tap to the character as play begins. The same tap that leaves
						// this state gives the first flap and starts the character moving.
						chara_.update(true);
					}
					break;
			}

			return StateMachineBase.State.None;
		}

		private int statePlay(int state)
		{
			switch(state)
			{
				case StateMachineBase.State.ENTER: break;
				case StateMachineBase.State.UPDATE:
					{
						// While the time scale is zero, nothing advances, including the tap.
						if(UnityEngine.Time.timeScale == 0) // タイムスケールが０のとき.
						{
							break;
						}

						chara_.update(isTapped_);

						if(chara_.IsAlive && !chara_.IsGoal)
						{
							mngr_.update();
							ui_.update();
						}
						else
						{
							// After a crash or a goal, the state waits until the last sound
							// started through playSE has finished before showing the result.
							if(!Sound.Player.isSEPlaying(seHandle_g))
							{
								state_.transition(stateResult);
							}
						}
					}
					break;
				case StateMachineBase.State.LEAVE: break;
			}

			return StateMachineBase.State.None;
		}

		private int stateResult(int state)
		{
			switch(state)
			{
				case StateMachineBase.State.ENTER:
					{
						var key = chara_.IsGoal ? "flappy_se010" : "flappy_se011";
						playSE(key);

						ui_.setResultWindow(true, chara_.IsGoal);
					}
					break;
				case StateMachineBase.State.UPDATE:
					{
						// The character keeps updating without a tap, so a dead character settles
						// once it is below the screen. Only after a goal does the manager keep the
						// stage scrolling.
						chara_.update(false);

						if(chara_.IsGoal)
						{
							mngr_.update();
						}
					}
					break;
				case StateMachineBase.State.LEAVE:
					{
						ui_.setResultWindow(false, chara_.IsGoal);
					}
					break;
			}

			return StateMachineBase.State.None;
		}
	}
}
