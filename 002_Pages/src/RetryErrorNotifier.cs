/*
 * Shows a game-restart error dialog when the network Client or the Loader reports a failure. Start
 * registers onError with both, and onError picks the message text and waits on the dialog. A click
 * closes the dialog and resumes the paused services through a small state machine.
 */
using UnityEngine;
using System.Collections;
using UniRx;
using IO;
using Fx;
using PMath;
using WebApi;
using System;


public class RetryErrorNotifier : MonoBehaviour
{
	ErrorDialogState state_;

	GameObject dialog_;

	void Start()
	{
		state_ = new ErrorDialogState();

		ServiceLocator<Client>.Instance.setDisconnectNotifer(new Client.DisconnectNotifer(this.onError));
		ServiceLocator<Loader>.Instance.setDisconnectNotifer(new Client.DisconnectNotifer(this.onError));
	}

	IEnumerator onError(bool isDisconnect, string errorMsg)
	{
		this.enabled = true;
		var msgTbl = Singleton<ErrorMessageTableAccessor>.Instance;
		var msg = string.Empty;
		// An error of "lackOfDislSpace:120" fills the table's disk-space text with "120"; without
		// a ':' part, msg stays empty.
		if(!string.IsNullOrEmpty(errorMsg) && errorMsg.StartsWith("lackOfDislSpace"))
		{
			var diskMsg = msgTbl.getMessage("ERROR_MSG_LACK_OF_DISKSPACE");
			var nums = errorMsg.Split(':');
			if(nums.Length > 1)
			{
				msg = string.Format(diskMsg, nums[1]);
			}
		}
		else
		{
			// A non-empty message is shown as is only for non-disconnect errors; otherwise the
			// table text for timeout or disconnect is used.
			msg = !string.IsNullOrEmpty(errorMsg)
					&& !isDisconnect ? errorMsg
					: msgTbl.getMessage(!isDisconnect ? "ERROR_MSG_TIMEOUT" : "ERROR_MSG_NETWORKDISCONNECT");
		}
		createErrorDialog(msg);
		while(GameRestarterDialog.IsValid)
		{
			yield return null;
		}

		if(isDisconnect)
		{
			// After a disconnect the coroutine waits three more seconds; AddTo ties the timer to
			// this GameObject.
			var wait = Observable.Timer(TimeSpan.FromSeconds(3)).ToYieldInstruction().AddTo(gameObject);
			while(!wait.IsDone)
			{
				yield return null;
			}
		}
	}

	void createErrorDialog(string msg)
	{
		// Only one dialog at a time: while one is open, a later error shows nothing new.
		if(GameRestarterDialog.IsValid)
		{
			return;
		}

		GameRestarterDialog.IsValid = true;

		// Services are paused and the state machine enters wait only once the screen capture
		// arrives, before the dialog is created.
		Fx.CapturerFrameBuffer.capturer().Subscribe(
			tex => {
				ServiceLocator<ServiceLocatorRoot>.Instance.pause();

				state_.onError();

				dialog_ = Instantiate(Resources.Load("ErrorDialog/ErrorRestartGameDialog")) as GameObject;
				dialog_.GetComponent<GameRestarterDialog>().show(msg, tex, new System.Action(this.onClick));
			});
	}

	public void onClick()
	{
		var dialog = dialog_;
		Observable.NextFrame().Subscribe(
			_ => {
				Destroy(dialog);
			});
		dialog_ = null;

		state_.onClick();
	}

	class ErrorDialogState : StateMachineBase.FSMBase
	{
		// error時の結果を受け取るまで止まる。
		int wait(int signal)
		{
			if(signal >= 0) {
				// ボタンが押された
				ServiceLocator<ServiceLocatorRoot>.Instance.play();
				this.exit();
			}

			return 0;
		}

		public void onError()
		{
			// onClick sends signal 0 to wait, which resumes services and leaves the state.
			transition(wait);
		}

		public void onClick()
		{
			call(0);
		}
	}

}
