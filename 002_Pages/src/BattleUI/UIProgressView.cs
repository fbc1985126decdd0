/*
 * Shows how far the current area's finish condition has progressed, either as a remaining/total
 * target count or as a bar that fills over time. Update looks up Battle.Instance, its AreaMan, the
 * FinishCondition and its ProgressInfo, stopping for the frame at the first null, and caches the
 * result in info_. Every later frame calls setType, then setValue. setValue reads the roots'
 * activeSelf, so setType has to run first.
 */
using UnityEngine;
using UnityEngine.UI;
using UI;

namespace BattleUI
{
	/// <summary>
	/// エリアの達成度表示UI.
	/// </summary>
	public class UIProgressView : MonoBehaviour
	{
		[SerializeField]
		GameObject breakRoot_;
		[SerializeField]
		UI.NumericText.Root restNum_;
		[SerializeField]
		UI.NumericText.Root totalNum_;

		[SerializeField]
		GameObject progressRoot_;
		[SerializeField]
		BarAnimBase bar_;



		AreaFinishCondition.RuleType type_;
		AreaFinishCondition.ProgressInformation info_ = null;



		/// <summary>
		/// Both roots stay hidden until setType switches one on for a new rule type.
		/// </summary>
		void Awake()
		{
			breakRoot_.SetActive(false);
			progressRoot_.SetActive(false);
		}


		void Update()
		{
			// Once info_ is cached, the lookup chain and the IsinBattle check are skipped on every
			// later frame.
			if (info_ == null) {
				if (Battle.Instance == null || !Battle.Instance.IsinBattle) {
					return;
				}
				AreaManager areaMan = Battle.Instance.AreaMan;
				if (areaMan == null) {
					return;
				}
				AreaFinishCondition condition = areaMan.FinishCondition;
				if (condition == null) {
					return;
				}
				AreaFinishCondition.ProgressInformation info = condition.ProgressInfo;
				if (info == null) {
					return;
				}
				info_ = info;
			}

			setType(info_.RuleType, info_.DestroyTargetNum);

			setValue(info_);
		}



		void setType(AreaFinishCondition.RuleType type, int destroyNum) {
			// Runs SetActive only when the rule changes. A TargetDestroy rule with a single target
			// shows neither root.
			if (type_ == type) {
				return;
			}
			type_ = type;
			breakRoot_.SetActive(type_ == AreaFinishCondition.RuleType.TargetDestroy && 1 < destroyNum);
			progressRoot_.SetActive(type_ == AreaFinishCondition.RuleType.AllDestroy);
		}


		void setValue(AreaFinishCondition.ProgressInformation info) {

			if (breakRoot_.activeSelf) {
				if (restNum_ != null) {
					// Remaining is targets minus destroyed, clamped to the range 0 to the total.
					// For example, 5 targets with 2 destroyed gives 3, and 7 destroyed gives 0.
					int num = Mathf.Clamp( info.DestroyTargetNum - info.DestroyTargetCount, 0, info.DestroyTargetNum );
					if( restNum_.Value != num ) {
						restNum_.setValue( num, true );
					}
				}
				if (totalNum_ != null) {
					int num = Mathf.Abs(info.DestroyTargetNum);
					if (totalNum_.Value != num) {
						totalNum_.setValue(num, true);
					}
				}
			}


			if (progressRoot_.activeSelf) {
				if (bar_ != null) {
					float rate = bar_.Ratio;
					//最終値と同じなら更新をスキップ
					if (rate == info_.NormalizeRatio) {
						return;
					}

					//値変化を楽に
					float subrate = (info_.NormalizeRatio - rate) * 0.3f;
					if (0.005f < subrate) {
						float val = subrate + rate;
						bar_.setRatio(val);
					}
					else {
						bar_.setRatio(info.NormalizeRatio);
					}
				}
			}
		}
	}
}
