using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using Common.Avatar;

/// <summary>
/// Makes a model shine: its materials' rim colour pulses with the given colour until the shine is
/// stopped or its time is up, then goes back to what it was.
/// </summary>
public class UnitShiningCtrl : IDisposable
{
	/// <summary>A stop handle to make a CancellationToken from; reset makes it usable again.</summary>
	public class StopDisposable : ICancelable
	{
		public bool IsDisposed { get; private set; }

		public StopDisposable(bool isDisposed)
		{
			IsDisposed = isDisposed;
		}

		public void Dispose() { IsDisposed = true; }

		public void reset() { IsDisposed = false; }
	}

	/// <summary>Seconds of one pulse of the shine.</summary>
	private const float PULSE_SEC = 0.5f;
	private static int rimColor_g = 0;

	private List<Material> materials_ = new List<Material>();
	private Dictionary<Material, Color> baseColors_ = new Dictionary<Material, Color>();
	private SerialDisposable playing_ = new SerialDisposable();

	public void setup(AliceAvatarProvider provider)
	{
		setup(provider.gameObject, provider.Materials, provider.Renderers);
	}

	public void setup(GameObject owner, List<Material> materials, List<Renderer> renderers)
	{
		if (0 == rimColor_g) { rimColor_g = Shader.PropertyToID("_RimColor"); }
		materials_.Clear();
		if (null != materials) { materials_.AddRange(materials); }
	}

	/// <summary>Shines until the token is cancelled.</summary>
	public IObservable<Unit> play(Color color, CancellationToken cancellationToken)
	{
		return shine(color, elapsed => cancellationToken.IsCancellationRequested);
	}

	/// <summary>Shines for interval seconds.</summary>
	public IObservable<Unit> play(Color color, float interval)
	{
		return shine(color, elapsed => interval <= elapsed);
	}

	private IObservable<Unit> shine(Color color, Func<float, bool> isEnd)
	{
		return Observable.Create<Unit>(observer => {
			float elapsed = 0.0f;
			begin();
			var frames = Observable.EveryUpdate().Subscribe(_ => {
				if (isEnd(elapsed)) {
					end();
					observer.OnNext(Unit.Default);
					observer.OnCompleted();
					return;
				}
				float wave = 0.5f - 0.5f * Mathf.Cos(elapsed * Mathf.PI * 2.0f / PULSE_SEC);
				setColor(color, wave);
				elapsed += Time.deltaTime;
			});
			playing_.Disposable = frames;
			return Disposable.Create(() => { frames.Dispose(); end(); });
		});
	}

	private void begin()
	{
		if (0 < baseColors_.Count) { return; }
		foreach (var material in materials_) {
			if (null != material && material.HasProperty(rimColor_g)) { baseColors_[material] = material.GetColor(rimColor_g); }
		}
	}

	private void setColor(Color color, float rate)
	{
		foreach (var kv in baseColors_) {
			if (null != kv.Key) { kv.Key.SetColor(rimColor_g, Color.Lerp(kv.Value, color, rate)); }
		}
	}

	private void end()
	{
		foreach (var kv in baseColors_) {
			if (null != kv.Key) { kv.Key.SetColor(rimColor_g, kv.Value); }
		}
		baseColors_.Clear();
	}

	public void Dispose()
	{
		playing_.Dispose();
		end();
		materials_.Clear();
	}
}
