/*
 * Shows a modal error dialog over a captured image of the screen and reports which button closed
 * it. create captures the frame buffer, loads the prefab from Resources, and emits once when OK is
 * pressed, destroying the dialog at that point. IsValid is true from creation until a button
 * closes the dialog.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

/// <summary>
/// エラー時の再開ダイアログ。背景に直前の画面を敷き、ボタンが押されるまで残る。
/// </summary>
public class GameRestarterDialog : MonoBehaviour
{
	const string PrefabPath = "ErrorDialog/ErrorRestartGameDialog";

	/// <summary>
	/// ダイアログが出ている間true。ボタンが押されるとfalseに戻る。
	/// </summary>
	public static bool IsValid { get; set; }

	[SerializeField]
	Text message_ = null;
	[SerializeField]
	RawImage background_ = null;
	[SerializeField]
	Button okButton_ = null;
	[SerializeField]
	Button cancelButton_ = null;

	Action okCallback_;
	Action cancelCallback_;
	bool closed_;

	/// <summary>
	/// 画面を取り込んでからダイアログを出し、OKが押されたら閉じて完了する。
	/// </summary>
	public static IObservable<Unit> create(string msg)
	{
		// The dialog is built only after the capture yields its texture, which becomes the
		// background image.
		return Fx.CapturerFrameBuffer.capturer().SelectMany(tex => Observable.Create<Unit>(obs => {
			IsValid = true;
			var go = Instantiate(Resources.Load(PrefabPath)) as GameObject;
			// Only an OK callback is passed, so the cancel button stays hidden.
			go.GetComponent<GameRestarterDialog>().show(msg, tex, () => {
				Destroy(go);
				obs.OnNext(Unit.Default);
				obs.OnCompleted();
			});
			return Disposable.Empty;
		}));
	}

	/// <summary>
	/// cancelCallbackを渡すとキャンセルボタンも出る。
	/// </summary>
	public void show(string msg, Texture tex = null, Action okCallback = null, Action cancelCallback = null)
	{
		okCallback_ = okCallback;
		cancelCallback_ = cancelCallback;
		closed_ = false;
		if (message_ != null) {
			message_.text = msg;
		}
		if (background_ != null) {
			background_.texture = tex;
			// With no texture, the background image is hidden rather than left blank.
			background_.gameObject.SetActive(tex != null);
		}
		if (okButton_ != null) {
			okButton_.onClick.AddListener(onOk);
		}
		if (cancelButton_ != null) {
			cancelButton_.gameObject.SetActive(cancelCallback != null);
			cancelButton_.onClick.AddListener(onCancel);
		}
		gameObject.SetActive(true);
	}

	void onOk()
	{
		close(okCallback_);
	}

	void onCancel()
	{
		close(cancelCallback_);
	}

	void close(Action callback)
	{
		// 二度押しは無視する
		if (closed_) {
			return;
		}
		// Set before the callback runs, so a second press returns early. close does not hide the
		// dialog itself; on the create path, the OK callback destroys it.
		closed_ = true;
		IsValid = false;
		if (callback != null) {
			callback();
		}
	}
}
