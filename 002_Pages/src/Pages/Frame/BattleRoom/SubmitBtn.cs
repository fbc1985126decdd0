using System;
using UnityEngine;

namespace Pages.Frame.BattleRoom
{
	/// <summary>
	/// The room's ready button: it shows "ready" or, once the player is ready, "cancel", and the host's countdown.
	/// A tap while it may not be pressed goes to onDisabledTap instead.
	/// </summary>
	public sealed class SubmitBtn : MonoBehaviourEx
	{
		[SerializeField] private UI.UIButtonEx button_;
		[SerializeField] private GameObject readyRoot_;
		[SerializeField] private GameObject cancelRoot_;
		[SerializeField] private GameObject disabledCover_;
		[SerializeField] private UI.UITextEx countLbl_;

		private BattleRoomController ctrl_;
		private Action<bool> onSubmit_;
		private Action onDisabledTap_;
		private bool isEnabled_ = true;
		private bool isOkEnabled_;

		/// <summary>onSubmit gets true when the player was ready (the tap cancels it).</summary>
		public void setup(Action<bool> onSubmit, Action onDisabledTap, BattleRoomController ctrl)
		{
			ctrl_ = ctrl;
			onSubmit_ = onSubmit;
			onDisabledTap_ = onDisabledTap;
			button_.onClick.AddListener(() =>
			{
				if (isEnabled_ && isOkEnabled_)
				{
					onSubmit_?.Invoke(ctrl_.IsReadyCheck);
				}
				else
				{
					onDisabledTap_?.Invoke();
				}
			});
		}

		public void setEnabled(bool isEnabled)
		{
			isEnabled_ = isEnabled;
		}

		/// <summary>Once a frame from the room page.</summary>
		public void update(bool isOkEnabled)
		{
			isOkEnabled_ = isOkEnabled;
			bool isReady = null != ctrl_ && ctrl_.IsReadyCheck;
			readyRoot_.SetActive(!isReady);
			cancelRoot_.SetActive(isReady);
			disabledCover_.SetActive(!(isEnabled_ && isOkEnabled_));
			float rest = null != ctrl_ && null != ctrl_.Syncr ? ctrl_.Syncr.DisplayTime : -1f;
			countLbl_.gameObject.SetActive(0f <= rest);
			if (0f <= rest)
			{
				countLbl_.text = Mathf.CeilToInt(rest).ToString();
			}
		}
	}
}
