using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

namespace Sound
{
	/// <summary>
	/// The game's sound calls, passed on to the player that Configs names (Configs.SoundCorePlayer). Valid once
	/// setup has finished and until clear.
	/// </summary>
	public static class Player
	{
		static CorePlayer core_g;

		public static bool IsValid
		{
			get { return core_g != null; }
		}

		public static bool IsBgmEnable { get { return core_g.IsBgmEnable; } }
		public static bool IsSeEnable { get { return core_g.IsSeEnable; } }
		public static float BGMVolume { get { return core_g.BGMVolume; } }
		public static float SeVolume { get { return core_g.SeVolume; } }
		public static string BgmId { get { return core_g.BgmId; } }
		public static bool IsBgmFading { get { return core_g.IsBGMFading; } }

		/// <summary>
		/// Sets the player up; callback runs once it is ready. The player's destruction clears this facade.
		/// </summary>
		public static void setup(Action callback)
		{
			var core = Configs.SoundCorePlayer;
			core.setup(() =>
			{
				core_g = core;
				if (callback != null)
				{
					callback();
				}
			}, clear);
		}

		public static IObservable<Unit> setupAsObservable()
		{
			return Observable.Create<Unit>(obs =>
			{
				setup(() =>
				{
					obs.OnNext(Unit.Default);
					obs.OnCompleted();
				});
				return Disposable.Empty;
			});
		}

		public static void clear()
		{
			core_g = null;
		}

		public static int playSE(string seName) { return core_g.playSE(seName); }
		public static int playSE(uint seId) { return core_g.playSE(seId); }
		/// <summary>delay 秒後に鳴らす（その時に使えなければ鳴らさない）</summary>
		public static void delayPlaySE(float delay, string seName, string comments)
		{
			Observable.Timer(TimeSpan.FromSeconds(delay)).Subscribe(_ =>
			{
				if (IsValid) core_g.playSE(seName, comments);
			});
		}
		public static bool isSEPlaying(int handle) { return core_g.isSEPlaying(handle); }
		public static void stopAllSE() { core_g.stopAllSE(); }
		public static void setSeVolume(int handle, float volume) { core_g.setSeVolume(handle, volume); }

		/// <summary>
		/// With fadeSec above 0 the effect's volume falls to 0 over that time before it stops.
		/// </summary>
		public static void stopSE(int handle, float fadeSec = 0f)
		{
			var core = core_g;
			if (fadeSec <= 0f)
			{
				core.stopSE(handle);
				return;
			}
			var start = Time.realtimeSinceStartup;
			Observable.EveryUpdate()
				.Select(_ => Mathf.Clamp01((Time.realtimeSinceStartup - start) / fadeSec))
				.TakeWhile(t => t < 1f && core.isSEPlaying(handle))
				.Subscribe(t => core.setSeVolume(handle, 1f - t), () => core.stopSE(handle));
		}

		public static void playBGM(string musicId, Action<bool> callback = null, bool redo = false)
		{
			core_g.playBGM(musicId, callback, redo);
		}

		/// <summary>
		/// Stops the BGM, fading it out over sec seconds when sec is above 0 (CorePlayer.stopBGM).
		/// </summary>
		public static void stopBGM(float sec = 0f, bool keepRunningFade = false)
		{
			core_g.stopBGM(sec, keepRunningFade);
		}

		public static void changeBGMFade(string musicId, float stopSec, float startSec, Action<bool> callback, bool redo)
		{
			core_g.changeBGMFade(musicId, stopSec, startSec, callback, redo);
		}

		public static IObservable<Unit> loadBGM(IEnumerable<string> musicIds) { return core_g.loadBGM(musicIds); }
		public static void unloadBGM(IEnumerable<string> musicIds = null) { core_g.unloadBGM(musicIds); }
		public static void pauseBGM(bool status) { core_g.pauseBGM(status); }
		public static void setBGMVolume(float volume) { core_g.setBGMVolume(volume); }
		public static void setBgmEnable(bool enable) { core_g.setBgmEnable(enable); }
		public static void setAutoBGMCache(bool flag) { core_g.setAutoBGMCache(flag); }
		public static string getPlayingMusicId() { return core_g.getPlayingMusicId(); }
		public static float getPlayingBGMTime() { return core_g.getPlayingBGMTime(); }
		public static void setListenerPos(Vector3 pos, Quaternion rot) { core_g.setListenerPos(pos, rot); }
	}
}
