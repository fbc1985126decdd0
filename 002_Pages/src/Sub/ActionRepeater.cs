/*
 * Plays a sequence of timed steps for a number of cycles, driven by manual update calls through a
 * hand-stepped coroutine. Each step's action receives a rate from 0 to 1; steps with zero time
 * fire once with 1 and do not wait.
 */
using UnityEngine;

namespace Sub
{
	public class ActionRepeater
	{
		System.Collections.IEnumerator update_;

		bool isRunning_;
		float timeCnt_;
		int cycleCnt_;
		Param[] actionParams_;

		/// <summary>
		/// A count of zero or less starts the repeater stopped.
		/// </summary>
		public ActionRepeater( int initCycle, params Param[] actionParams )
		{
			timeCnt_ = 0f;
			cycleCnt_ = initCycle;
			isRunning_ = cycleCnt_ > 0;

			actionParams_ = actionParams;

			// コルーチン用関数
			update_ = updateCore();
		}


		public bool IsRunning { get { return isRunning_; } }

		// 残りサイクル数
		public int RemainCycle { get { return cycleCnt_; } }

		// 時間を進める
		public void update( float deltaT )
		{
			if( isRunning_ ) {
				timeCnt_ += deltaT;
				if( update_ != null ) {
					// Each call runs the coroutine up to its next yield.
					update_.MoveNext();
				}
			}
		}

		// 再生位置をリセット
		public void reset()
		{
			// The clock rewinds and the sequence restarts from its first step.
			timeCnt_ = 0f;
			update_ = updateCore();
		}

		// サイクルを増減する
		public void addCycle( int addVal )
		{
			// Clamped at zero; adding cycles restarts a stopped repeater.
			cycleCnt_ += addVal;
			cycleCnt_ = Mathf.Max( 0, cycleCnt_ );

			if( cycleCnt_ > 0 ) {
				isRunning_ = true;
			}
		}

		// サイクル再生用の関数
		System.Collections.IEnumerator updateCore()
		{
			while( true ) {

				// サイクル用データ作成
				float totalTime = 0f;

				for( int t = 0; t < actionParams_.Length; ++t ) {
					if( actionParams_[t].time <= 0f ) {
						// 即座に実行
						if( actionParams_[t].action != null ) {
							actionParams_[t].action( 1f );
						}
					} else {
						while( true ) {
							// 実行
							float rate = ( timeCnt_ - totalTime ) / actionParams_[t].time;
							rate = Mathf.Min( rate, 1f );
							if( actionParams_[t].action != null ) {
								actionParams_[t].action( rate );
							}
							if( timeCnt_ >= totalTime + actionParams_[t].time ) {
								break;
							}

							// 1update処理
							yield return null;
						}
					}

					totalTime += actionParams_[t].time;
				}

				// Overflow carries into the next cycle: with totalTime 3, timeCnt 3.2 becomes 0.2.
				timeCnt_ %= totalTime;
				cycleCnt_--;
				cycleCnt_ = Mathf.Max( 0, cycleCnt_ );

				isRunning_ = cycleCnt_ > 0;

				// 1update処理
				yield return null;
			}
		}

		//--------------------------------------
		// サイクル用データ
		public struct Param
		{
			internal float time;
			internal System.Action<float> action;

			public Param( float time, System.Action<float> action )
			{
				// Negative times become 0, which makes the step instant.
				this.time = ( time < 0f ) ? 0f : time;
				this.action = action;
			}
		}
	}
}
