/*
 * Fires OnRestartAsObservable each time a scene named "restart" finishes loading, using
 * SceneManager.sceneLoaded, which is subscribed in Awake and unsubscribed in OnDestroy.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UniRx;

/// <summary>
/// ゲームの再起動の通知: "restart" シーン（Login がアカウントを確かめられなかったときに読む）が読まれたら知らせる.
/// </summary>
public class GameRestarter : MonoBehaviour
{
	const string RESTART_SCENE_NAME = "restart";

	readonly Subject<Unit> onRestart_ = new Subject<Unit>();

	/// <summary>
	/// 再起動の通知.
	/// </summary>
	public IObservable<Unit> OnRestartAsObservable()
	{
		return onRestart_;
	}

	/// <summary>
	/// 起動時に渡されたワンタイムトークンを確かめる。この版の起動方法（Game.executeMode_g 0）ではトークンは
	/// 渡されないので、そのまま通す.
	/// </summary>
	public static IObservable<Unit> validateOneTimeToken(bool restartOnInvalid)
	{
		// Emits a single unit at once, whatever restartOnInvalid is.
		return Observable.ReturnUnit();
	}

	void Awake()
	{
		SceneManager.sceneLoaded += onSceneLoaded;
	}

	void OnDestroy()
	{
		SceneManager.sceneLoaded -= onSceneLoaded;
		// Completing the subject ends every subscriber's stream when this object is destroyed.
		onRestart_.OnCompleted();
	}

	void onSceneLoaded(Scene scene, LoadSceneMode mode)
	{
		if (scene.name == RESTART_SCENE_NAME)
		{
			onRestart_.OnNext(Unit.Default);
		}
	}
}
