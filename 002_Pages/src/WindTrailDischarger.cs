/*
 * Keeps a pool of TrailRenderer objects under one root and lends one to each play call. The lent
 * trail is parented to an anchor, emits, fades and is then returned. setup must be subscribed
 * first: a play before that, or one with a null anchor, completes at once with no value. Each play
 * runs on a per-frame subscription that emits one value and completes when its fade ends. stopAll
 * and Dispose end every playing trail through the shared generation_ counter and root_.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

/// <summary>
/// Plays wind trails (the streak behind a fast-moving unit or part) from a pool of trail renderers made at
/// setup: a trail follows its anchor while emitted, then fades and goes back to the pool.
/// </summary>
public sealed class WindTrailDischarger : IDisposable
{
	const int poolCount_g = 16;

	readonly Stack<TrailRenderer> pool_ = new Stack<TrailRenderer>();
	Transform root_;
	/// <summary>
	/// Bumped by stopAll; each play keeps the value it started with and begins fading once the two
	/// differ.
	/// </summary>
	int generation_;

	/// <summary>A parameter the caller may fill and hand to play; each play copies it.</summary>
	public WindTrailParam WorkParam { get; } = new WindTrailParam();

	public UniRx.IObservable<Unit> setup(Transform parent)
	{
		// Deferred, so the root and its 16 trails are made only when the returned observable is
		// subscribed.
		return Observable.Defer(() =>
		{
			root_ = new GameObject("WindTrailDischarger").transform;
			root_.SetParent(parent, false);
			for (int i = 0; i < poolCount_g; i++) pool_.Push(create());
			return Observable.ReturnUnit();
		});
	}

	public UniRx.IObservable<Unit> play(Transform anchor, Color color, Gradient gradient, float sec, CancellationToken stop)
	{
		var param = new WindTrailParam { color = color, colorGradient = gradient, duration = sec, time = 0.2f, fadeTime = 0.2f };
		return play(anchor, param, stop);
	}

	public UniRx.IObservable<Unit> play(Transform anchor, WindTrailParam param)
	{
		return play(anchor, param, default(CancellationToken));
	}

	UniRx.IObservable<Unit> play(Transform anchor, WindTrailParam src, CancellationToken stop)
	{
		var param = new WindTrailParam(src);
		return Observable.Create<Unit>(observer =>
		{
			if (anchor == null || root_ == null)
			{
				observer.OnCompleted();
				return Disposable.Empty;
			}
			// When every pooled trail is lent out, a new one is made and later pushed back as
			// well, so the pool can grow beyond poolCount_g.
			var trail = pool_.Count > 0 ? pool_.Pop() : create();
			trail.transform.SetParent(anchor, false);
			trail.transform.localPosition = Vector3.zero;
			trail.time = param.time;
			trail.widthMultiplier = param.widthMultiplier;
			if (param.widthCurve != null) trail.widthCurve = param.widthCurve;
			// Without a gradient the trail uses solid's, which keeps the given color along the
			// trail while alpha falls from color.a to 0.
			trail.colorGradient = param.colorGradient ?? solid(param.color);
			trail.Clear();
			trail.emitting = true;
			trail.gameObject.SetActive(true);

			float elapsed = 0f;
			float fadeStart = -1f;
			int generation = generation_;
			var handle = new SingleAssignmentDisposable();
			Action release = () =>
			{
				if (trail == null) return;
				trail.emitting = false;
				trail.gameObject.SetActive(false);
				if (root_ != null)
				{
					trail.transform.SetParent(root_, false);
					pool_.Push(trail);
				}
			};
			handle.Disposable = Observable.EveryUpdate().Subscribe(_ =>
			{
				elapsed += Time.deltaTime;
				if (fadeStart < 0f && (elapsed >= param.duration || stop.IsCancellationRequested || anchor == null || generation != generation_))
				{
					fadeStart = elapsed;
					trail.emitting = false;
				}
				// Release waits for the longer of fadeTime and time after emission stops, because
				// time is how long trail points last. For example, duration 1, time 0.2 and
				// fadeTime 0.2 stop emitting at about 1.0 s and release at about 1.2 s. Once root_
				// is gone, the trail is released at once and not pooled.
				if (root_ == null || (fadeStart >= 0f && elapsed - fadeStart >= Mathf.Max(param.fadeTime, param.time)))
				{
					release();
					handle.Dispose();
					observer.OnNext(Unit.Default);
					observer.OnCompleted();
				}
			});
			// Unsubscribing early stops the updates and returns the trail at once, with no fade.
			// After a normal finish the handle is already disposed, so release never runs twice.
			return Disposable.Create(() => { if (!handle.IsDisposed) { handle.Dispose(); release(); } });
		});
	}

	/// <summary>Every playing trail stops emitting and fades out.</summary>
	public void stopAll()
	{
		generation_++;
	}

	public void Dispose()
	{
		// Playing trails hang under their anchors, not the root; on their next update they see
		// root_ null and are deactivated without being pooled.
		pool_.Clear();
		if (root_ != null) UnityEngine.Object.Destroy(root_.gameObject);
		root_ = null;
	}

	TrailRenderer create()
	{
		var obj = new GameObject("WindTrail", typeof(TrailRenderer));
		obj.transform.SetParent(root_, false);
		obj.SetActive(false);
		return obj.GetComponent<TrailRenderer>();
	}

	static Gradient solid(Color color)
	{
		var g = new Gradient();
		g.SetKeys(new[] { new GradientColorKey(color, 0f), new GradientColorKey(color, 1f) },
		          new[] { new GradientAlphaKey(color.a, 0f), new GradientAlphaKey(0f, 1f) });
		return g;
	}
}
