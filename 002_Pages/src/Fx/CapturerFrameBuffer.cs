/*
 * Wraps a coroutine in an observable that, at the end of the current frame, copies the whole
 * screen into a new Texture2D and emits it once before completing. Each subscription runs its own
 * coroutine, and a cancelled subscription skips the capture.
 */
using System.Collections;
using UniRx;
using UnityEngine;

namespace Fx {
/// <summary>フレームバッファ内の描画結果をキャプチャするためのユーティリティ</summary>
public static class CapturerFrameBuffer {
	/// <summary>フレームバッファをキャプチャ</summary>
	public static IObservable<Texture> capturer()
	{
		return Observable.Create<Texture>(delegate(IObserver<Texture> obs) {
			return Observable.FromCoroutine<Texture>(capturerImpl).Subscribe(obs);
		}
		);
	}
	//-----------------------------------------------------------
	static IEnumerator capturerImpl(IObserver<Texture> obs, CancellationToken cancel)
	{
		// Waiting until the frame has finished rendering lets ReadPixels copy the completed image.
		yield return new WaitForEndOfFrame();//フレーム終わりまで待つ
		if(cancel.IsCancellationRequested)
			yield break;
		Texture2D texture = new Texture2D(Screen.width, Screen.height);
		texture.filterMode = FilterMode.Bilinear;
		texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		texture.Apply();
		
		obs.OnNext(texture);
		obs.OnCompleted();
	}
}
}
