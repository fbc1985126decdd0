using UnityEngine;
using UI;
using System;
using UniRx;

namespace Scenario.MiniGame.DragAction.Nadenade
{
	/// <summary>
	/// H矯正ゲージ
	/// </summary>
	public class Gauge : MonoBehaviourEx {
		[SerializeField]
		private float fadeInDuration_ = 0.25f;		//フェード時間
		[SerializeField]
		private GameObject gaugeObj_;				//ゲージ全体
		[SerializeField]
		private GameObject gaugeRectObj_;			//ゲージ下部
		[SerializeField]
		private RectTransform areaRect_;			//ゲージ肌色部分
		[SerializeField]
		private RectTransform gaugeRect_;			//ゲージ
		[SerializeField]
		private CanvasGroup cg_;					//背景
		[SerializeField]
		private CanvasGroup iconCg_;				//ゲージのアイコン
		[SerializeField]
		private GameObject particleObj_;				//親パーティクル

		private SerialDisposable closeDisp_ = new SerialDisposable();

		private bool isVisible_;
		private float timeCnt_;

		/// <summary>
		/// フェードインアウト 
		/// </summary>
		public void update(float dt)
		{
			//フェードインアウト
			float alpha = 0f;

			if (isVisible_)
			{
				// timeCnt_ restarts at 0 on each visibility change. With the 0.25 s default, the
				// fade-in reaches full alpha after 0.25 s.
				alpha = Mathf.Clamp01(timeCnt_ / fadeInDuration_);
			}
			else
			{
				alpha = Mathf.Clamp01((1f - timeCnt_) / fadeInDuration_);
			}

			timeCnt_ += dt;
			cg_.alpha = alpha;

			//ゲージが下いっぱいに行ったら
			if (gaugeRect_.sizeDelta.y <= 0){
				gaugeRectObj_.SetActive(false);
			}
			else{
				gaugeRectObj_.SetActive(true);
			}
		}



		/// <summary>
		/// ゲージ全体の非表示
		/// </summary>
		/// <param name="active"></param>
		public void setActive(bool active){
			gaugeObj_.SetActive(active);
		}



		/// <summary>
		/// ビジブル
		/// </summary>
		/// <param name="vis"></param>
		public void setVisible(bool vis)
		{
			if(isVisible_ != vis){
				timeCnt_ = 0;
				isVisible_ = vis;
			}
		}

		/// <summary>
		/// 数値設定
		/// </summary>
		/// <param name="percentage"></param>
		public void setValue(float percentage)
		{
			//アイコンの色濃度
			iconCg_.alpha = percentage;
			// The fill height is a fraction of the area height, so percentage is expected in 0..1.
			// 0.5 fills half the area.
			gaugeRect_.offsetMax = new Vector2(0f, areaRect_.sizeDelta.y * percentage);
		}


		/// <summary>
		/// パーティクル再生
		/// </summary>
		/// <param name="play"></param>
		public void setParticle(bool play){
			particleObj_.SetActive(play);
		}



		/// <summary>
		/// 時間たったら終了
		/// </summary>
		/// <param name="time"></param>
		public void close(float time)
		{
			//一定時間！ビジブル
			closeDisp_.Disposable = Observable
			.ReturnUnit()
			.TakeUntilDestroy(gameObject)
			.Delay(System.TimeSpan.FromSeconds(time))
			.Subscribe(_ =>
			    {
			    },
			    () =>
			    {
			        //ビジブルにして消す
			        setVisible(false);
			    });
		}



		/// <summary>
		/// 初期化
		/// </summary>
		public void setup(){
			//パーティクルを非表示
			particleObj_.SetActive(false);
			setVisible(true);		                   //フェードイン
			gaugeRectObj_.SetActive(false);                   //ゲージ下部を非表示
			gaugeObj_.SetActive(false);			   //ゲージ全体を非表示
		}
	}
}
