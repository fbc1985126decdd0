/*
 * Drives the area-clear result effect with two per-frame timers. play shows the object and disarms
 * both timers. setAreaInfo fills the texts, turns on the visible animation and arms the cut-demo
 * timer, which signals OnCutDemoStartAsObservable after cutDemoStartDelay_ seconds. endAreaResult
 * turns the animation off and arms the exit timer, which calls the stored callback after outTime_.
 * A timer is idle while negative.
 */
using System;
using UniRx;
using UnityEngine;
using UI;

namespace BattleUI.Fx.AreaResult
{
	/// <summary>
	/// エリアクリアのリザルト演出。エリア情報を出してしばらくしたらカットデモ開始を通知し、
	/// endAreaResult で退場、remove で消える
	/// </summary>
	public class FxAreaResult : BattleFxBase
	{
		[SerializeField]
		UITextEx areaText_ = null;

		[SerializeField]
		UI.NumericText.Root score_ = null;

		[SerializeField]
		UITextEx time_ = null;

		[SerializeField]
		Animator anim_ = null;

		[SerializeField]
		float cutDemoStartDelay_ = 1.5f;	// エリア情報を出してからカットデモ開始まで

		[SerializeField]
		float outTime_ = 0.5f;				// 退場演出の長さ

		readonly Subject<Unit> onCutDemoStart_ = new Subject<Unit>();

		float cutDemoWait_ = -1f;
		float outWait_ = -1f;
		Action onEnd_ = null;

		public UniRx.IObservable<Unit> OnCutDemoStartAsObservable()
		{
			return onCutDemoStart_;
		}

		protected override bool play( FxParam param )
		{
			gameObject.SetActive( true );
			cutDemoWait_ = -1f;
			outWait_ = -1f;
			onEnd_ = null;
			return true;
		}

		/// <summary>
		/// エリア番号（1 始まり）・スコア・クリア時間を出す
		/// </summary>
		public void setAreaInfo( int areaNo, int lastAreaNum, int score, float clearTime )
		{
			areaText_.text = string.Format( "{0}/{1}", areaNo, lastAreaNum );
			score_.setValue( score, true );
			int sec = Mathf.FloorToInt( clearTime );
			// Whole seconds as mm:ss: 125.7 floors to 125 and shows 02:05. Minutes are not capped,
			// so 6000 seconds shows 100:00.
			time_.text = string.Format( "{0:00}:{1:00}", sec / 60, sec % 60 );
			if ( anim_ != null ) {
				anim_.SetBool( Common.AnimNHash.Visible, true );
			}
			cutDemoWait_ = cutDemoStartDelay_;
		}

		public void endAreaResult( Action onEnd )
		{
			if ( anim_ != null ) {
				anim_.SetBool( Common.AnimNHash.Visible, false );
			}
			onEnd_ = onEnd;
			outWait_ = outTime_;
		}

		public void remove()
		{
			if ( IsActive ) {
				end();
			}
		}

		void Update()
		{
			var dt = Time.deltaTime;
			// Each timer fires in the frame it first drops below zero and then stays negative, so
			// it fires once per arming.
			if ( 0f <= cutDemoWait_ ) {
				cutDemoWait_ -= dt;
				if ( cutDemoWait_ < 0f ) {
					onCutDemoStart_.OnNext( Unit.Default );
				}
			}
			if ( 0f <= outWait_ ) {
				outWait_ -= dt;
				if ( outWait_ < 0f ) {
					// The callback is cleared before it is invoked, so a call back into
					// endAreaResult can store a new one without it being wiped afterwards.
					var onEnd = onEnd_;
					onEnd_ = null;
					onEnd?.Invoke();
				}
			}
		}
	}
}
