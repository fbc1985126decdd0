/*
 * Runs one defense game session as a state machine and gives other components a static handle to
 * the shared managers. init resets the managers and enters the start state, and Update then drives
 * the states in the order start, main, wave clear, between-wave check, wave start and back to
 * main. The session leaves that loop for result when the cities are gone or the last wave is
 * cleared, or for game over when the quit button is used; both go to quit after a short tap.
 * isRunning, isGameOver, isExitGame and isFastLoop are public flags that the states set, and
 * createObjectId hands out ids to shots and gunners.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;



namespace Defense
{
	/// <summary>
	/// ゲーム管理クラス.
	/// </summary>
	public sealed class GameManager : MonoBehaviour
	{
		//
		//	接続用.
		//
		static private GameManager instance_g_;

		[SerializeField]
		private EffectManager effectMan_;
		[SerializeField]
		private BulletManager bulletMan_;
		[SerializeField]
		private BlastWindManager blastMan_;
		[SerializeField]
		private MissileLine missileMan_;
		[SerializeField]
		private EnemySpawner enemySpawner_;
		[SerializeField]
		private GameUI gameUI_;
		[SerializeField]
		private ScoreManager scoreMan_;
		[SerializeField]
		private InputManager inputMan_;



		// ステージ.
		private StageData stageData_;

		// ゲーム中かどうか.
		public bool isRunning;


		// ゲーム過程を見る状態.
		public bool isGameOver;


		// 終了通知.
		public bool isExitGame;


		// 疑似乱数クラス.
		private PMath.Xorshift random_;


		// 終了準備してからの経過時間.
		private float exitT_;

		/// <summary>
		/// Seconds that the result and game-over states wait before a short tap is accepted.
		/// </summary>
		[SerializeField]
		private static readonly float waitTime_ = 0.5f;

		// 次のオブジェクトID.
		private int nextObjectId_;

		// 状態.
		private MyFSM state_;


		/// <summary>
		/// モードを早回ししているか.
		/// </summary>
		public bool isFastLoop;

		// 状態の残り時間.
		private float stateTime_;

		// 復活処理を行ったか.
		private bool isRespawn_;



		public GameManager()
		{
		}


		/// <summary> 接続用プロパティ. </summary>
		static public GameManager Instance { get { return instance_g_; } }


		/// <summary>
		/// 起動時.
		/// </summary>
		void Awake()
		{
			// Awake must run before init, because init uses state_, which is created here; until
			// init is called the machine sits in stateNone, which does nothing.
			instance_g_ = this;
			random_ = new PMath.Xorshift();
			state_ = new MyFSM();
			state_.transition(stateNone);
			isFastLoop = false;
		}


		/// <summary>
		/// 削除時.
		/// </summary>
		void OnDestroy()
		{
			// Puts Unity's global time scale back to 1 when this object goes away.
			Time.timeScale = 1.0f;

			// 参照を切る.
			instance_g_ = null;
		}


		/// <summary>
		/// 動作.
		/// </summary>
		void Update()
		{
			state_.update();
		}


		// 状態.
		public class MyFSM : StateMachineBase.FSMBase {}


		/// <summary>
		/// 初期化.
		/// </summary>
		public void init(StageData stageData)
		{
			// Resets the per-session fields and the managers before stateStart is entered.
			// nextObjectId_ returns to 0, so ids handed out after this start again at 1.
			stageData_		= stageData;
			isGameOver		= false;
			isExitGame		= false;
			exitT_			= 0.0f;
			nextObjectId_	= 0;
			bulletMan_.init();
			enemySpawner_.init(stageData);
			scoreMan_.init();
			gameUI_.init();
			blastMan_.init();
			inputMan_.clear();

			Defense.playBGM(Defense.Instance.assetData.bgmInfo.mainBgm);
			Defense.timeScale = 1.0f;

			state_.transition(stateStart);
			isFastLoop = false;
		}


		/// <summary>
		/// オブジェクトIDを生成する.
		/// </summary>
		public ObjectId createObjectId()
		{
			// Pre-increment makes the first id after init equal to 1, so this method never returns
			// 0.
			nextObjectId_++;
			return new ObjectId(nextObjectId_);
		}


		/// <summary>
		/// 何もしない.
		/// </summary>
		private int stateNone(int signal)
		{
			switch (signal)
			{
			case StateMachineBase.FSMBase.SIG_INIT:
				{
				}
				break;

			case StateMachineBase.FSMBase.SIG_FIN:
				{
				}
				break;

			case StateMachineBase.FSMBase.SIG_UPDATE:
				{
				}
				break;
			}
			return 0;
		}


		/// <summary>
		/// ゲームスタート.
		/// </summary>
		private int stateStart(int signal)
		{
			switch (signal)
			{
			case StateMachineBase.FSMBase.SIG_INIT:
				{
					gameUI_.requestGameMode(GameUI.GameMode.Main);
					gameUI_.eraseCombo();
					// Random binds to this class's own Random property, so the Xorshift made in
					// Awake gets Seed 0 at every game start.
					Random.Seed = 0;
					isGameOver = false;
				}
				break;

			case StateMachineBase.FSMBase.SIG_FIN:
				{
				}
				break;

			case StateMachineBase.FSMBase.SIG_UPDATE:
				{
					state_.transition(stateMain);
				}
				break;
			}
			return 0;
		}


		/// <summary>
		/// メインループ.
		/// </summary>
		private int stateMain(int signal)
		{
			switch (signal)
			{
			case StateMachineBase.FSMBase.SIG_INIT:
				{
					gameUI_.requestGameMode(GameUI.GameMode.Main);
					gameUI_.eraseCombo();
					// Main is entered again at each wave start, so the spawner start request and
					// enabling input happen once per wave.
					enemySpawner_.requestStart();
					inputMan_.isEnable 	= true;
					isRunning			= true;
				}
				break;

			case StateMachineBase.FSMBase.SIG_FIN:
				{
					// Leaving main clears isRunning, which Gunner.Update checks before refilling
					// ammo. It also clears isFastLoop, so addScore counts points again.
					isRunning		= false;
					isFastLoop		= false;
				}
				break;

			case StateMachineBase.FSMBase.SIG_UPDATE:
				{
					// ゲーム終了操作を受け付けたら.
					if (inputMan_.IsQuitGame())
					{
						// The quit check comes first, so a quit on the same frame as a wave end
						// leads to game over, not to wave clear or result.
						state_.transition(stateGameOver);
						break;
					}

					// 砲台がなくなったら、高速ループさせる設定にして、中断させる.
					// （リザルト見せるために無限ループへ移行させない.）
					if (bulletMan_.getGunnerCount() == 0 ||
						bulletMan_.geCitiesCount() == 0)
					{
						// With no gunners or no cities left, the rest of the wave plays at time
						// scale 6. The test against 6 keeps this from being repeated every frame,
						// and addScore drops points while isFastLoop is set.
						if (Defense.timeScale < 6.0f)
						{
							Defense.timeScale = 6.0f;
							isFastLoop = true;
						}
					}
						
					// A wave ends only when the spawner has stopped and the enemy and blast counts
					// are both zero. Losing every gunner does not end it on its own.
					if (!enemySpawner_.IsRunning &&
						enemySpawner_.EnemyCount == 0 &&
						blastMan_.BlastCount == 0)
					{
						// With no cities left the game goes straight to result; with cities left,
						// wave clear follows even if every gunner is gone.
						if (bulletMan_.geCitiesCount() == 0)
						{
							state_.transition(stateResult);
							break;
						}
						else
						{
							state_.transition(stateWaveClear);
						}
					}
				}
				break;
			}
			return 0;
		}


		/// <summary>
		/// WAVEクリア.
		/// </summary>
		private int stateWaveClear(int signal)
		{
			switch (signal)
			{
			case StateMachineBase.FSMBase.SIG_INIT:
				{
					Defense.timeScale = 1.0f;
					inputMan_.isEnable = false;
					gameUI_.requestGameMode(GameUI.GameMode.WaveClear);
					gameUI_.Waveclear.requestStartDisp();
					Defense.playSE(Defense.Instance.assetData.seList.waveClear);
				}
				break;

			case StateMachineBase.FSMBase.SIG_FIN:
				{
				}
				break;

			case StateMachineBase.FSMBase.SIG_UPDATE:
				{
					if (!gameUI_.Waveclear.IsRunning)
					{
						state_.transition(stateCheckNext);
					}
				}
				break;
			}
			return 0;
		}



		/// <summary>
		/// WAVE間状態.
		/// </summary>
		private int stateCheckNext(int signal)
		{
			switch (signal)
			{
			case StateMachineBase.FSMBase.SIG_INIT:
				{
					Defense.timeScale = 1.0f;
					gameUI_.requestGameMode(GameUI.GameMode.Wait);
					inputMan_.isEnable = false;
					// stateTime_ starts at 0.5 and the respawn test below uses 0.75, so the
					// respawn branch runs on the first update whenever another wave remains.
					stateTime_ = 0.5f;
					Defense.Instance.shakeDisplay();
					isRespawn_ = false;
				}
				break;

			case StateMachineBase.FSMBase.SIG_FIN:
				{
				}
				break;

			case StateMachineBase.FSMBase.SIG_UPDATE:
				{
					stateTime_ -= Defense.DeltaTime;


					// isRespawn_ limits reborn to once per visit. It is skipped after the final
					// wave: with WaveMax 3 and WaveIndex 2, 2 + 1 < 3 is false.
					if (stateTime_ < 0.75f && !isRespawn_ &&
						enemySpawner_.WaveIndex + 1 < enemySpawner_.WaveMax )
					{
						if (stageData_.isGunnerReborn)
						{
							bulletMan_.AllGunnerReborn();
						}

						if (stageData_.isCityReborn)
						{
							bulletMan_.AllCityReborn();
						}

						isRespawn_ = true;
					}


					if (stateTime_ > 0.0f)	break;

					// ここでクリアできていたら.
					if (enemySpawner_.WaveIndex + 1 >= enemySpawner_.WaveMax)
					{
						// The same WaveIndex + 1 >= WaveMax test sends the game to result after
						// the last wave, and otherwise to the next wave's announcement.
						state_.transition(stateResult);
					}
					else
					{
						state_.transition(stateStartWave);
					}
				}
				break;
			}
			return 0;
		}


		/// <summary>
		/// WAVE開始通知状態.
		/// </summary>
		private int stateStartWave(int signal)
		{
			switch (signal)
			{
			case StateMachineBase.FSMBase.SIG_INIT:
				{
					// With WaveIndex 0 the text reads WAVE 2 START. This state lasts 2 s, while
					// GameUI's own timer is 3 s, so it is stateMain's requestGameMode(Main) that
					// hides the text.
					gameUI_.requestDispWaveStart(enemySpawner_.WaveIndex + 2);
					stateTime_ = 2.0f;
				}
				break;

			case StateMachineBase.FSMBase.SIG_FIN:
				{
				}
				break;

			case StateMachineBase.FSMBase.SIG_UPDATE:
				{
					stateTime_ -= Defense.DeltaTime;
					if (stateTime_ <= 0.0f)
					{
						state_.transition(stateMain);
					}
				}
				break;
			}
			return 0;
		}


		/// <summary>
		/// リザルト.
		/// </summary>
		private int stateResult(int signal)
		{
			switch (signal)
			{
			case StateMachineBase.FSMBase.SIG_INIT:
				{
					Defense.timeScale = 1.0f;
					gameUI_.requestGameMode(GameUI.GameMode.Result);
					inputMan_.isEnable 	= false;
					stateTime_			= waitTime_;
					isRunning			= false;
					isGameOver			= true;

					Defense.playBGM(Defense.Instance.assetData.bgmInfo.gameoverBgm);
				}
				break;

			case StateMachineBase.FSMBase.SIG_FIN:
				{
				}
				break;

			case StateMachineBase.FSMBase.SIG_UPDATE:
				{
					stateTime_ -= Defense.DeltaTime;
					// Taps are ignored until waitTime_ has run down after entering this state.
					if (stateTime_ > 0.0f)	break;

					if (inputMan_.IsShortTaped())
					{
						state_.transition(stateQuit);
					}
				}
				break;
			}
			return 0;
		}


		/// <summary>
		/// ゲームオーバー.
		/// </summary>
		private int stateGameOver(int signal)
		{
			switch (signal)
			{
			case StateMachineBase.FSMBase.SIG_INIT:
				{
					Defense.timeScale = 1.0f;
					gameUI_.requestGameMode(GameUI.GameMode.GameOver);
					inputMan_.isEnable = false;
					stateTime_			= waitTime_;
					isRunning			= false;
					isGameOver			= true;

					Defense.playBGM(Defense.Instance.assetData.bgmInfo.gameoverBgm);
				}
				break;

			case StateMachineBase.FSMBase.SIG_FIN:
				{
				}
				break;

			case StateMachineBase.FSMBase.SIG_UPDATE:
				{
					stateTime_ -= Defense.DeltaTime;
					if (stateTime_ > 0.0f)	break;

					if (inputMan_.IsShortTaped())
					{
						state_.transition(stateQuit);
					}
				}
				break;
			}
			return 0;
		}


		/// <summary>
		/// 終了処理.
		/// </summary>
		private int stateQuit(int signal)
		{
			switch (signal)
			{
			case StateMachineBase.FSMBase.SIG_INIT:
				{
					// Clears enemies, bullets, blasts and the shots parented under the input
					// manager, then raises isExitGame. This state has no update work and stays as
					// it is.
					enemySpawner_.clear();
					bulletMan_.clear();
					blastMan_.clear();
					inputMan_.clear();
					isExitGame = true;
				}
				break;

			case StateMachineBase.FSMBase.SIG_FIN:
				{
				}
				break;

			case StateMachineBase.FSMBase.SIG_UPDATE:
				{
				}
				break;
			}
			return 0;
		}


		/// <summary>
		/// スコアを加算.
		/// </summary>
		public void addScore(int score)
		{
			// Points scored during the fast play-out after gunners or cities are lost are dropped.
			if (isFastLoop)
			{
				return;
			}
			scoreMan_.addScore(score);
		}


		/// <summary>
		/// 都市ボーナスを取得.
		/// </summary>
		public int getCityBounus()
		{
			if (null == stageData_) return 0;

			return stageData_.CityBounus;
		}


		/// <summary>
		/// 現在のWAVEをクリアした時のメッセージを取得.
		/// </summary>
		public string getNowWaveClearMessage()
		{
			// Uses the fixed string when there is no stage, no message array, or too few messages;
			// for example, 2 messages with WaveIndex 2 use the fallback.
			if (null == stageData_ ||
				null == stageData_.clearMessage_ ||
				stageData_.clearMessage_.Length <= enemySpawner_.WaveIndex)
			{
				return "OMEDETOU";
			}
			else
			{
				return stageData_.clearMessage_[enemySpawner_.WaveIndex];
			}
		}


		/// <summary>
		/// 疑似乱数クラス.
		/// </summary>
		public PMath.Xorshift Random
		{
			get { return random_; }
		}


		/// <summary>
		/// ゲームのUIを取得.
		/// </summary>
		public GameUI GameUI
		{
			get { return gameUI_; }
		}


		/// <summary>
		/// 弾管理クラスを取得.
		/// </summary>
		public BulletManager BulletMan
		{
			get { return bulletMan_; }
		}


		/// <summary>
		/// 爆風管理クラスを取得.
		/// </summary>
		public BlastWindManager BlastMan
		{
			get { return blastMan_; }
		}


		/// <summary>
		/// ミサイル管理クラスを取得.
		/// </summary>
		public MissileLine MissileMan
		{
			get { return missileMan_; }
		}


		/// <summary>
		/// 敵出現管理クラスを取得.
		/// </summary>
		public EnemySpawner EnemySpawn
		{
			get { return enemySpawner_; }
		}


		/// <summary>
		/// スコア管理クラスを取得.
		/// </summary>
		public ScoreManager ScoreMan
		{
			get { return scoreMan_; }
		}


		/// <summary>
		/// エフェクト管理クラスを取得.
		/// </summary>
		public EffectManager EffectMan
		{
			get { return effectMan_; }
		}


		/// <summary>
		/// スクリーンRectを取得.
		/// </summary>
		public Rect ScreenRect
		{
			get
			{
				// 画面矩形を求める.
				var screenSize = Defense.Instance.ScreenSize;

				// Centered on the origin: a 640 x 960 screen gives x -320, y -480, width 640,
				// height 960.
				return new Rect(-screenSize.x / 2, -screenSize.y / 2, screenSize.x, screenSize.y);
			}
		}


		/// <summary>
		/// 敵Rectを取得.
		/// </summary>
		public Rect EnemyRect
		{
			get
			{
				Rect rect = ScreenRect;


				Vector2 margin = Defense.Instance.assetData.enemyScreenRectMargin;

				// The margin is added to the full size and the rect is then re-centered, so each
				// side grows by half the margin. For example, 640 x 960 with margin (40, 80)
				// becomes x -340, y -520, width 680, height 1040.
				rect.width += margin.x;
				rect.height += margin.y;

				rect.x = -rect.width / 2;
				rect.y = -rect.height / 2;

				return rect;
			}
		}
	}
}
