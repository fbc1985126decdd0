/*
 * Score panel for march results. setup resets the hex score, bonus and total counters to zero and
 * hides the count animator. countup sets their targets from the march result's AdditionScore,
 * where the total is score plus bonus, and reveals the animator once the total counter catches up,
 * if the total is positive. Both steps stop early when there is no march result, and a missing
 * AdditionScore counts up to zeros.
 */
using System;
using UnityEngine;
using Common.PageLayout;
using WebApi.Decoder;
using Debug = UnityEngine.Debug;
using UI;
using Config;
using Color = UnityEngine.Color;
using Constants;
using static Extensions;
using Pages.Frame.QuestTop;
using UI.NumericText;
using UniRx;
using PMath;
using Object = UnityEngine.Object;

namespace Pages.Frame.StageResult.SubPages
{
	/// <summary>
	/// 結果.マーチスコア担当
	/// </summary>
	public class MarchScore : Score
	{
		[SerializeField]
		CountUpFx hexScore_;
		[SerializeField]
		CountUpFx hexBonus_;
		[SerializeField]
		CountUpFx hexTotal_;
		[SerializeField]
		Animator countAnim_;

		IDisposable rxHandle_;

		public override void setup ()
		{
			base.setup ();
			var btlResult = UserStatus.Instance != null ? UserStatus.Instance.btlResult?.march:null;;
			if (btlResult == null) {
				return;
			}
			hexScore_.setTargetValue(0, true);
			hexBonus_.setTargetValue(0, true);
			hexTotal_.setTargetValue(0, true);
			if (countAnim_ != null) {
				countAnim_.gameObject.SetActive(false);
			}

		}

		public override void countup ()
		{
			base.countup ();

			var btlResult = UserStatus.Instance != null ? UserStatus.Instance.btlResult?.march:null;;
			if (btlResult == null) {
				return;
			}

			long hexScore = 0, hexBonus = 0, hexTotal = 0;

			if (btlResult.AdditionScore != null) {
				hexScore = btlResult.AdditionScore.HexScore;
				hexBonus = btlResult.AdditionScore.BonusScore;
				hexTotal = hexScore + hexBonus;
			}

			hexScore_.setTargetValue(hexScore, false);
			hexBonus_.setTargetValue(hexBonus, false);
			hexTotal_.setTargetValue(hexTotal, false);

			// Polls every frame until the total counter reaches its target, then disposes itself
			// after the first match.
			rxHandle_ = Observable.EveryUpdate().Where( _ => {
				return hexTotal_.TargetValue == hexTotal_.CurrentValue;
			}).Subscribe(_ => {
				if(hexTotal_.TargetValue > 0)
				{
					if(countAnim_ != null)
					{
						countAnim_.gameObject.SetActive(true);
					}
				}
				rxHandle_.Dispose();
				rxHandle_ = null;
			}).AddTo(this.gameObject);
		}
	}
}
