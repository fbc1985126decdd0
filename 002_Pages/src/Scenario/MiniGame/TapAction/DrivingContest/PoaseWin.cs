/*
 * The driving contest's pause button and window. The window's active flag is the only pause state,
 * and refresh fills the score text through the message lookup given by setMsg.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Scenario.MiniGame.TapAction.DrivingContest
{
	/// <summary>
	/// The pause button and window: while open the game stops (IsPoase); its skip button ends the game.
	/// </summary>
	public class PoaseWin : MonoBehaviourEx
	{
		[SerializeField] private Button poaseBtn_ = null;
		[SerializeField] private GameObject win_ = null;
		[SerializeField] private Button resumeBtn_ = null;
		[SerializeField] private Button skipBtn_ = null;
		[SerializeField] private Text score_ = null;

		private Func<string, string> getMsg_;

		public bool IsPoase { get { return win_.activeSelf; } }

		public void setup(Action onSkip)
		{
			win_.SetActive(false);
			poaseBtn_.onClick.AddListener(() => win_.SetActive(true));
			resumeBtn_.onClick.AddListener(() => win_.SetActive(false));
			// The window is closed before onSkip runs, so IsPoase is already false inside that
			// callback.
			skipBtn_.onClick.AddListener(() => { win_.SetActive(false); onSkip(); });
		}

		public void setMsg(Func<string, string> getMsg)
		{
			getMsg_ = getMsg;
		}

		public void showBtn(bool b)
		{
			poaseBtn_.gameObject.SetActive(b);
		}

		public void refresh(ScoreEvaluation evl, PlayPrm[] prms)
		{
			// getMsg_ is null until setMsg runs, so setMsg must come before refresh.
			score_.text = PerformanceUI.format(getMsg_, evl, prms);
		}
	}
}
