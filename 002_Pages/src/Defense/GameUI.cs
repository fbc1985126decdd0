/*
 * Shows and hides the in-game panels and the floating combo counts. requestGameMode decides which
 * of the game-over text, wave-start text, result, quit button and wave-clear panel is visible. The
 * wave-start text also hides itself on a timer in Update, and createCombo places a popup over a
 * world position by converting it through the camera into canvas space. The first instance to wake
 * registers itself as the static Instance.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Defense
{
	/// <summary>
	/// ゲーム内表示管理クラス.
	/// </summary>
	public class GameUI : MonoBehaviour
	{
		// Camera.
		[SerializeField]
		private Camera		camera_;

		// 3DSpaceとUISpaceを変換するためのキャンバス矩形.
		[SerializeField]
		private RectTransform	canvasRect_;

		[SerializeField]
		private GameObject comboRoot_;

		[SerializeField]
		private Text gameover_;

		[SerializeField]
		private Text waveStart_;

		[SerializeField]
		private WaveClear waveClear_;

		[SerializeField]
		private Result result_;

		[SerializeField]
		private ExitBtn quitBtn_;

		private float waveStartDispTime_;

		private static GameUI	instance_g;


		public GameUI()
		{
		}


		/// <summary>
		/// Singletonアクセッサ.
		/// </summary>
		public static GameUI	Instance
		{
			get{	return instance_g;	}
		}


		/// <summary>
		/// 最初の処理.
		/// </summary>
		void Awake()
		{
			// Only the first GameUI to wake becomes Instance; later ones leave it unchanged.
			if (null == instance_g)
			{
				instance_g = this;
			}
		}


		/// <summary>
		/// 最初の処理.
		/// </summary>
		void Start()
		{
			// 初期化.
			init();
		}


		/// <summary>
		/// 削除.
		/// </summary>
		void OnDestroy()
		{
			if (null != instance_g)
			{
				instance_g = null;
			}
		}


		/// <summary>
		/// 更新.
		/// </summary>
		void Update()
		{
			// A positive timer means the wave-start text is counting down. The text is hidden when
			// the timer reaches zero, 3 s after requestDispWaveStart, unless requestGameMode
			// zeroes the timer first.
			if (waveStartDispTime_ > 0.0f)
			{
				waveStartDispTime_ -= Defense.DeltaTime;
				if (waveStartDispTime_ <= 0.0f)
				{
					waveStartDispTime_ = 0.0f;
					waveStart_.gameObject.SetActive(false);
				}
			}
		}


		/// <summary>
		/// 初期化.
		/// </summary>
		public void init()
		{
			eraseCombo();
		}


		/// <summary>
		/// 全てのコンボを消す.
		/// </summary>
		public void eraseCombo()
		{
			foreach (Transform child in comboRoot_.transform)
			{
				// Unity destroys these at the end of the frame, so the children are still present
				// for the rest of this frame.
				GameObject.Destroy(child.gameObject);
			}
		}


		/// <summary>
		/// コンボ表示を作る.
		/// </summary>
		public void createCombo(Vector3 pos, int combo, int score)
		{
			// A combo count of 0 or 1 shows no popup.
			if (combo <= 1) return;


			GameObject comboObj = (GameObject)GameObject.Instantiate(Defense.Instance.assetData.getResource<GameObject>("combo"));
			if (null == comboObj)
			{
				return;
			}
			Vector2    comboObjPos = Vector2.zero;

			// 座標変換.
			comboObj.transform.SetParent(comboRoot_.transform);
			// Converts the world position to screen pixels through camera_, then into
			// canvasRect_'s local space, so the popup sits over the world point.
			Vector2 screenPoint = RectTransformUtility.WorldToScreenPoint(camera_, pos);
			RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasRect_, screenPoint, camera_, out comboObjPos);
			comboObj.transform.localPosition	= comboObjPos;
			// SetParent keeps the world scale by changing the local scale, so the local scale is
			// reset to one here.
			comboObj.transform.localScale		= Vector3.one;

			Combo combpNumberBoard = comboObj.GetComponent<Combo>();
			if (null == combpNumberBoard)
			{
				return;
			}
			combpNumberBoard.setup(combo, score);
		}


		/// <summary>
		/// GameOver表示要求.
		/// </summary>
		public void requestGameOver()
		{
			gameover_.gameObject.SetActive(true);
		}


		/// <summary>
		/// WAVE開始表示要求.
		/// </summary>
		public void requestDispWaveStart(int nextWave)
		{
			waveStart_.text = string.Format("WAVE {0} START", nextWave);
			waveStart_.gameObject.SetActive(true);
			waveStartDispTime_ = 3.0f;
		}


		/// <summary>
		/// リザルト表示要求.
		/// </summary>
		public void requestDispResult()
		{
			result_.gameObject.SetActive(true);
		}


		/// <summary>
		/// 終了ボタンへのアクセッサ.
		/// </summary>
		public ExitBtn QuitBtn
		{
			get{	return quitBtn_;	}
		}


		/// <summary>
		/// ウェーブクリアへのアクセッサ.
		/// </summary>
		public WaveClear Waveclear
		{
			get{	return waveClear_;	}
		}


		/// <summary>
		/// ゲームのモード.
		/// </summary>
		public enum GameMode
		{
			Main,
			Wait,	// ゲーム中断.
			Result,
			GameOver,
			WaveClear,
		};


		/// <summary>
		/// UIの状態を設定.
		/// </summary>
		public bool requestGameMode(GameMode mode)
		{
			// Every mode zeroes the wave-start timer and hides that text. Main shows only the quit
			// button, Wait shows nothing, and Result, GameOver and WaveClear each show their own
			// panel.
			switch (mode)
			{
			case GameMode.Main:
				{
					gameover_.gameObject.SetActive(false);
					waveStartDispTime_	= 0.0f;
					waveStart_.gameObject.SetActive(false);
					result_.gameObject.SetActive(false);
					quitBtn_.gameObject.SetActive(true);
					waveClear_.gameObject.SetActive(false);
				}
				break;

			// ゲーム中断.
			case GameMode.Wait:
				{
					gameover_.gameObject.SetActive(false);
					waveStartDispTime_	= 0.0f;
					waveStart_.gameObject.SetActive(false);
					result_.gameObject.SetActive(false);
					quitBtn_.gameObject.SetActive(false);
					waveClear_.gameObject.SetActive(false);
				}
				break;

			case GameMode.Result:
				{
					gameover_.gameObject.SetActive(false);
					waveStartDispTime_	= 0.0f;
					waveStart_.gameObject.SetActive(false);
					result_.gameObject.SetActive(true);
					result_.setup();
					quitBtn_.gameObject.SetActive(false);
					waveClear_.gameObject.SetActive(false);
				}
				break;

			case GameMode.GameOver:
				{
					gameover_.gameObject.SetActive(true);
					waveStartDispTime_	= 0.0f;
					waveStart_.gameObject.SetActive(false);
					result_.gameObject.SetActive(false);
					quitBtn_.gameObject.SetActive(false);
					waveClear_.gameObject.SetActive(false);
				}
				break;

			case GameMode.WaveClear:
				{
					gameover_.gameObject.SetActive(false);
					waveStartDispTime_	= 0.0f;
					waveStart_.gameObject.SetActive(false);
					result_.gameObject.SetActive(false);
					quitBtn_.gameObject.SetActive(false);
					waveClear_.gameObject.SetActive(true);
				}
				break;
			}

			// Returns true for every mode, including values the switch does not list.
			return true;
		}
	}
}
