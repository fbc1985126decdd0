using System.Collections.Generic;
using UnityEngine;
using UniRx;

/// <summary>
/// Makes a gear part blink: the main colour of its renderers' materials flashes to the given
/// colour and back, BLINK_SEC a flash, for the given time, then goes back to what it was.
/// </summary>
public class UnitGearBlinkCtrl
{
	/// <summary>Seconds of one flash (on and off).</summary>
	private const float BLINK_SEC = 0.2f;
	private static int color_g = 0;

	private List<Renderer> renderers_ = new List<Renderer>();
	private Dictionary<Material, Color> baseColors_ = new Dictionary<Material, Color>();

	public UnitGearBlinkCtrl(List<Renderer> renderers)
	{
		if (0 == color_g) { color_g = Shader.PropertyToID("_Color"); }
		if (null != renderers) { renderers_.AddRange(renderers); }
	}

	/// <summary>Blinks for sec seconds; sends one value and completes when done. Disposing stops it at once.</summary>
	public IObservable<Unit> play(Color color, float sec)
	{
		return Observable.Create<Unit>(observer => {
			float elapsed = 0.0f;
			begin();
			var frames = Observable.EveryUpdate().Subscribe(_ => {
				if (sec <= elapsed) {
					end();
					observer.OnNext(Unit.Default);
					observer.OnCompleted();
					return;
				}
				bool on = Mathf.Repeat(elapsed, BLINK_SEC) < BLINK_SEC * 0.5f;
				foreach (var kv in baseColors_) {
					if (null != kv.Key) { kv.Key.SetColor(color_g, on ? color : kv.Value); }
				}
				elapsed += Time.deltaTime;
			});
			return Disposable.Create(() => { frames.Dispose(); end(); });
		});
	}

	private void begin()
	{
		if (0 < baseColors_.Count) { return; }
		foreach (var renderer in renderers_) {
			if (null == renderer) { continue; }
			foreach (var material in renderer.materials) {
				if (null != material && material.HasProperty(color_g)) { baseColors_[material] = material.GetColor(color_g); }
			}
		}
	}

	private void end()
	{
		foreach (var kv in baseColors_) {
			if (null != kv.Key) { kv.Key.SetColor(color_g, kv.Value); }
		}
		baseColors_.Clear();
	}
}
