namespace Scenario {
using System;
using System.Collections;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Ending title: shows a message for some seconds (fading in and out over the canvas group), then hides it.
/// </summary>
public class EffectiveTitle : MonoBehaviour {
	private const float FADE_SEC = 0.5f;

	public IDisposable AnimHandle { get; set; }

	/// <summary>Sends once when the title has gone again.</summary>
	public UniRx.IObservable<Unit> play(string msg, float sec) {
		return Observable.FromCoroutine(() => playing(msg, sec));
	}

	private IEnumerator playing(string msg, float sec) {
		var text = GetComponentInChildren<Text>(true);
		var group = GetComponentInChildren<CanvasGroup>(true);
		if(null != text) {
			text.text = Util.convMessage(msg);
		}
		gameObject.SetActive(true);
		for(float t = 0f; t < sec; t += Time.deltaTime) {
			if(null != group) {
				group.alpha = Mathf.Clamp01(Mathf.Min(t, sec - t) / FADE_SEC);
			}
			yield return null;
		}
		gameObject.SetActive(false);
	}
}
}
