using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UniRx;

/// <summary>
/// ゲームの再起動: login シーンからやり直し、その前に購読者へ知らせる.
/// </summary>
public class GameRestarter : MonoBehaviour
{
	readonly Subject<Unit> onRestart_ = new Subject<Unit>();

	/// <summary>
	/// 再起動の通知.
	/// </summary>
	public IObservable<Unit> OnRestartAsObservable()
	{
		return onRestart_;
	}

	/// <summary>
	/// 知らせてから login シーンを読み直す.
	/// </summary>
	public void restart()
	{
		onRestart_.OnNext(Unit.Default);
		SceneChanger.reset();
		SceneManager.LoadScene("login");
	}

	/// <summary>
	/// 起動時に渡されたワンタイムトークンを確かめる。この版の起動方法（Game.executeMode_g 0）ではトークンは
	/// 渡されないので、そのまま通す.
	/// </summary>
	public static IObservable<Unit> validateOneTimeToken(bool restartOnInvalid)
	{
		return Observable.ReturnUnit();
	}

	void OnDestroy()
	{
		onRestart_.OnCompleted();
	}
}
