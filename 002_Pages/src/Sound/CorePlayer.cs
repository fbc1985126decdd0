using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

namespace Sound
{
	/// <summary>
	/// Base of the sound players (CorePlayerAdx, CorePlayerUnity): what both override, and the BGM fades that
	/// Sound.Player's callers use on top of them.
	/// </summary>
	public abstract class CorePlayer : MonoBehaviour
	{
		public abstract bool IsBgmEnable { get; }
		public abstract bool IsSeEnable { get; }
		public abstract float BGMVolume { get; }
		public abstract float SeVolume { get; }
		public abstract string BgmId { get; }
		public abstract bool IsBGMPlaying { get; }
		public abstract bool IsBGMFading { get; }

		public abstract void setBgmEnable(bool value);
		public abstract void setSeEnable(bool value);
		public abstract void setBGMVolume(float volume);
		public abstract void setSeVolume(float volume);
		public abstract void setup(Action callback, Action destroy);
		public abstract uint getUintIdFromStrId(string id);
		public abstract void playBGM(string musicId, Action<bool> callback, bool redo);
		public abstract int playSE(string seName, string comments);
		public abstract int playSE(string seName);
		public abstract int playSE(uint seId, string comments);
		public abstract int playSE(uint seId);
		public abstract int play3DSE(string seId, Vector3 pos);
		public abstract int play3DSE(uint seId, Vector3 pos);
		public abstract int play3DSE(string seId, Transform parent);
		public abstract int play3DSE(uint seId, Transform parent);
		public abstract void stopSE(int handle);
		public abstract void stopSEComments(string comments);
		public abstract void setSeVolume(int handle, float volume);
		public abstract bool isSEPlaying(int handle);
		public abstract void stopBGM();
		public abstract void pauseBGM(bool status);
		public abstract string getPlayingMusicId();
		public abstract float getPlayingBGMTime();
		public abstract void stopAllSE();
		public abstract void setListenerPos(Vector3 pos, Quaternion rot);
		public abstract void setEarshot(float distance, float minVolume);
		public abstract IObservable<Unit> loadBGM(IEnumerable<string> musicIds);
		public abstract void unloadBGM(IEnumerable<string> musicIds = null);
		public abstract void setAutoBGMCache(bool flag);
		protected abstract void setBGMVolumeMultiplier(float volume);

		/// <summary>
		/// The running BGM volume fade; while it holds one, BgmId reads null and IsBGMFading true.
		/// </summary>
		protected readonly SerialDisposable fadeBgmVolObserver_ = new SerialDisposable();

		readonly SerialDisposable changeBgmObserver_ = new SerialDisposable();

		/// <summary>
		/// Cancels a changeBGMFade that has not started its new BGM yet.
		/// </summary>
		protected void stopChangeBGM()
		{
			changeBgmObserver_.Disposable = null;
		}

		/// <summary>
		/// Fades the BGM out over sec seconds, then stops it; 0 or less stops at once. With keepRunningFade a fade
		/// already under way is left to finish.
		/// </summary>
		public void stopBGM(float sec, bool keepRunningFade)
		{
			if (keepRunningFade && IsBGMFading)
			{
				return;
			}
			if (sec <= 0f || !IsBGMPlaying)
			{
				stopBGM();
				return;
			}
			fadeBgmVolObserver_.Disposable = fadeMultiplier(1f, 0f, sec).Subscribe(_ => { }, () => stopBGM());
		}

		/// <summary>
		/// Fades the playing BGM out over stopSec, starts musicId and fades it in over startSec. The callback gets
		/// playBGM's result.
		/// </summary>
		public void changeBGMFade(string musicId, float stopSec, float startSec, Action<bool> callback, bool redo)
		{
			stopChangeBGM();
			var fadeOut = IsBGMPlaying && stopSec > 0f ? fadeMultiplier(1f, 0f, stopSec) : Observable.Return(0f);
			var pending = new BooleanDisposable();
			changeBgmObserver_.Disposable = pending;
			fadeBgmVolObserver_.Disposable = fadeOut.Subscribe(_ => { }, () =>
			{
				if (pending.IsDisposed)
				{
					return;
				}
				setBGMVolumeMultiplier(startSec > 0f ? 0f : 1f);
				playBGM(musicId, ok =>
				{
					if (ok && startSec > 0f)
					{
						fadeBgmVolObserver_.Disposable = fadeMultiplier(0f, 1f, startSec).Subscribe(_ => { }, () => fadeBgmVolObserver_.Disposable = null);
					}
					else
					{
						setBGMVolumeMultiplier(1f);
						fadeBgmVolObserver_.Disposable = null;
					}
					if (callback != null)
					{
						callback(ok);
					}
				}, redo);
			});
		}

		IObservable<float> fadeMultiplier(float from, float to, float sec)
		{
			return Observable.Create<float>(obs =>
			{
				var start = Time.realtimeSinceStartup;
				setBGMVolumeMultiplier(from);
				return Observable.EveryUpdate().Subscribe(_ =>
				{
					var t = Mathf.Clamp01((Time.realtimeSinceStartup - start) / sec);
					var v = Mathf.Lerp(from, to, t);
					setBGMVolumeMultiplier(v);
					obs.OnNext(v);
					if (t >= 1f)
					{
						obs.OnCompleted();
					}
				});
			});
		}
	}
}
