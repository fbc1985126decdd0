/*
 * Runs periodic memory cleanup and an on-demand heavy unload on UniRx coroutines. setAutoExec
 * starts two loops, at most one of each: every 15 seconds one flushes the asset cache if one is
 * registered and then runs Resources.UnloadUnusedAssets, and every 60 seconds the other runs a
 * generation-0 collection. Both loops idle while auto exec is off. unloadResources runs one heavy
 * unload at a time, pausing auto exec while it runs and firing all queued callbacks when it
 * completes.
 */
using System;
using System.Collections;
using Diagnostics;
using UniRx;
using UnityEngine;

//-----------------------------------------------
/// <summary>
/// 定期的にGarbage Collectorを実行するだけのコンポーネント
/// </summary>
public static class RegularGarbageCollector
{
	/// <summary>
	/// Gate that both loops read through IsAutoExec; unloadResources clears it for the length of an
	/// unload.
	/// </summary>
	static bool				isAutoExec_g			= false;
	/// <summary>
	/// The completion handlers reset these subscriptions to null, so a later setAutoExec call can
	/// start a fresh loop.
	/// </summary>
	static IDisposable		unloadBundleSubject_g	= null;
	static IDisposable		gcCollectSubject_g		= null;
	static IDisposable		onUnloadResourcesSubject_g=null;
	static Action			unloadResourcesCB_g		=null;
	/// <summary>
	/// True only while an unload started by unloadResources is still in progress.
	/// </summary>
	public static bool IsRunning		{get{return (null != onUnloadResourcesSubject_g);}}
	public static bool IsAutoExec		{get{return isAutoExec_g;}}


	//------------------------------------------
	public static void setAutoExec(bool isAutoExec)
	{
		// Turning auto off does not stop the running coroutines; both loops idle until auto is on
		// again.
		isAutoExec_g = isAutoExec;
		// Loops are only started here; the null checks stop a second copy of a loop that is
		// already running.
		if (isAutoExec)
		{
			//------------------------------------------
			if (null == unloadBundleSubject_g)
			{
				unloadBundleSubject_g = Observable
				.FromCoroutine(unloadBundle, false)
				.Subscribe(
					_=> {},
					_=> {},
					() => {unloadBundleSubject_g = null;}
				);
			}


			//------------------------------------------
			if (null == gcCollectSubject_g)
			{
				gcCollectSubject_g = Observable
				.FromCoroutine(gcCollect, false)
				.Subscribe(
					_ => {},
					_ => {},
					() => {gcCollectSubject_g = null;}
				);
			}
		}
	}


	//------------------------------------------
	public static IObservable<Unit> unloadResources()
	{
		return Observable.Create<Unit>(
			(obs)=>
			{
				// If an unload is already running, this subscriber joins it and completes when
				// that run ends.
				unloadResources(()=> {obs.OnNext(Unit.Default);obs.OnCompleted();});
				return Disposable.Empty;
			}
		);
	}
	/// <summary>
	/// Builds the same sequence as unloadResources(), completing after a single unload.
	/// </summary>
	public static IObservable<Unit> unloadResourcesInfinity()
	{
		return Observable.Create<Unit>(
			(obs)=>
			{
				unloadResources(()=> {obs.OnNext(Unit.Default);obs.OnCompleted();});
				return Disposable.Empty;
			}
		);
	}
	public static IObservable<Unit> gcCollectAsync()
	{
		return Observable.Create<Unit>(
			(obs)=>
			{
				// Returning the inner subscription means that disposing it stops delivery of the
				// result.
				return Observable
				.Start(()=>{System.GC.Collect();System.GC.WaitForPendingFinalizers();System.GC.Collect();}, Scheduler.ThreadPool)
				.ObserveOnMainThread()
				.Subscribe(obs);
			}
		);
	}


	//------------------------------------------
	public static void unloadResources(Action callback=null)
	{
		if (null != callback)
		{
			// Callbacks are chained into one multicast delegate, so every caller waiting on the
			// same run is invoked once.
			if (null == unloadResourcesCB_g)	{unloadResourcesCB_g = callback;}
			else								{unloadResourcesCB_g += callback;}
		}
		// Only one unload runs at a time; a caller arriving while one is running only adds its
		// callback.
		if (null != onUnloadResourcesSubject_g)	{return;}


		//------------------------------------------
		bool lastState = isAutoExec_g;
		// The loops check the gate only at the top of each round, so a round already past that
		// check still finishes.
		isAutoExec_g = false;
		onUnloadResourcesSubject_g = Observable
		.FromCoroutine(onUnloadResources, false)
		.Subscribe(
			_=> {},
			ex=>
			{
				/*NOTHING*/
			},
			()=>
			{
				isAutoExec_g = lastState;
				onUnloadResourcesSubject_g = null;
				// The delegate is detached before it is invoked, so a callback that calls
				// unloadResources again starts and queues into a new run.
				Action tmp = unloadResourcesCB_g;
				unloadResourcesCB_g = null;
				if (null != tmp)	{tmp();}
			}
		);
	}


	//------------------------------------------
	static IEnumerator unloadBundle(CancellationToken cancel)
	{
		if (cancel.IsCancellationRequested) {yield break;}
		// The wait objects are created once and reused in every round.
		WaitForSeconds wait = new WaitForSeconds(15f);
		WaitForEndOfFrame waitEnd = new WaitForEndOfFrame();
		while (true)
		{
			//------------------------------------------
			while (!IsAutoExec)
			{
				// With auto off, this idles frame by frame until auto exec is turned back on.
				yield return null;
				if (cancel.IsCancellationRequested) {yield break;}
			}


			//------------------------------------------
			yield return wait;
			if (cancel.IsCancellationRequested) {yield break;}


			//------------------------------------------
			var cache = ServiceLocator<IO.AssetCache>.InstanceOrNull;
			if (null != cache)
			{
				cache.unloadFlush();
				// Two frame ends pass after the flush before UnloadUnusedAssets is started.
				yield return waitEnd;
				if (cancel.IsCancellationRequested) {yield break;}
				yield return waitEnd;
				if (cancel.IsCancellationRequested) {yield break;}
			}


			//------------------------------------------
			var async = Resources.UnloadUnusedAssets();
			while (!async.isDone)
			{
				yield return null;
				if (cancel.IsCancellationRequested)	{yield break;}
			}
		}
	}

	//------------------------------------------
	static IEnumerator gcCollect(CancellationToken cancel)
	{
		if (cancel.IsCancellationRequested) {yield break;}
		WaitForSeconds wait = new WaitForSeconds(60f);
		while (true)
		{
			//------------------------------------------
			while (!IsAutoExec)
			{
				yield return null;
				if (cancel.IsCancellationRequested) {yield break;}
			}


			//------------------------------------------
			yield return wait;
			if (cancel.IsCancellationRequested) {yield break;}


			//------------------------------------------
			System.GC.Collect(0);
		}
	}


	//------------------------------------------
	static IEnumerator onUnloadResources(CancellationToken cancel)
	{
		if (cancel.IsCancellationRequested) {yield break;}


		//------------------------------------------
		AppInfo.releseURLCache();


		//------------------------------------------
		var cache = ServiceLocator<IO.AssetCache>.InstanceOrNull;
		var wait = new WaitForEndOfFrame();
		if (null != cache)
		{
			// The cache gets a normal flush, two frame ends, then a forced flush, and one more
			// frame end.
			cache.unloadFlush();
			yield return wait;
			if (cancel.IsCancellationRequested) {yield break;}
			yield return wait;
			if (cancel.IsCancellationRequested) {yield break;}
			cache.unloadFlushForce();
			yield return wait;
			if (cancel.IsCancellationRequested) {yield break;}
		}


		//------------------------------------------
		System.GC.Collect();
		// The second collection reclaims objects released by the finalizers that just ran.
		System.GC.WaitForPendingFinalizers();
		System.GC.Collect();
		float startTime = Time.time;
		var async = Resources.UnloadUnusedAssets();
		while (!async.isDone)
		{
			yield return null;
			if (cancel.IsCancellationRequested) {yield break;}


			//時間チェック
			float era = Time.time - startTime;
			// Caps the wait at 3 seconds of Time.time; if the unload is still busy at 3.1 seconds,
			// the loop breaks and the coroutine ends without waiting further.
			if (era > 3f)	{break;}
		}
		if (cancel.IsCancellationRequested) {yield break;}
		// One last frame end passes before the sequence completes.
		yield return wait;
	}
}
