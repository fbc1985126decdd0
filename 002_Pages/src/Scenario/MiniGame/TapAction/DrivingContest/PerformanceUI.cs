using System;
using UnityEngine;
using UnityEngine.UI;

namespace Scenario.MiniGame.TapAction.DrivingContest
{
	/// <summary>
	/// The shot number and the best distance with its rank, shown during play.
	/// </summary>
	public class PerformanceUI : MonoBehaviourEx
	{
		[SerializeField] private Text shotNumber_ = null;
		[SerializeField] private Text score_ = null;

		private Func<string, string> getMsg_;

		public void setMsg(Func<string, string> getMsg)
		{
			getMsg_ = getMsg;
		}

		/// <summary>idx counts from 0.</summary>
		public void setShotNumber(int idx)
		{
			shotNumber_.text = string.Format("{0}/{1}", Mathf.Min(idx + 1, Body.PLAY_COUNT), Body.PLAY_COUNT);
		}

		public void setScore(ScoreEvaluation evl, PlayPrm[] prms)
		{
			score_.text = format(getMsg_, evl, prms);
		}

		/// <summary>"best distance (rank text)"; the rank text is the message "rank" plus the rank.</summary>
		public static string format(Func<string, string> getMsg, ScoreEvaluation evl, PlayPrm[] prms)
		{
			string rank = (null != getMsg) ? getMsg("rank" + evl.getRank(PlayPrm.getMaxEvaluation(prms))) : null;
			return string.Format("{0:0.0} {1}", PlayPrm.getMaxScore(prms), rank);
		}
	}
}
