/*
 * Shows the score breakdown on the stage result. setup resets every counter to zero, writes the
 * elapsed time as minutes and seconds, and hides the count-up effect. countup then sets each
 * counter's target to its score from scoreInfo and starts playEffect, which waits until the total
 * counter reaches its target. The effect is shown only when that total is above zero. setup and
 * countup both do nothing when there is no score info. OnDestroy stops playEffect if it is still
 * running.
 */
using Common;
using System.Collections;
using UI.NumericText;
using UnityEngine;

namespace Pages
{
	namespace Frame
	{
		namespace StageResult
		{
			namespace SubPages
			{
                /// <summary>
                /// スコア本体
                /// </summary>
				public class Score : MonoBehaviourEx
				{
					[SerializeField]
					private CountUpFx attack_;		// 攻撃ボーナス
					[SerializeField]
					private CountUpFx support_;     // サポートボーナス
					[SerializeField]
					private UI.UITextEx time_;			// かかった時間
					[SerializeField]
					private CountUpFx timeBonus_;   // 討伐時間ボーナス
					[SerializeField]
					private CountUpFx hpBonus_;			// 残存HP%ボーナス
					[SerializeField]
					private CountUpFx total_;			// 合計スコア

					[SerializeField]
					private Animator countUpAnim_;  // countUp演出時のエフェクトのAnimator

					// コルーチン管理用変数
					Coroutine playEffectCor_;

					public Score()
					{
					}

					/// <summary>
					/// 初期化
					/// </summary>
					public virtual void setup()
					{
						var userStatus = UserStatus.Instance;
						var scoreSet = userStatus?.btlResult?.scoreInfo;
						if (scoreSet == null)
						{
							return;
						}

						this.attack_.setTargetValue(0, true);
						this.support_.setTargetValue(0, true);
						// The time is cast to int before the division and the remainder. For
						// example, 125.7 seconds gives 125, which shows as "2:05".
						this.time_.text = string.Format("{0}:{1:00}", (int)userStatus.btlResult.totalTime / 60, (int)userStatus.btlResult.totalTime % 60);
						this.timeBonus_.setTargetValue(0, true);
						this.hpBonus_.setTargetValue(0, true);
						this.total_.setTargetValue(0, true);

						if(this.countUpAnim_ != null)
						{
							this.countUpAnim_.gameObject.SetActive(false);
						}
					}

					/// <summary>
					/// カウントアップ
					/// </summary>
					public virtual void countup()
					{
						var userStatus = UserStatus.Instance;
						var scoreSet = userStatus?.btlResult?.scoreInfo;
						if (scoreSet == null)
						{
							return;
						}

						this.attack_.setTargetValue(scoreSet.DefeatPoint, false);
						this.support_.setTargetValue(scoreSet.SupportPoint, false);
						this.timeBonus_.setTargetValue(scoreSet.TimeBonusPoint, false);
						this.hpBonus_.setTargetValue(scoreSet.HPBonusPoint, false);
						this.total_.setTargetValue(scoreSet.Point, false);

						// CoroutineでCountUpの完了を待機し、エフェクトを起動する
						playEffectCor_ = StartCoroutine(playEffect());
					}

					// カウントアップが終了したらエフェクトを起動する
					IEnumerator playEffect()
					{
						// The loop checks every frame until the total counter reaches its target.
						while (total_.TargetValue != total_.CurrentValue)
						{
							// MEMO
							// スコアが0点の可能性もあるため、Count数値の変化開始以降は、
							// 指定したスコアにCount数値が変わるのを待つ必要がある。
							yield return null;
						}

						// 0点は演出を行わない
						if (total_.TargetValue > 0)
						{
							if (countUpAnim_ != null)
							{
								countUpAnim_.gameObject.SetActive(true); // Countが終了したらエフェクトを起動
							}
						}

						// Clearing the handle keeps OnDestroy from stopping a coroutine that has
						// already ended.
						playEffectCor_ = null;
						yield break;
					}
				
					// コルーチン強制停止
					private void OnDestroy()
					{
						// Stops the count-up wait if the object is destroyed before the total
						// finishes counting.
						if (playEffectCor_ != null)
						{
							StopCoroutine(playEffectCor_);
							playEffectCor_ = null;
						}
					}
				}
			}
		}
	}
}
