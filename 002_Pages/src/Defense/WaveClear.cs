/*
 * Plays the wave clear display through a two-state machine. requestStartDisp switches from the
 * idle state to the display state. On its init signal that state computes the city bonus, fills in
 * the texts and starts a waitTime_ countdown. On each update signal it counts down, and once the
 * count reaches zero it adds the bonus to the score, clears IsRunning and returns to idle. Callers
 * poll IsRunning to learn when the display has finished.
 */
using StateMachineBase;
using UnityEngine;
using UnityEngine.UI;

namespace Defense
{
	/// <summary>
    /// ・WAVEクリア演出
    /// </summary>
    public class WaveClear : MonoBehaviour
    {
		/// <summary>
		/// WAVEクリアテキスト
		/// </summary>
		[SerializeField]
		private UnityEngine.UI.Text title_;

		/// <summary>
		/// ボーナスルートオブジェクト
		/// </summary>
		[SerializeField]
		private RectTransform bounusRoot_;

		/// <summary>
		/// BOUNUSテキスト
		/// </summary>
		[SerializeField]
		private UnityEngine.UI.Text rate_;

		/// <summary>
		/// POINTテキスト
		/// </summary>
		[SerializeField]
		private UI.NumericText.Root point;

		/// <summary>
		/// メッセージ
		/// </summary>
		[SerializeField]
		private UnityEngine.UI.Text message_;
		/// <summary> 演出完了後の間隔 </summary>
		[SerializeField]
		private float waitTime_;

		/// <summary> 実行中フラグ </summary>
		private bool isRunning_ = false;

		/// <summary> ステート推移の残り時間 </summary>
		private float stateTime_;
		/// <summary> 基地ボーナスポイント </summary>
		private int cityBounus_;

		/// <summary>
		/// Created at field initialisation, so Awake can already put it into the idle state.
		/// </summary>
		private MyFSM stat_ = new MyFSM();

		public bool IsRunning
		{
			get {
				return isRunning_;
			}
		}

		#region ステートマシン
		class MyFSM : FSMBase
		{
		}
		#endregion

		#region ユニティ関数
		void Awake()
		{
			stat_.transition(stateNone);
		}

		void Update()
		{
			stat_.update();
		}
		#endregion

		/// <summary>
		/// 演出開始
		/// </summary>
		public void requestStartDisp()
		{
			isRunning_ = true;
			stat_.transition(stateDisp);
		}

		#region ステートマシンイベント
		/// <summary>
		/// 何もないステート
		/// </summary>
		private int stateNone(int signal)
		{
			switch (signal)
			{
			case FSMBase.stInit:
				break;
			case FSMBase.stEnter:
				break;
			case FSMBase.stUpdate:
				break;
			}
			return 0;
		}

		/// <summary>
		/// WAVEクリア表示中
		/// </summary>
		private int stateDisp(int signal)
		{
			switch (signal)
			{
				case FSMBase.stInit:
				{
					isRunning_ = true;

					// ボーナス
					var num = GameManager.Instance.BulletMan.geCitiesCount();
					// Example: 3 surviving cities at a bonus of 1000 each give 3000, shown as X3
					// and 3000 points.
					cityBounus_ = num * GameManager.Instance.getCityBounus();

					// WAVEテキスト設定
					var wn = GameManager.Instance.EnemySpawn.WaveIndex + 1;
					title_.text = string.Format("WAVE {0} CLEAR", wn);
					rate_.text = string.Format("X{0}", num.ToString());
					point.setValue(cityBounus_);
					message_.text = GameManager.Instance.getNowWaveClearMessage();

					stateTime_ = waitTime_;
				}
				break;
				case FSMBase.stUpdate:
				{
					stateTime_ -= Defense.DeltaTime;
					if (stateTime_ <= 0)
					{
						// ポイント加算
						GameManager.Instance.addScore(cityBounus_);

						isRunning_ = false;
						stat_.transition(stateNone);
					}
				}
				break;
			}
			return 0;
		}
		#endregion
    }
}
