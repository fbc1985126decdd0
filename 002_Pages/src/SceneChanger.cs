/*
 * Runs one scene change at a time. process either loads the scene at once or starts a UniRx
 * coroutine that fades out, loads the scene, unloads unused resources and fades back in. subject_g
 * holds that subscription, so IsRunning stays true until it is cleared.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Fx;
using UniRx;
using System;
using System.Collections;


public static class SceneChanger {


	//	静的
	private static IDisposable subject_g = null;
	public static string LastSceneName {
		get; private set;
	}
	public static bool IsRunning { get { return null != subject_g; } }
	
	
	/// <summary>
	/// 強制リセット。
	/// </summary>
	/// <remarks>通常は使いません。</remarks>
	public static void
	reset() {
		if( null == subject_g ) {	//	進行中でなければこの関数を呼ぶ機会はない。
			return;
		}
		subject_g.Dispose();
		subject_g = null;
	}


	/// <summary>
	/// シーン遷移実行。
	/// </summary>
	/// <param name="sceneName">次のシーン名</param>
	/// <param name="fadeTime">フェード要求時間</param>
	public static bool
	process( string sceneName, float fadeTime ) {
		
		if( IsRunning ) {	//	遷移中は待機
			return false;
		}
		if( string.Empty == sceneName ) {	//	存在しないシーン
			return false;
		}
		// A zero or negative fade loads the scene synchronously and returns true, without setting
		// LastSceneName and without marking a change as running.
		if( fadeTime <= 0.0f ) {	//	瞬断
			SceneManager.LoadScene( sceneName );
			return true;
		}

		LastSceneName = SceneManager.GetActiveScene().name;	//	≠ sceneName

		// When the coroutine completes, the OnNext handler sets subject_g back to null, which lets
		// a later call start a new change.
		subject_g =
			Observable
				.FromCoroutine(
					(cancel) => {	return processSceneChange( cancel, sceneName, fadeTime );	},
					false )
				.Subscribe(
					(_) => { subject_g = null;	});
		return true;
	}


	//	内部
	private static IEnumerator
	processSceneChange( CancellationToken cancel, string sceneName, float fadeTime ) {

		//	フェードアウト。
		if( cancel.IsCancellationRequested ) {
			yield break;
		}
		var fader = ServiceLocator<Fader>.Instance;
		yield return fader.play( 1.0f, fadeTime, false );

		//	フレーム終了を待つ。
		var waitEndOfFrame = new WaitForEndOfFrame();
		// Each stage checks the token again, so the Dispose in reset stops the sequence before the
		// next stage begins.
		if( cancel.IsCancellationRequested ) {
			yield break;
		}
		yield return waitEndOfFrame;

		//	次のシーンを読み込む。
		if( cancel.IsCancellationRequested ) {
			yield break;
		}
		SceneManager.LoadScene( sceneName );
		yield return waitEndOfFrame;

		//	シーンを破棄してメモリを抜く。
		if( cancel.IsCancellationRequested ) {
			yield break;
		}
		bool isFinish = false;
		// The unload reports that it is done through this callback, and the loop checks the flag
		// once at each frame end.
		RegularGarbageCollector.unloadResources( () => {	isFinish = true;	});
		while( !isFinish ) {
			yield return waitEndOfFrame;
			if( cancel.IsCancellationRequested ) {
				yield break;
			}
		}

		//	遷移直後にフェードインさせる。
		yield return ServiceLocator<Fader>.Instance.play( 0.0f, fadeTime, false );
		
		//	正常終了。
	}
}
