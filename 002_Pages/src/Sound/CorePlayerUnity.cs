/*
 * Runs background music, sound effects and voice playback on one Unity GameObject, implementing
 * the CorePlayer API. Awake creates the listener and the BGM, voice, SE and system sources, pairs
 * SE source i with status slot i, and hands the slots to a SoundStatusManager; setup then builds
 * the SeTable, and no SE can play before that. An SE request hashes its id with CRC32, draws a
 * variant from the table, asks the manager for a rate-limited slot and returns a handle that packs
 * the slot index with a serial number. BGM requests start coroutines that fade the current track
 * out through stopBgm, load the next track from Resources, scene resources, an asset bundle or a
 * WWW stream, then play it and keep watching it. Those coroutines and Update share bgmFadeRatio_,
 * isBgmStop_, isBgmPlaying_ and bgmId_, and Update recomputes the source volumes every frame from
 * them.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PMath;
using UniRx;
using UniRx.Triggers;

namespace Sound
{
public sealed class CorePlayerUnity : CorePlayer
{
	/// <summary>
	/// Sizes both seSource_ and seStatus_, so status slot i always owns source i. The handle index
	/// mask 0x3FFF allows up to 16384 slots, so 32 fits.
	/// </summary>
	private const int SE_SOURCE_COUNT = 32;
	/// <summary>
	/// Voice sources are handed out round-robin by getVoiceAudioSource, so at most this many voices
	/// overlap.
	/// </summary>
	private const int VOICE_SOURCE_COUNT = 2;
	private const string SOUND_GROUP_NAME = "soundPlayer";
	/// <summary>
	/// Token given to AssetPathConverter.convertUrl; getUrl and getBgmPath then replace it in the
	/// converted text with the real file name plus extension.
	/// </summary>
	private const string BGM_NAME_BASE = "bgmTemplate";

	public delegate void Callback();

	/// <summary>
	/// When true, loadBGM(string, bool) adds every newly loaded asset to bgmAssetCache_. When
	/// false, assets it loads are not kept.
	/// </summary>
	private bool isAutoBgmCache_;
	private IntroloopPlayer introloopPlayer_;

	/// <summary>
	/// Enabled means not muted, so setBgmEnable works through mute rather than volume, and the
	/// bgmPlay methods return early while muted.
	/// </summary>
	public override bool IsBgmEnable { get { return false == bgmSource_.mute; } }
	/// <summary>
	/// Only the first SE source is read; setSeEnable sets the same mute on every SE source, so the
	/// first stands for all.
	/// </summary>
	public override bool IsSeEnable { get { return false == seSource_[0].mute; } }

	public override float BGMVolume { get { return bgmVolume_; } }
	public override float SeVolume { get { return seVolume_; } }

	/// <summary>
	/// Reports null while a BGM fade observer is held, so callers see no id during a fade.
	/// </summary>
	public override string BgmId { get { return (fadeBgmVolObserver_.Disposable != null) ? null : bgmId_; } }
	public override bool IsBGMPlaying { get { return (bgmSource_ != null) && bgmSource_.isPlaying; } }
    public override bool IsBGMFading { get { return null != fadeBgmVolObserver_.Disposable; } }


	public override void setBgmEnable(bool enable)
	{
		// The incoming crossfade source is muted too, so a crossfade that is under way follows the
		// same setting.
		bgmSource_.mute = (!enable);
		if (newAudioSource_ != null)
		{
			newAudioSource_.mute = (!enable);
		}
	}

	public override void setSeEnable(bool enable)
	{
		foreach (AudioSource source in seSource_)
		{
			source.mute = (!enable);
		}
	}

	public override void setBGMVolume(float volume)
	{
        // Clamped to 0..1; Update multiplies it into the BGM source volume every frame.
        bgmVolume_ = Mathf.Clamp(volume, 0.0f, 1.0f);
	}

	public override void setSeVolume(float volume)
	{
		// Stored as given, without the clamp the BGM and voice setters use. Update passes it,
		// times seFadeRatio_, as the master volume to the SE manager, and sePlay multiplies it
		// into each new SE volume.
		seVolume_ = volume;
	}

	public override void setup(Action callback, Action destroy)
	{
        // The table is built only on the first call; later calls reuse it. Until it exists, sePlay
        // returns null for every id.
        if (seTable_ == null)
        {
            seTable_ = new SeTable();
        }

        // A minimum volume of 1 makes calcVolumeByDistance return 1 for any position until
        // setEarshot is called with a lower minimum.
        setEarshot(1.0f, 1.0f);
        setListenerPos(Vector3.zero, Quaternion.identity);

        if (callback != null)
        {
            // The callback runs synchronously, before the destroy hook is registered.
            callback();
        }
		// The destroy action runs when this GameObject is destroyed, through UniRx's OnDestroy
		// trigger.
		gameObject.OnDestroyAsObservable().Subscribe(_ => {
			if (destroy != null) {
				destroy ();
			}
		});

	}

	public override uint getUintIdFromStrId(string id)
	{
		// Same CRC32 hash that SeTable uses for its keys, so the uint overloads of playSE accept
		// the values returned here.
		return CRC32.compute(id);
	}

	public override void playBGM(string musicId, Action<bool> callback, bool redo)
	{
		// The redo flag is not used. A volume of -1 makes playBgmIntroLoop take the volume from
		// the music config, and a fade of 0 starts playback at once.
		this.playBgmIntroLoop(musicId, 0.0f, -1.0F, true, true, callback);
	}

	public override int playSE(string seId)
	{
		// Returns -1 when the table is missing, the id has no entry or clip, the same id was
		// started too often, or no SE slot is free.
		SoundStatus status = sePlay(seId);
		if (status == null)
		{
			return -1;
		}
		else
		{
			return status.Handle;
		}
	}

	public override int playSE(string seId, string comments)
	{
		// The comments string tags the SE, so stopSEComments can later stop every SE started with
		// the same tag.
		SoundStatus status = sePlay(seId, 1.0f, comments);
		if (status == null)
		{
			return -1;
		}
		else
		{
			return status.Handle;
		}
	}

	public override int playSE(uint seId)
	{
		SoundStatus status = sePlay(seId);
		if (status == null)
		{
			return -1;
		}
		else
		{
			return status.Handle;
		}
	}

	public override int playSE(uint seId, string comments)
	{
		SoundStatus status = sePlay(seId, 1.0f, comments);
		if (status == null)
		{
			return -1;
		}
		else
		{
			return status.Handle;
		}
	}

	public override int play3DSE(string seId, Vector3 pos)
	{
		// Volume is scaled once, at start, by the x distance to the listener; the sound is not
		// updated if the position changes later.
		SoundStatus status = sePlay(seId, calcVolumeByDistance(pos));
		if (status == null)
		{
			return -1;
		}
		else
		{
			return status.Handle;
		}
	}

	public override int play3DSE(uint seId, Vector3 pos)
	{
		SoundStatus status = sePlay(seId, calcVolumeByDistance(pos));
		if (status == null)
		{
			return -1;
		}
		else
		{
			return status.Handle;
		}
	}

	public override int play3DSE(string seId, Transform parent)
	{
		// Uses the transform's world position at the time of the call only.
		return play3DSE(seId, parent.transform.position);
	}

	public override int play3DSE(uint seId, Transform parent)
	{
		return play3DSE(seId, parent.transform.position);
	}

	public override void stopSE(int handle)
	{
		// A stale handle, whose slot has since been reused under a new serial, is ignored by the
		// manager.
		seStatusManager_.stop(handle);
	}
    
	public override void stopSEComments(string comments)
	{
        seStatusManager_.stopComments(comments);
	}

	public override void setSeVolume(int handle, float volume)
	{
		if (seTable_ == null)
		{
			return;
		}
		// A handle that no longer matches its slot yields null here, so the call does nothing.
		SoundStatus status = seStatusManager_.getHandleStatus(handle);
		if (status == null)
		{
			return;
		}
		// The param is drawn again at random from the id's pack; the result only feeds the base
		// volume for the multiplication below.
		SeParam param = seTable_.getByRandom(random_g, status.IdHash);
		if (param == null || (null == param.clip))
		{
			return;
		}
		status.setVolume(volume);
		// Example: param volume 0.5, per-handle volume 0.8, SeVolume 0.4 gives a source volume of
		// 0.16.
		status.Audio.volume = param.volume * status.Volume * SeVolume;
	}

	public override bool isSEPlaying(int handle)
	{
		// True while the slot still holds this handle, that is until Update passes its EndTime or
		// it is stopped. The AudioSource itself is not queried.
		return seStatusManager_.isPlaying(handle);
	}

	public override void stopBGM()
	{
        // フェード停止
        fadeBgmVolObserver_.Disposable = null;
        // 残っているフェードも停止して
        this.stopChangeBGM();
        // 鳴らし始める前に停止
        this.forceBgmStop();

        // Runs after forceBgmStop has killed the coroutines and reset the BGM state.
        introloopPlayer_.Stop();
    }

    public override void pauseBGM(bool status)
    {
    }

	public override string getPlayingMusicId()
	{
        return null;
    }

	public override float getPlayingBGMTime()
	{
        return 0f; 
    }

	public override void stopAllSE()
    {
        // Silences every SE source at once.
        foreach (var source in seSource_)
        {
            source.Stop();
        }
        // Looping SEs keep their slots until stopped, so the slots are freed here too.
        foreach (var status in seStatus_)
        {
            // Each status is passed to stop by its handle; the manager ignores -1 and mismatched
            // handles.
            seStatusManager_.stop(status.Handle);
        }
    }

	public override void setListenerPos(Vector3 pos, Quaternion rot)
	{
		// Only the position is kept. The rotation is dropped, and calcVolumeByDistance reads only
		// x.
		listenerPosition_ = pos;
	}

	public override void setEarshot(float distance, float minVolume)
	{
		// distance is the x range at which volume falls to its floor; minVolume is that floor.
		earshot_ = distance;
		earshotMinVolume_ = minVolume;
	}

	public override IObservable<Unit> loadBGM(IEnumerable<string> musicIds) {
		// Skips ids whose music info has no file name and files already in the cache, so only
		// missing assets are loaded.
		var infos = musicIds
			.Select(PlayerConfigUnity.getMusicInfo)
			.Where(i => !string.IsNullOrEmpty(i.FileName) && !bgmAssetCache_.ContainsKey(i.FileName))
			.ToArray();
		// Load streams are built in the same order as infos, which lets the result array be paired
		// with infos by index.
		var loadStrm = infos
			.Select(i => SceneResources.loadAsync<IntroloopAudio>(i.FileName)).ToArray();
		// WhenAll emits a single array once every load has finished. That array is written to the
		// cache by file name, and one Unit is emitted.
		return Observable.Create<Unit>(obs => 
			Observable.WhenAll(loadStrm).Subscribe(
				(r) => {
					// Results are keyed by file name, the same key that unloadBGM and loadBGM(string)
					// look up.
					for (int k = 0; k < r.Length; k++) bgmAssetCache_[infos[k].FileName] = r[k];
					obs.OnNext(Unit.Default);
				}, (ex) => {
					obs.OnError(ex);
				}, () => {
					obs.OnCompleted();
				}
			)
		);
	}

	public override void unloadBGM(IEnumerable<string> musicIds = null) {
		// Null means unload everything: both the clip and the IntroloopAudio asset of every cached
		// entry are released, then the cache is emptied.
		if (musicIds == null) {
			foreach(var c in bgmAssetCache_) {
				Resources.UnloadAsset(c.Value.audioClip);
				Resources.UnloadAsset(c.Value);
			}
			bgmAssetCache_.Clear();
		} else {
			// ToList materialises the filtered names before any removal, so the ContainsKey checks
			// see the cache as it was, and Distinct makes each key removed and unloaded only once.
			musicIds
				.Select(i => PlayerConfigUnity.getMusicInfo(i).FileName)
				.Where(f => !string.IsNullOrEmpty(f) && bgmAssetCache_.ContainsKey(f))
				.Distinct()
				.ToList()
				.ForEach(f => {
					IntroloopAudio a = bgmAssetCache_[f];
					bgmAssetCache_.Remove(f);
					Resources.UnloadAsset(a.audioClip);
					Resources.UnloadAsset(a);
				});
		}
	}


	public override void setAutoBGMCache(bool flag) {
		isAutoBgmCache_ = flag;
	}

	private IObservable<IntroloopAudio> loadBGM(string resourceName, bool isAsync) {
		IntroloopAudio retAudio;
		// A cache hit completes synchronously with the stored asset, with no load.
		if (bgmAssetCache_.TryGetValue(resourceName, out retAudio))
			return Observable.Return(retAudio);

		// The synchronous path loads immediately and wraps the result; the async path defers to
		// SceneResources.loadAsync.
		IObservable<IntroloopAudio> strm =	!isAsync ? 
			Observable.Return(SceneResources.load<IntroloopAudio>(resourceName)) : 
			SceneResources.loadAsync<IntroloopAudio>(resourceName);

		// Observable.Create subscribes to the load stream each time the returned observable is
		// subscribed; the result is cached only when auto caching is on.
		return Observable.Create<IntroloopAudio>(obs => 
			strm.Subscribe(i => {
				if (isAutoBgmCache_) bgmAssetCache_.Add(resourceName, i);
				obs.OnNext(i);
			})
		);
	}
	
	/// <summary>
	/// Keyed by resource file name, the key used by both loadBGM overloads and by unloadBGM.
	/// </summary>
	private Dictionary<string, IntroloopAudio> bgmAssetCache_ = new Dictionary<string, IntroloopAudio>();

	// ハーフボイスなど、実行中の BGM の音量を引くための変数
	private float bgmVolumeMultiplier_ = 1.0f;
	protected override void setBGMVolumeMultiplier(float volume) {
		// Multiplied into the BGM volume by Update and by the intro-loop coroutine when it sets
		// the track volume.
		bgmVolumeMultiplier_ = volume;
	}

	public float SysSeVolume { get { return sysSeVolume_; } set { sysSeVolume_ = value; } }
	public float VoiceVolume
	{
		get { return voiceVolume_; }
		// Clamped to 0..1; Update applies it times voiceFadeRatio_ to every voice source.
		set { voiceVolume_ = Mathf.Clamp(value, 0.0f, 1.0f); }
	}

	public float BgmFadeRatio { get { return bgmFadeRatio_; } set { bgmFadeRatio_ = value; } }
	public float SeFadeRatio { get { return seFadeRatio_; } set { seFadeRatio_ = value; } }
	public float VoiceFadeRatio { get { return voiceFadeRatio_; } set { voiceFadeRatio_ = value; } }

	/// <summary>
	/// Reads whatever source is current, which a finished crossfade replaces.
	/// </summary>
	public float BgmCurrentTime { get { return bgmSource_.time; } }
	/// <summary>
	/// Set from the clip or asset length when playback starts.
	/// </summary>
	public float BgmLengthTime { get { return bgmLengthTime_; } }
	public bool IsBgmReady { get { return isBgmReady_; } }

	public YieldInstruction bgmStopWWW(float sec)
	{
		// Returns null while a stop is already in progress, so repeated calls do not restart the
		// fade-out.
		if (isBgmStop_)
		{
			return null;
		}
		// A negative duration is treated as its absolute value: -2 becomes 2.
		if (sec < 0)
		{
			sec = Mathf.Abs(sec);
		}
		// A pending stop is cancelled first, which also clears isBgmStop_ until it is set again
		// below.
		haltBgmStopCoroutine();
		// Stops every coroutine on this behaviour, including the loops that restart looping BGM.
		StopAllCoroutines();
		StopCoroutine("bgmPreLoadStart");
		StopCoroutine("bgmPlayStream1");
		StopCoroutine("bgmStart");
		StopCoroutine("bgmCrossFade2");
		StopCoroutine("bgmCrossFade");
		stopAsyncLoading();
		// Must be set before bgmStop starts: bgmStop's fade loop ends early as soon as this flag
		// is false.
		isBgmStop_ = true;
		// The enumerator is kept so haltBgmStopCoroutine can cancel this stop and clear the flag.
		return StartCoroutine(bgmStopCoroutine_ = bgmStop(sec));
	}

	public YieldInstruction bgmPlayResource(string fileName, float sec)
	{
		// Loads synchronously from Resources; a missing or non-clip asset returns null and leaves
		// playback untouched.
		AudioClip clip = (AudioClip)Resources.Load(fileName);
		if (null == clip)
		{
			return null;
		}
		// bgmStart reads the loop flag back from the source, so it is set before the coroutine
		// starts.
		bgmSource_.loop = true;
		return StartCoroutine(bgmStart(clip, sec, () => { }));
	}

	public void bgmPlayStream(string musicId, float sec)
	{
        if (!IsBgmEnable)
		{
			return;
		}
		// Uses the configured volume and always loops.
		PlayerConfigUnity.MusicInfo info = PlayerConfigUnity.getMusicInfo(musicId);
		bgmPlayStream(musicId, sec, info.Volume, true, () => { } );
	}

	public YieldInstruction bgmPlayStream1(string musicId, float sec, float volume, bool isLoop, Callback callback)
	{
		// Only an empty id is rejected here.
		string targetId = musicId;
		if (string.Empty == targetId)
		{
			return null;
		}

		// getUrl builds a host-based URL for an .ogg file, which WWW streams as Ogg Vorbis.
		string url = getUrl(targetId);
		WWW www = new WWW(url);
		if (www == null)
		{
			return null;
		}

		AudioClip clip = www.GetAudioClip(false, true, AudioType.OGGVORBIS);
		if (null == clip)
		{
			return null;
		}

		// Stays true until bgmStart assigns the clip.
		isBgmReady_ = true;

		bgmSource_.loop = isLoop;
		bgmSource_.time = 0;
		// A negative volume means full volume (1.0) here, whereas the bgmPlay methods fall back to
		// the configured music volume.
		if (volume < 0.0f)
		{
			bgmBaseVolume_ = 1.0f;
		}
		else
		{
			bgmBaseVolume_ = volume;
		}

		return StartCoroutine(bgmStart(clip, sec, callback));
	}

	public void bgmPlay(string musicId, float sec, float volume, bool isLoop, bool isAsync = true, CorePlayerUnity.Callback callback = null)
	{
		// 再生を指示されていない
		// もしくは、すでに指定した BGM が流れている
		// もしくは、すでに読み込み中の BGM が同じであれば、特に行うことがない
		if(!IsBgmEnable)
		{
			return;
		}
		// Asking for the id already playing or loading does nothing, because bgmId_ is set before
		// the load starts.
		if (bgmId_ == musicId)
		{
			return;
		}
		
		// レディーを有効に
		if(!IsBgmEnable)
		{
			return;
		}
		
		// URLの作成
		PlayerConfigUnity.MusicInfo info = PlayerConfigUnity.getMusicInfo(musicId);
		// A music id with no configured file name is ignored.
		if (string.Empty == info.FileName)
		{
			return;
		}
		
		isBgmReady_ = true;
		// A negative volume takes the configured volume for this music id.
		if (volume < 0.0f)
		{
			bgmBaseVolume_ = info.Volume;
		}
		else
		{
			bgmBaseVolume_ = volume;
		}
		// Cancels a pending stop and clears isBgmStop_; otherwise the new load would see the flag
		// and abandon playback.
		haltBgmStopCoroutine();
		bgmId_ = musicId;
        StartCoroutine(bgmAssetLoadStart(info.FileName, sec, isLoop, isAsync, callback));
	}

	public void playBgmIntroLoop(string musicId, float sec, float volume, bool isLoop, bool isAsync = true, System.Action<bool> callback = null)
	{
		// 再生を指示されていない
		// もしくは、すでに指定した BGM が流れている
		// もしくは、すでに読み込み中の BGM が同じであれば、特に行うことがない
		if (!IsBgmEnable || bgmId_ == musicId)
		{
            if(callback != null)
            {
                callback(false);
            }
            return;
		}

		// URLの作成
		PlayerConfigUnity.MusicInfo info = PlayerConfigUnity.getMusicInfo(musicId);
		if (string.Empty == info.FileName)
		{
			return;
		}
		
		isBgmReady_ = true;
		if (volume < 0.0f)
		{
			bgmBaseVolume_ = info.Volume;
		}
		else
		{
			bgmBaseVolume_ = volume;
		}
		haltBgmStopCoroutine();
		bgmId_ = musicId;
        // Unlike bgmPlay, this loads an IntroloopAudio asset and hands it to the IntroloopPlayer
        // instead of bgmSource_.
        StartCoroutine(bgmIntroLoopAssetLoadStart(info.FileName, sec, isLoop, isAsync, callback));
	}

	public void bgmPlay(AudioClip audio, float sec, float volume, bool isLoop, CorePlayerUnity.Callback callback)
	{
		// 再生を指示されていない
		// もしくは、すでに指定した BGM が流れている
		// もしくは、すでに読み込み中の BGM が同じであれば、特に行うことがない
		if(!IsBgmEnable)
		{
			return;
		}
		if (null == audio)
		{
			return;
		}
		
		// レディーを有効に
		if(!IsBgmEnable)
		{
			return;
		}
		
		// The volume is used as given; a negative value is not replaced here.
		bgmBaseVolume_ = volume;
		isBgmReady_ = true;
		haltBgmStopCoroutine();
		// The clip's name serves as the BGM id for the same-id check in the other play methods.
		bgmId_ = audio.name;
		StartCoroutine(bgmStart(audio, sec, isLoop, callback));
	}

	public void bgmPlayStream(string musicId, float sec, float volume, bool isLoop, CorePlayerUnity.Callback callback)
	{
		// 再生を指示されていない
		// もしくは、すでに指定した BGM が流れている
		// もしくは、すでに読み込み中の BGM が同じであれば、特に行うことがない
		if(!IsBgmEnable)
		{
			return;
		}
		if (bgmId_ == musicId)
		{
			return;
		}
		
		// レディーを有効に
		if(!IsBgmEnable)
		{
			return;
		}
		
		// URLの作成
		PlayerConfigUnity.MusicInfo info = PlayerConfigUnity.getMusicInfo(musicId);
		if (string.Empty == info.FileName)
		{
			return;
		}
		// getBgmPath points at a .unity3d asset bundle, which bgmPreLoadStart opens via
		// loadAudioClip.
		string url = getBgmPath(info.FileName);
		
		isBgmReady_ = true;
		if (volume < 0.0f)
		{
			bgmBaseVolume_ = info.Volume;
		}
		else
		{
			bgmBaseVolume_ = volume;
		}
		haltBgmStopCoroutine();
		bgmId_ = musicId;
		StartCoroutine(bgmPreLoadStart(url, info.FileName, sec, isLoop, callback));
	}

	public YieldInstruction bgmPlayWWW(string in_url, float sec)
	{
		// The relative URL is appended to the host, platform and language base path.
		string url = getBasePath() + in_url;
		WWW www = new WWW(url);
		if (www == null)
		{
			return null;
		}
		AudioClip clip = www.GetAudioClip(false, true, AudioType.OGGVORBIS);
		if (null == clip)
		{
			return null;
		}
		
		bgmSource_.loop = true;
		return StartCoroutine(bgmStart(clip, sec, () => { } ));
	}

	private IEnumerator bgmIntroLoopAssetLoadStart(string resourceName, float sec, bool isLoop, bool isAsyncLoad, System.Action<bool> callback)
	{
		// The nested fade-out is stepped by hand, one frame per step, so the new track loads only
		// after the old one has stopped.
		IEnumerator e = stopBgm(sec);
		while (e.MoveNext())
		{
			yield return null;
		}
		
		IntroloopAudio newBgm = null;
		// Disposing any earlier subscription means only one BGM load is tracked at a time.
		stopAsyncLoading();
        asyncBgmLoading_ = loadBGM(resourceName, isAsyncLoad).Subscribe(r => newBgm = r);
		
		// Polls each frame until the load stream delivers an asset.
		while (null == newBgm)
		{
			yield return null;
		}
		stopAsyncLoading();
		
		// A stop requested while loading abandons playback and reports false.
		if (newBgm == null || isBgmStop_)
		{
			bgmSource_.volume = 0.0f;
			introloopPlayer_.Stop();
            if (callback != null) { callback(false); }
			yield break;
		}
        if (callback != null) { callback(true); }
		bgmLengthTime_ = newBgm.ClipLength;
		isBgmReady_ = false;
		bgmFadeRatio_ = 0.0f;
		isBgmPlaying_ = true;
        // The track volume is fixed here from user, base and multiplier volumes: 1.0 × 0.8 × 0.5
        // gives 0.4.
        newBgm.Volume = bgmVolume_ * bgmBaseVolume_ * bgmVolumeMultiplier_;

        // A positive duration fades in over sec seconds; anything else starts at full volume.
        if (0 < sec)
        {
            introloopPlayer_.PlayFade(newBgm, sec);
        }
        else
        {
            introloopPlayer_.PlayFade(newBgm, 0);
        }
		// Full ratio, so Update's bgmSource_ formula is not held down by this path.
		bgmFadeRatio_ = 1.0f;
	}

	public IEnumerator bgmAssetLoadStart(string resourceName, float sec, bool isLoop, bool isAsyncLoad, CorePlayerUnity.Callback callback)
	{
		// Fade-out of the current source runs first, one frame per step.
		IEnumerator e = stopBgm(sec);
		while (e.MoveNext())
		{
			yield return null;
		}
		
		AudioClip newBgm = null;
		if (isAsyncLoad)
		{
			stopAsyncLoading();
            // The callback stores the clip; the frame loop below waits for it.
            asyncBgmLoading_ = SceneResources.loadAsync<AudioClip>(resourceName, (AudioClip r) => { newBgm = r; });

			while (null == newBgm)
			{
				yield return null;
			}
			stopAsyncLoading();
		}
		else
		{
            newBgm = SceneResources.load<AudioClip>(resourceName);
		}
		
		// The callback fires after loading and before the null and stop checks, so it runs even
		// when playback is abandoned.
		if (callback != null) { callback(); }
		
		// No clip, or a stop requested meanwhile, leaves the source silent and stopped.
		if ((newBgm == null) || isBgmStop_)
		{
			bgmSource_.volume = 0.0f;
			bgmSource_.Stop();
			yield break;
		}
		
		bgmSource_.clip = newBgm;
		bgmLengthTime_ = bgmSource_.clip.length;
		isBgmReady_ = false;
		bgmFadeRatio_ = 0.0f;
		
		isBgmPlaying_ = true;
		bgmSource_.loop = isLoop;
		
		bgmSource_.Play();
		bgmFadeRatio_ = 1.0f;
		// Watches the track until isBgmPlaying_ is cleared by a stop, restarting it whenever a
		// looping source has stopped.
		while (isBgmPlaying_)
		{
			if (bgmSource_.loop)
			{
				if (!bgmSource_.isPlaying)
				{
					bgmSource_.Play();
				}
			}
			yield return null;
		}
	}

	public IEnumerator bgmStart(AudioClip newBgm, float sec, bool isLoop, CorePlayerUnity.Callback callback)
	{
		// Same fade-out, play and watch sequence as bgmAssetLoadStart, with the clip supplied by
		// the caller.
		IEnumerator e = stopBgm(sec);
		while (e.MoveNext())
		{
			yield return null;
		}
		
		// Called unconditionally, so callers must pass a non-null callback.
		callback();
		
		if ((newBgm == null) || isBgmStop_)
		{
			bgmSource_.volume = 0.0f;
			bgmSource_.Stop();
			yield break;
		}
		
		bgmSource_.clip = newBgm;
		bgmLengthTime_ = bgmSource_.clip.length;
		isBgmReady_ = false;
		bgmFadeRatio_ = 0.0f;
		
		isBgmPlaying_ = true;
		bgmSource_.loop = isLoop;
		
		bgmSource_.Play();
		bgmFadeRatio_ = 1.0f;
		while (isBgmPlaying_)
		{
			if (bgmSource_.loop)
			{
				if (!bgmSource_.isPlaying)
				{
					bgmSource_.Play();
				}
			}
			yield return null;
		}
	}

	public IEnumerator bgmPreLoadStart(string url, string resourceName, float sec, bool isLoop, CorePlayerUnity.Callback callback)
	{
		// The asset-bundle load in e and the fade-out in e2 are driven together in one loop.
		IEnumerator e = loadAudioClip(url, resourceName);
		IEnumerator e2 = stopBgm(sec);
		// Because || short-circuits, e2 advances only after e has finished, so the fade-out begins
		// once the load is done.
		while (e.MoveNext() || e2.MoveNext())
		{
			yield return null;
		}
		
        // After e finishes, Current still holds the value it yielded last: the clip, or null when
        // loadAudioClip broke off on a stop.
        AudioClip newBgm = e.Current as AudioClip;
		
		callback();
		
		if (newBgm == null || isBgmStop_)
		{
			bgmSource_.volume = 0.0f;
			bgmSource_.Stop();
			yield break;
		}

		bgmSource_.clip = newBgm;
		bgmLengthTime_ = bgmSource_.clip.length;
		isBgmReady_ = false;
		bgmFadeRatio_ = 0.0f;
		
		isBgmPlaying_ = true;
		bgmSource_.loop = isLoop;
		
		bgmSource_.Play();
		bgmFadeRatio_ = 1.0f;
		while (isBgmPlaying_)
		{
			if (bgmSource_.loop)
			{
				if (!bgmSource_.isPlaying)
				{
					bgmSource_.Play();
				}
			}
			yield return null;
		}
	}

	public YieldInstruction bgmCrossFadeResource(string fileName, float sec)
	{
		// Synchronous Resources load; the crossfade then keeps the volume at base 1.0.
		AudioClip clip = (AudioClip)Resources.Load(fileName);
		if (null == clip)
		{
			return null;
		}
		return StartCoroutine(bgmCrossFade2(clip, sec, 1.0f));
	}

	public YieldInstruction bgmCrossFadeWWW(string url, float sec)
	{
		// The URL is used as given, without the base path.
		WWW www = new WWW(url);
		if (www == null)
		{
			return null;
		}
		AudioClip clip = www.GetAudioClip(false, true, AudioType.OGGVORBIS);
		if (null == clip)
		{
			return null;
		}
		return StartCoroutine(bgmCrossFade2(clip, sec, 1.0f));
	}

	public YieldInstruction bgmCrossFadePlayStream2(string musicId, float sec)
	{
		string targetId = musicId;
		if (string.Empty == targetId)
		{
			return null;
		}

		// Streams an .ogg from the host-based URL, then crossfades to it at base volume 1.0.
		string url = getUrl(targetId);
		WWW www = new WWW(url);
		if (www == null)
		{
			return null;
		}

		AudioClip clip = www.GetAudioClip(false, true, AudioType.OGGVORBIS);
		if (null == clip)
		{
			return null;
		}

		float volume = 1.0f;

		return StartCoroutine(bgmCrossFade2(clip, sec, volume));
	}

	public float calcVolumeByDistance(Vector3 position)
	{
		// Only the x distance counts, so this works as a left-right falloff.
		float distance = Mathf.Abs(position.x - listenerPosition_.x);
		// Example: earshot 10, listener at x 0, sound at x 5 gives rate 0.5.
		float rate = distance / earshot_;
		rate = Mathf.Min(rate, 1.0f);

		// Cubic falloff: rate 0.5 gives 1 - 0.125 = 0.875, and rate 1 gives 0.
		float volume = 1.0f - rate * rate * rate;
		// Volume never drops below the floor set by setEarshot; with floor 0.2, a sound beyond
		// earshot plays at 0.2.
		volume = Mathf.Max(volume, earshotMinVolume_);

		return volume;
	}

	private SoundStatus sePlay(string seId, float volume = 1.0f, string comments = null)
	{
		// Hashes the id with the same CRC32 as the table keys.
		uint seIdHash = CRC32.compute(seId);
		return sePlay(seIdHash, volume, comments);
	}

	private SoundStatus sePlay(uint seIdHash, float volume = 1.0f, string comments = null)
	{
		if (seTable_ == null)
		{
			return null;
		}
		// Picks one variant at random from the id's pack; unknown ids and variants with no clip
		// return null.
		SeParam param = seTable_.getByRandom(random_g, seIdHash);
		if (param == null || (null == param.clip))
		{
			return null;
		}
		return sePlay(seIdHash, param, volume, comments);
	}

	public void debugGUI()
    {
    }

    void Awake()
    {
        // The IntroloopPlayer is added as a component next to the listener and the sources.
        introloopPlayer_ = this.gameObject.AddComponent<IntroloopPlayer>();
        listener_ = this.gameObject.AddComponent<AudioListener>();
        listener_.enabled = true;
        
        // Priority 0 is Unity's highest, so BGM and system SE win over voice and SE sources at
        // 256, Unity's lowest.
        bgmSource_ = addAudioSource("bgm", 0);
        
        for (int i = 0; i < voiceSource_.Length; i++)
        {
            voiceSource_[i] = addAudioSource("voice", 256);
        }
        
        // SE sources must exist before the status loop below, because each status captures
        // seSource_[i].
        for (int i = 0; i < seSource_.Length; i++)
        {
            seSource_[i] = addAudioSource("se", 256);
        }
        for (int i = 0; i < seStatus_.Length; i++)
        {
            seStatus_[i] = new SoundStatus(i, seSource_[i]);
        }
        
        sysSeSource_ = addAudioSource("sys", 0);
        // The manager takes the status array built above and starts with every slot free.
        seStatusManager_ = new SoundStatusManager(seStatus_);
        
        bgmSource_.loop = true;
        
        isBgmPlaying_ = false;
        isBgmStop_ = false;
        
        setSeEnable(true);
        setBgmEnable(true);
        
        // Starts SE at 0.4 and BGM at full volume.
        setSeVolume(0.4f);
        setBGMVolume(1.0f);

        bgmId_ = null;
        
        // Takes an untyped source and casts it to AudioSource; null is ignored.
        actionStop_ = (object source) =>
        {
            if (source != null)
            {
                ((AudioSource)source).Stop();
            }
        };
        
        actionIsLoop_ = (object source) =>
        {
            return (source != null) ? ((AudioSource)source).loop : false;
        };
    }
    
    void Update()
    {
        // Restarts the BGM source when it is flagged as playing and enabled but has stopped,
        // including after a non-looping clip ends.
        if (isBgmPlaying_ && IsBgmEnable && (!bgmSource_.isPlaying))
        {
            bgmSource_.Play();
        }
        // Real time rather than scaled time, so SE end times are unaffected by Time.timeScale.
        float now = Time.realtimeSinceStartup;

        if (seStatusManager_ != null)
        {
            // The master volume passed is fade ratio times SE volume; the manager rewrites volumes
            // only when it changes.
            seStatusManager_.update(now, seFadeRatio_ * seVolume_);
        }

        sysSeSource_.volume = sysSeVolume_;
        // Example: user 0.8 × base 0.5 × fade 1 × multiplier 1 gives 0.4. Fade coroutines change
        // only bgmFadeRatio_ and let this line apply it.
        bgmSource_.volume = bgmVolume_ * bgmBaseVolume_ * bgmFadeRatio_ * bgmVolumeMultiplier_;
        foreach (AudioSource source in voiceSource_)
        {
            // Every voice source gets the same volume.
            source.volume = voiceVolume_ * voiceFadeRatio_;
        }
    }
    
    void OnDestroy()
    {
        // Drops any pending BGM load subscription, then releases every cached BGM asset.
        this.stopAsyncLoading();
    	this.unloadBGM(null);
    }
    
    private AudioSource addAudioSource(string category, int priority)
    {
        // Each source lives on its own child GameObject, so crossfades can destroy one source
        // without touching the others.
        AudioSource a = new GameObject(category).AddComponent<AudioSource>();

        a.priority = priority;
        a.velocityUpdateMode = AudioVelocityUpdateMode.Fixed;
        a.gameObject.transform.SetParent(gameObject.transform, false);
        a.gameObject.transform.localPosition = Vector3.zero;
        // Fully 2D, so distance is handled only by calcVolumeByDistance.
        a.spatialBlend = 0.0f;

        return a;
    }
    
    private AudioSource getVoiceAudioSource()
    {
        // Round-robin: with 2 sources the indices go 0, 1, 0, and a source still playing is
        // stopped before it is reused.
        AudioSource source = voiceSource_[voiceCountIndex_];
        if (source.isPlaying)
        {
            source.Stop();
        }
        voiceCountIndex_ = (voiceCountIndex_ + 1) % voiceSource_.Length;
        return source;
    }
    
    private AudioSource getSeAudioSource()
    {
        // Same round-robin over the SE sources.
        AudioSource source = seSource_[seCountIndex_];
        if (source.isPlaying)
        {
            source.Stop();
        }
        seCountIndex_ = (seCountIndex_ + 1) % seSource_.Length;
        return source;
    }
    
    private SoundStatus getSeSoundStatus()
    {
        // Returns the first slot whose start time is 0, or null when all are in use.
        for (int i = 0; i < seStatus_.Length; i++)
        {
            if (seStatus_[i].isFree())
            {
                return seStatus_[i];
            }
        }
        return null;
    }
    
    private void forceBgmStop()
    {
        // Immediate stop with no fade: the pending stop coroutine is cancelled and all coroutines
        // are stopped.
        haltBgmStopCoroutine();
        StopAllCoroutines();
        StopCoroutine("bgmPreLoadStart");
        StopCoroutine("bgmPlayStream1");
        StopCoroutine("bgmStart");
        StopCoroutine("bgmCrossFade2");
        StopCoroutine("bgmCrossFade");
        
        // Fade ratio, volume and playback are all zeroed at once.
        bgmFadeRatio_ = 0.0f;
        bgmSource_.volume = 0.0f;
        bgmSource_.Stop();
        isBgmPlaying_ = false;
        bgmId_ = null;
        
        stopAsyncLoading();
        
        // Removes the incoming source of an unfinished crossfade.
        if (null != newAudioSource_)
        {
            Destroy(newAudioSource_.gameObject);
            newAudioSource_ = null;
        }
        
        if (null != bgmBundle_)
        {
            // Unload(false) releases the bundle but keeps assets already loaded from it.
            bgmBundle_.Unload(false);
            bgmBundle_ = null;
        }
    }
    
    private IEnumerator bgmStop(float sec)
    {
        // An unfinished crossfade's incoming source is dropped first.
        if (null != newAudioSource_)
        {
            Destroy(newAudioSource_.gameObject);
            newAudioSource_ = null;
        }
        
        if (0 < sec)
        {
            //BGMのフェード処理
            float startTime = Time.realtimeSinceStartup;
            // Fraction of volume lost per real second: sec 2 gives 0.5.
            float percentOut = 1.0f / (float)sec;
            
            float target;
            do
            {
                // Leaves without stopping the track if haltBgmStopCoroutine has cleared the flag.
                if (!isBgmStop_)
                {
                    yield break;
                }
                yield return new WaitForEndOfFrame();
                {
                    // Example: sec 2, one second in, gives a ratio of 0.5; the loop ends once it
                    // goes below 0.
                    target = 1f - percentOut * (Time.realtimeSinceStartup - startTime);
                    bgmFadeRatio_ = target;
                }
            } while (target >= 0f);
            
        }


        // Ratio, volume and Stop are applied one frame apart.
        bgmFadeRatio_ = 0.0f;
        yield return null;
        bgmSource_.volume = 0.0f;
        yield return null;
        bgmSource_.Stop();
        
        // Clearing the flag ends the watch loops of the play coroutines.
        isBgmPlaying_ = false;
        bgmId_ = null;

        if (null != bgmBundle_)
        {
            bgmBundle_.Unload(false);
            bgmBundle_ = null;
        }
        else
        {
            // With no bundle in use, the clip itself is released.
            Resources.UnloadAsset(bgmSource_.clip);
            bgmSource_.clip = null;
        }
        
        yield break;
    }
    
    void haltBgmStopCoroutine()
    {
        // Nothing to cancel unless bgmStopWWW has started a stop.
        if (null == bgmStopCoroutine_)
        {
            return;
        }
        StopCoroutine(bgmStopCoroutine_);
        bgmStopCoroutine_ = null;
        // Clearing the flag lets play coroutines started afterwards run normally.
        isBgmStop_ = false;
    }
    
    void stopAsyncLoading()
    {
        if (null != asyncBgmLoading_)
        {
            // Disposing the subscription drops the pending load result.
            asyncBgmLoading_.Dispose();
            asyncBgmLoading_ = null;
        }
    }

    private static string getBasePath()
    {
        // Base URL built from host, platform and language, ending with a slash.
        string path = Configs.AssetHostName + "/client/" + Configs.Platform + "/" + Configs.Language + "/";
        return path;
    }

    private string getUrl(string fileName)
    {
        // The converted template keeps the token, which is then replaced by the file name with
        // .ogg.
        string template = Configs.AssetPathConverter.convertUrl(BGM_NAME_BASE);
        string url = getBasePath() + template.Replace(BGM_NAME_BASE, fileName + ".ogg");
        return url;
    }

    private string getBgmPath(string fileName)
    {
        // Same template, with the token replaced by the file name plus .unity3d; no host is
        // prepended.
        string path = Configs.AssetPathConverter.convertUrl(BGM_NAME_BASE);
        path = path.Replace(BGM_NAME_BASE, fileName + ".unity3d");
        return path;
    }

    private IEnumerator stopBgm(float sec)
    {
        // Nothing is playing, so callers go straight on to loading.
        if (!bgmSource_.isPlaying)
        {
            yield break;
        }
        // A duration of 0 or less: volume is zeroed, and the source stops one frame later.
        if (sec <= 0f)
        {
            bgmSource_.volume = 0.0f;
            yield return null;
            bgmSource_.Stop();
            yield break;
        }

        float percentOut = 1.0f / sec;
        float newAudioVolume = 1.0f;
        float elapsedTime = 0.0f;
        // The fade is scaled from the volume the source had when it began.
        float targetBaseVolume = bgmSource_.volume;
        do
        {
            bgmFadeRatio_ = newAudioVolume;
            yield return null;

            // Example: sec 1 with fixedDeltaTime 0.02 reaches 0 after 50 frames, however long
            // those frames take.
            newAudioVolume = Mathf.Clamp(1.0f - percentOut * elapsedTime, 0.0f, 1.0f);
            bgmSource_.volume = BGMVolume * newAudioVolume * targetBaseVolume;
            // A stop requested from bgmStopWWW during this fade silences the source and hands over
            // to bgmStop.
            if (isBgmStop_)
            {
                bgmSource_.volume = 0.0f;
                yield return null;
                yield break;
            }
            elapsedTime += Time.fixedDeltaTime;
        }
        while (newAudioVolume > 0f);

        bgmSource_.volume = 0.0f;
        yield return null;
        bgmSource_.Stop();
        // The clip asset is released once the source has stopped.
        Resources.UnloadAsset(bgmSource_.clip);
        bgmSource_.clip = null;
    }

    private IEnumerator bgmStart(AudioClip audioClip, float sec, CorePlayerUnity.Callback callback)
    {
        // The loop setting made by the caller before starting is kept.
        bool isLoop = bgmSource_.loop;
        // A streamed clip is played only once it has finished loading.
        while (AudioDataLoadState.Loading == audioClip.loadState)
        {
            yield return 0;
        }

        // Runs after loading and before playback starts.
        callback();
        
        bgmSource_.clip = audioClip;
        bgmLengthTime_ = audioClip.length;
        isBgmReady_ = false;
        
        //BGMのフェード処理
        float startTime = Time.realtimeSinceStartup;
        // With sec 0, percentOut is infinite and the first product is NaN or infinite, so the loop
        // below exits at once and the ratio jumps to 1.
        float percentOut = 1.0f / Mathf.Abs(sec);
        bgmFadeRatio_ = 0.0f;
        
        isBgmPlaying_ = true;
        bgmSource_.loop = isLoop;
        
        bgmSource_.Play();
        // Fade-in over sec seconds: the ratio grows by 1/sec per real second until it passes 1, and
        // is then set to exactly 1.
        while (1f >= (bgmFadeRatio_ = percentOut * (Time.realtimeSinceStartup - startTime)))
        {
            yield return null;
        }
        bgmFadeRatio_ = 1.0f;

        // Watches the track until a stop clears isBgmPlaying_, restarting a looping source that
        // has stopped.
        while (isBgmPlaying_)
        {
            if (bgmSource_.loop)
            {
                if (!bgmSource_.isPlaying)
                {
                    bgmSource_.Play();
                }
            }
            yield return null;
        }
        yield break;

    }

    /// <summary> 現在再生中のBGMをクロスフェードしながら別曲にする(WWW版)　ループ状態維持 </summary>
    private YieldInstruction bgmCrossFadePlayStream(string musicId, float sec)
    {
        // Muted BGM starts no crossfade.
        if (!IsBgmEnable)
        {
            return null;
        }
        
        // URLの作成
        string targetId = musicId;
        if (string.Empty == targetId)
        {
            return null;
        }
        
        // The id is recorded before the bundle loads; the bundle name comes from the id itself,
        // not from the music config.
        bgmId_ = musicId;
        string url = getBgmPath(targetId);
        float targetBaseVolume = 1.0f;
        return StartCoroutine(bgmCrossFade(url, targetId, sec, targetBaseVolume));
    }

    private IEnumerator loadAudioClip(string url, string filename)
    {
        // Waits one frame, then one more if the loader is busy; it does not wait again after that.
        yield return null;

        if (IO.Loader.IsSomethingLoading)
        {
            yield return null;
        }

        AudioClip result = null;
		// Opens the asset bundle and loads the clip named filename from it, keeping the
		// subscription for cancellation.
		var cancel = IO.AsyncAssetLoader.loadAssetBundleAsync(url, null, false)
            .loadAsync<AudioClip>(filename)
			.Subscribe(r => result = r);

        while (null == result)
        {
			// A BGM stop cancels the load and ends with no clip yielded.
			if (isBgmStop_) {
				cancel.Dispose();
				yield break;
			}
            yield return null;
        }

        // Yielded last so callers can read the clip from Current after stepping this enumerator.
        yield return result;
    }

    private IEnumerator bgmCrossFade(string url, string resourceName, float sec, float targetBaseVolume)
    {
        // Loads the clip first; a failed or cancelled load leaves the current track as it is.
        IEnumerator e = loadAudioClip(url, resourceName);
        while (e.MoveNext())
        {
            yield return null;
        }
        AudioClip newBgm = e.Current as AudioClip;
        if (null == newBgm)
        {
            yield break;
        }
        
        // Lowers the outgoing source below the new one, which is created at priority 0.
        bgmSource_.priority = 1;
        newAudioSource_ = addAudioSource("Bgm", 0);
        
        float startTime = Time.realtimeSinceStartup;
        // The new source takes over the current mute setting.
        newAudioSource_.mute = bgmSource_.mute;
        float percentOut = 1.0f / (float)sec;
        newAudioSource_.volume = 0.0f;
        newAudioSource_.clip = newBgm;
        newAudioSource_.loop = true;
        newAudioSource_.Play();

        // usbBgm.cs が再生ボタンだけを押下するケースに対応
        if (!isBgmPlaying_)
        {
            isBgmPlaying_ = true;
        }

        float newAudioVolume = 0.0f;
        do
        {
            bgmFadeRatio_ = 1.0f - newAudioVolume;
            yield return null;

            // Example: sec 4, two seconds in, gives the new source 0.5 × BGMVolume × base while
            // the old one's fade ratio is 0.5.
            newAudioVolume = percentOut * (Time.realtimeSinceStartup - startTime);
            newAudioSource_.volume = BGMVolume * newAudioVolume * targetBaseVolume;
            // Breaking out leaves newAudioSource_ for bgmStop or forceBgmStop to destroy.
            if (isBgmStop_)
                yield break;
        }
        while (1f >= newAudioVolume);
        
        //フェード終了・切替終了
        bgmFadeRatio_ = 1.0f;
        newAudioSource_.volume = 1f * BGMVolume * targetBaseVolume;
        
        // Base volume is updated so Update's formula keeps the level once the new source becomes
        // bgmSource_.
        bgmBaseVolume_ = targetBaseVolume;
        
        bgmSource_.Stop();
        // The old source's GameObject is destroyed, and from here on bgmSource_ refers to the new
        // source.
        Destroy(bgmSource_.gameObject);
        bgmSource_ = newAudioSource_;
        newAudioSource_ = null;
        
        // The same loop watch as the other play paths, on the swapped-in source.
        while (isBgmPlaying_)
        {
            if (bgmSource_.loop)
            {
                if (!bgmSource_.isPlaying)
                {
                    bgmSource_.Play();
                }
            }
            yield return null;
        }
        
        yield break;
    }
    
    //新規に作成したAudioSourceにAudioClipをセットして再生
    private IEnumerator bgmCrossFade2(AudioClip newBgm, float sec, float targetBaseVolume)
    {
        // The same crossfade as bgmCrossFade, for an already-created clip; it waits while the clip
        // is still loading.
        while (AudioDataLoadState.Loading == newBgm.loadState)
        {
            yield return 0;
        }

        bgmSource_.priority = 1;
        newAudioSource_ = addAudioSource("bgm", 0);
        
        float startTime = Time.realtimeSinceStartup;
        newAudioSource_.mute = bgmSource_.mute;
        float percentOut = 1.0f / (float)sec;
        newAudioSource_.volume = 0.0f;
        newAudioSource_.clip = newBgm;
        newAudioSource_.loop = true;
        newAudioSource_.Play();

        // usbBgm.cs が再生ボタンだけを押下するケースに対応
        if (!isBgmPlaying_)
        {
            isBgmPlaying_ = true;
        }

        float newAudioVolume = 0.0f;
        do
        {
            bgmFadeRatio_ = 1.0f - newAudioVolume;
            yield return null;

            // Linear in real time: after sec seconds the new source reaches BGMVolume ×
            // targetBaseVolume.
            newAudioVolume = percentOut * (Time.realtimeSinceStartup - startTime);
            newAudioSource_.volume = BGMVolume * newAudioVolume * targetBaseVolume;
        }
        while (1f >= newAudioVolume);
        
        //フェード終了・切替終了
        newAudioSource_.volume = 1f * BGMVolume * targetBaseVolume;
        
        bgmBaseVolume_ = targetBaseVolume;
        
        bgmSource_.Stop();
        Destroy(bgmSource_.gameObject);
        bgmSource_ = newAudioSource_;
        newAudioSource_ = null;
        
        while (isBgmPlaying_)
        {
            if (bgmSource_.loop)
            {
                if (!bgmSource_.isPlaying)
                {
                    bgmSource_.Play();
                }
            }
            yield return null;
        }

        yield break;
    }
    
    private SoundStatus sePlay(uint idHash, SeParam param, float volume, string comments)
    {
        if (null == param.clip)
        {
            return null;
        }
        float pitch = 1.0f;
        // Picks a cent offset in steps: low -100, high 100, step 50 gives (200 / 50) = 4, so cent
        // is -100 + k × 50 with k drawn by random_g.range(0, 4).
        int cent = param.lowCent + (random_g.range(0, (param.highCent - param.lowCent) / param.stepCent) * param.stepCent);
        if (0 != cent)
        {
            // Cents to pitch ratio: 100 cents gives 2^(100/1200), about 1.0595, one semitone up.
            pitch = Mathf.Pow(2.0f, (float)cent / 1200.0f);
        }
        // The manager may refuse when the same id was started too often or no slot is free.
        SoundStatus status = seStatusManager_.play(idHash, param, volume);
        if (status == null)
        {
            return null;
        }
        AudioSource source = status.Audio;
        source.pitch = pitch;
        source.clip = param.clip;
        // Example: param 0.5 × volume 0.875 × SeVolume 0.4 gives 0.175.
        source.volume = param.volume * volume * SeVolume;
        source.loop = param.isLoop;
        // Delayed start; the manager already counted the delay in the slot's end time.
        source.PlayDelayed(param.delaySec);
        // Set after setup, because setup clears Comments.
        status.Comments = comments;
        return status;
    }
    
    private void seFadeUpdateHandler(float value)
    {
        // Callback target for updateFade when the SE fade ratio is tweened.
        seFadeRatio_ = value;
    }

    private void voiceFadeUpdateHandler(float value)
    {
        voiceFadeRatio_ = value;
    }
    
    private IEnumerator updateFade(float from, float to, float sec, System.Action<float> updateDelegate)
    {
        // Uses scaled Time.deltaTime; with sec 0 the loop is skipped and the end value is applied
        // at once.
        float elapse = 0f;
        
        while (elapse < sec)
        {
            elapse += Time.deltaTime;
            
            float rate = Mathf.Min(1f, elapse / sec);
            
            // Example: from 1 to 0 over 2 seconds, halfway gives 0.5.
            float value = NTweener.linear(from, to, rate);
            
            updateDelegate(value);
            
            yield return null;
        }
        
        // The end value is applied exactly, whatever the last step produced.
        updateDelegate(to);
    }
    
    // インスタンス
    private AudioListener listener_;

    // BGM用
    private AudioSource bgmSource_;
    /// <summary>
    /// The incoming crossfade source; non-null only between its creation and the swap into
    /// bgmSource_.
    /// </summary>
    private AudioSource newAudioSource_;
    /// <summary>
    /// Keeps the play coroutines' watch loops and Update's restart active; bgmStop and forceBgmStop
    /// clear it.
    /// </summary>
    private bool isBgmPlaying_;
    /// <summary>
    /// True while a stop started by bgmStopWWW is running; play and load coroutines abandon their
    /// work when they see it.
    /// </summary>
    private bool isBgmStop_;
    /// <summary>
    /// True from a play request until the clip or asset is in place.
    /// </summary>
    private bool isBgmReady_;
    private float bgmLengthTime_;

    /// <summary>
    /// Unloaded by bgmStop and forceBgmStop when set.
    /// </summary>
    private AssetBundle bgmBundle_;

    // 現在の設定
    private string bgmId_;
    /// <summary>
    /// User BGM volume, clamped to 0..1.
    /// </summary>
    private float bgmVolume_ = 1.0f;
    /// <summary>
    /// Per-track volume from the music config or the caller.
    /// </summary>
    private float bgmBaseVolume_ = 1.0f;

    // SE用
    AudioSource sysSeSource_;
    AudioSource[] seSource_ = new AudioSource[SE_SOURCE_COUNT];
    SeTable seTable_;
    SoundStatus[] seStatus_ = new SoundStatus[SE_SOURCE_COUNT];
    SoundStatusManager seStatusManager_;

    float sysSeVolume_ = 1.0f;
    float seVolume_ = 1.0f;

    /// <summary>
    /// Round-robin index for getSeAudioSource.
    /// </summary>
    int seCountIndex_ = 0;

    /// <summary>
    /// Fade factor for all SE, written by seFadeUpdateHandler.
    /// </summary>
    float seFadeRatio_ = 1.0f;

    System.Action<object> actionStop_;
    System.Func<object, bool> actionIsLoop_;

    // Voice用
    private AudioSource[] voiceSource_ = new AudioSource[VOICE_SOURCE_COUNT];

    int voiceCountIndex_ = 0;
    float voiceVolume_ = 1.0f;

    float voiceFadeRatio_ = 1.0f;

	/// <summary>
	/// BGM fade factor in 0..1, written by the fade coroutines and applied by Update.
	/// </summary>
	float bgmFadeRatio_ = 1.0f;

    // 距離
    float earshot_ = 1.0f;
    /// <summary>
    /// Floor for calcVolumeByDistance.
    /// </summary>
    float earshotMinVolume_ = 1.0f;
    Vector3 listenerPosition_ = Vector3.zero;

    /// <summary>
    /// Static, so every instance shares one generator, seeded once by the static constructor.
    /// </summary>
    static PMath.Xorshift random_g;
    
    IEnumerator bgmStopCoroutine_;
    IDisposable asyncBgmLoading_;
    
    static CorePlayerUnity() {
        // Keeps the low 32 bits of the current tick count as the seed.
        uint seed = (uint)(DateTimeOffset.Now.Ticks & 0xFFFFFFFF);
        random_g = new Xorshift(seed);
    }
    
    // 個別音量調整用のクラス
    private class SeParam
    {
        /// <summary>
        /// Stays null when the sound has no file or no clip can be loaded, and sePlay treats that
        /// param as unplayable.
        /// </summary>
        public AudioClip clip = null;
        public float volume = 1.0f;
        public float delaySec = 0.0f;
        public bool isLoop = false;
        public int lowCent = 0;
        public int highCent = 0;
        public int stepCent = 1;
        
        public SeParam(string id, Dictionary<string, AudioClip> cache)
        {
            // The row id names a row of the sound config.
            PlayerConfigUnity.SoundInfo info = PlayerConfigUnity.getSoundInfo(id);
            if (info.FileName == string.Empty)
            {
                return;
            }
            AudioClip cachedClip;
            // Clips are cached by file name and shared across rows, so a file used by several rows
            // is loaded once.
            if (!cache.TryGetValue(info.FileName, out cachedClip))
            {
                cachedClip = (AudioClip)SceneResources.load<AudioClip>(info.FileName);
                if (null == cachedClip)
                {
                    // Falls back to Resources when SceneResources has no such clip.
                    cachedClip = Resources.Load(info.FileName) as AudioClip;
                    if (null == cachedClip)
                    {
                        return;
                    }
                }
                cache.Add(info.FileName, cachedClip);
            }
            clip = cachedClip;
            volume = info.Volume;
            delaySec = info.DelaySec;
            isLoop = info.IsLoop;
            lowCent = info.LowCent;
            highCent = info.HighCent;
            stepCent = info.StepCent;
        }
    }
    
    private class SeParamPack
    {
        /// <summary>
        /// All variants registered under one sound key.
        /// </summary>
        public List<SeParam> seParams = new List<SeParam>();
        
        public SeParam getByRandom(Xorshift random)
        {
            // Picks a variant index with the shared generator.
            int idx = random.range(0, seParams.Count - 1);
            return seParams[idx];
        }
    }

    private class SeTable
    {
        /// <summary>
        /// Maps CRC32 of a sound key to its pack of variants.
        /// </summary>
        public Dictionary<uint, SeParamPack> seParamPacks = new Dictionary<uint, SeParamPack>();
        public Dictionary<string, AudioClip> audioClipCache = new Dictionary<string, AudioClip>();
        public SeTable()
        {
            audioClipCache.Clear();

            SeParamPack currentPack = null;
            // Reads rows "0", "1", ... until getSoundInfo returns null.
            for (int i = 0; ; i++)
            {
                string id = i.ToString();
                PlayerConfigUnity.SoundInfo info = PlayerConfigUnity.getSoundInfo(id);
                if (info == null)
                {
                    break;
                }
                // A row with a key opens a new pack, and rows with an empty key join the current
                // pack as variants. Example: rows "a", "", "b" give "a" two variants and "b" one.
                if(info.Key.Length != 0)
                {
                    currentPack = new SeParamPack();
                    uint key = PMath.CRC32.compute(info.Key);
                    // Keys must be distinct: Dictionary.Add throws on a repeated hash.
                    seParamPacks.Add(key, currentPack);
                }
                currentPack.seParams.Add(new SeParam(id, audioClipCache));
            }
        }
        
        public SeParam getByRandom(Xorshift random, string key)
        {
            // Hashes a string key with the same CRC32 used in the constructor.
            uint hash = CRC32.compute(key);
            return getByRandom(random, hash);
        }
        
        public SeParam getByRandom(Xorshift random, uint hash)
        {
            SeParamPack pack;
            if(!seParamPacks.TryGetValue(hash, out pack))
            {
                // Unknown hashes return null, which sePlay turns into handle -1.
                return null;
            }
            return pack.getByRandom(random);
        }
    }

    private class SoundStatus
    {
        /// <summary>
        /// One slot per SE source. The two embedded nodes let a slot sit in a holder list and the
        /// manager's active list without new allocations.
        /// </summary>
        public SoundStatus(int index, AudioSource source)
        {
            index_ = index;
            source_ = source;
            startTime_ = 0f;
            endTime_ = 0f;
            holderNode_ = new LinkedListNode<SoundStatus>(this);
            managerNode_ = new LinkedListNode<SoundStatus>(this);
            idHash_ = 0;
            handle_ = -1;
            Comments = null;
        }
        
        public int Index {
            get { return index_; }
        }
        
        public LinkedListNode<SoundStatus> HolderNode {
            get { return holderNode_; }
        }
        
        public LinkedListNode<SoundStatus> ManagerNode {
            get { return managerNode_; }
        }
        
        public float StartTime {
            get { return startTime_; } 
        }
        
        public float EndTime {
            get { return endTime_; }
        }
        
        public AudioSource Audio {
            get { return source_; }
        }
        
        public float Volume {
            get { return volume_; }
        }

        public float ParamVolume {
            get { return paramVolume_; }
        }

        public uint IdHash {
            get { return idHash_; }
        }
        
        public int Handle {
            get { return handle_; }
        }

        public string Comments { get; set; }

        public void setup(int handle, uint idHash, float now, float length, SeParam param, float volume)
        {
            handle_ = handle;
            startTime_ = now;
            // A looping clip gets no finite EndTime, so update() leaves it playing until it is
            // stopped.
            endTime_ = param.isLoop ? float.MaxValue : now + length;
            volume_ = volume;
            paramVolume_ = param.volume;
            idHash_ = idHash;
            Comments = null;
        }
        
        public void setVolume(float volume)
        {
            volume_ = volume;
        }

        public void clear()
        {
            // Frees the source and resets the slot so isFree reports it free.
            if (source_.isPlaying)
            {
                source_.Stop();
            }
            
            source_.clip = null;
            
            startTime_ = 0f;
            endTime_ = 0f;
            // Leaves its per-id holder list; the manager removes the active-list node itself.
            if (holderNode_.List != null)
            {
                holderNode_.List.Remove(holderNode_);
            }
            handle_ = -1;
            Comments = null;
        }
        
        public bool isFree()
        {
            // A start time of 0 marks a free slot.
            return (0f == startTime_);
        }

        int index_;
        AudioSource source_;
        float startTime_;
        float endTime_;
        float volume_;
        float paramVolume_;
        LinkedListNode<SoundStatus> holderNode_;
        /// <summary>
        /// Node in the manager's active list, which is kept ordered by end time.
        /// </summary>
        LinkedListNode<SoundStatus> managerNode_; // 終了時間ソート済みのノード
        uint idHash_;
        int handle_;
    }
    
    /// <summary>
    /// Per-id list of live SE slots in start order, used for rate limiting.
    /// </summary>
    private class SoundStatusHolder
    {
        public SoundStatusHolder()
        {
            list_ = new LinkedList<SoundStatus>();
        }
        
        public bool isFrequencyPlaying(uint seIdHash, float now, float period, int times, float volume)
        {
            // Fewer live entries than the limit can never reach it.
            if (list_.Count < times)
            {
                return false;
            }
            int count = 0;
            // Walks from the newest start back to the oldest.
            LinkedListNode<SoundStatus> current = list_.Last;
            float timeBorder = now - period;
            
            while (null != current)
            {
                if (current.Value.IdHash == seIdHash)
                {
                    // An older start beyond the window ends the search with no limit reached.
                    if (current.Value.StartTime < timeBorder)
                    {
                        return false;
                    }
                    else if (current.Value.StartTime == now)
                    {
                        // Another start of the same id in this same update tick is refused
                        // outright.
                        return true;
                    }
                    count++;
                    // Example with period 1/6 and times 2: starts at 10.00 and 10.10, request at
                    // 10.15, border 9.983, both counted, refused; at 10.20 the border is 10.033
                    // and 10.00 falls outside, so it is allowed.
                    if (count == times)
                    {
                        return true;
                    }
                }
                current = current.Previous;
            }
            return false;
        }
        
        public void add(SoundStatus status)
        {
            list_.AddLast(status.HolderNode);
        }
        
        private void remove(LinkedListNode<SoundStatus> node)
        {
            list_.Remove(node);
            node.Value.clear();
        }
        
        LinkedList<SoundStatus> list_;
    }

    private class SoundStatusManager
    {
        /// <summary>
        /// Manages a free-index stack and an active list sorted by end time, over the shared status
        /// array.
        /// </summary>
        public SoundStatusManager(SoundStatus[] statuses)
        {
            statuses_ = statuses;
            holderMap_ = new Dictionary<uint, SoundStatusHolder>();
            freeList_ = new List<int>(statuses.Length);
            activeList_ = new LinkedList<SoundStatus>();
            now_ = 0f;
            masterVolume_ = 1f;
            // The capacity equals the slot count here, so every index starts free.
            for (int i = 0; i < freeList_.Capacity; ++i)
            {
                freeList_.Add(i);
            }
        }
        
        public void update(float now, float masterVolume)
        {
            LinkedListNode<SoundStatus> currentNode = activeList_.First;
            now_ = now;
            // Volumes are rewritten only when the fade ratio or SE volume has changed since the last
            // update, which avoids touching every source each frame.
            bool isVolumeUpdate = (masterVolume_ != masterVolume);
            while (null != currentNode)
            {
                // The next node is captured first, because stop unlinks the current node.
                LinkedListNode<SoundStatus> nextNode = currentNode.Next;
                // Slots whose end time has passed are stopped and freed.
                if (currentNode.Value.EndTime <= now_)
                {
                    stop(currentNode.Value);
                }
                else if (isVolumeUpdate)
                {
                    // Example: per-handle 0.8 × param 0.5 × master 0.4 gives 0.16.
                    currentNode.Value.Audio.volume = currentNode.Value.Volume * currentNode.Value.ParamVolume * masterVolume;
                }
                currentNode = nextNode;
            }
            masterVolume_ = masterVolume;
        }
        
        public SoundStatus play(uint seIdHash, SeParam param, float volume)
        {
            SoundStatusHolder holder;
            if (holderMap_.TryGetValue(seIdHash, out holder))
            {
                // At most 2 starts of one id within 1/6 second.
                if (holder.isFrequencyPlaying(seIdHash, now_, 1f / 6f, 2, volume))
                {
                    return null;
                }
            }
            else
            {
                // The first play of an id creates its holder.
                holder = new SoundStatusHolder();
                holderMap_.Add(seIdHash, holder);
            }
            
            // The slot's length covers the clip plus its start delay.
            SoundStatus newStatus = activate(seIdHash, now_, param.clip.length + param.delaySec, param, volume);
            
            if (null == newStatus)
            {
                return null;
            }
            
            holder.add(newStatus);

            return newStatus;
        }
        
        public SoundStatus getHandleStatus(int handle)
        {
            if (handle == -1)
            {
                return null;
            }
            // The low bits give the slot index; out-of-range results return null.
            int index = handleToIndex(handle);
            if ((0 > index) || (statuses_.Length <= index))
            {
                return null;
            }
            SoundStatus status = statuses_[index];
            // A reused slot carries a newer handle, so old handles stop matching.
            if (status.Handle != handle)
            {
                return null;
            }
            return status;
        }
        
        public bool isPlaying(int handle)
        {
            if (handle == -1)
            {
                return false;
            }
            int index = handleToIndex(handle);
            // The index is used directly here.
            SoundStatus status = statuses_[index];
            if (status.Handle != handle)
            {
                return false;
            }
            return true;
        }
        
        public void stop(int handle)
        {
            if (handle == -1)
            {
                return;
            }
            int index = handleToIndex(handle);
            SoundStatus status = statuses_[index];
            if (status.Handle != handle)
            {
                return;
            }
            // Stops only when the slot still belongs to this handle.
            stop(status);
        }
        
        private void stop(SoundStatus status)
        {
            // Order: unlink from the active list, clear the slot (which also unlinks its holder
            // node), then return the index for reuse.
            activeList_.Remove(status.ManagerNode);
            status.clear();
            freeList_.Add(status.Index);
        }
        
        public void stopComments(string comments)
        {
            if (activeList_.Count == 0)
            {
                return;
            }
            
            // Walks backwards, keeping the previous node before stop unlinks the current one.
            LinkedListNode<SoundStatus> currentNode = activeList_.Last;
            while (null != currentNode)
            {
                LinkedListNode<SoundStatus> nextNode = currentNode.Previous;
                // A null tag never matches, even when comments is null.
                if (currentNode.Value.Comments != null && currentNode.Value.Comments == comments)
                {
                    this.stop(currentNode.Value);
                }
                currentNode = nextNode;
            }
        }
        
        private SoundStatus activate(uint idHash, float now, float length, SeParam param, float volume)
        {
            if (0 == freeList_.Count)
            {
                return null;
            }
            
            // Pops from the end of the free list, so the most recently freed slot is reused first.
            int index = freeList_[freeList_.Count - 1];
            
            freeList_.RemoveAt(freeList_.Count - 1);
            
            SoundStatus status = statuses_[index];
            
            int handle = issueHandle(status.Index);
            
            status.setup(handle, idHash, now, length, param, volume);
            
            if (activeList_.Count == 0)
            {
                activeList_.AddLast(status.ManagerNode);
            }
            else if (status.Audio.loop)
            {
                // When the slot's AudioSource currently has loop set, the node goes to the tail
                // without the scan.
                activeList_.AddLast(status.ManagerNode);
            }
            else
            {
                // Scans back from the tail for the first slot ending earlier. Example: ends [1.0,
                // 2.0, max], new 1.5, passes max and 2.0, stops at 1.0, giving [1.0, 1.5, 2.0,
                // max].
                LinkedListNode<SoundStatus> currentNode = activeList_.Last;
                
                while (true)
                {
                    //現在繰られている SE よりも、終りが後
                    if (currentNode.Value.EndTime < status.EndTime)
                    {
                        activeList_.AddAfter(currentNode, status.ManagerNode);
                        break;
                    }
                    
                    //もし最初でもループを抜ける
                    LinkedListNode<SoundStatus> previousNode = currentNode.Previous;
                    if (null == previousNode)
                    {
                        // Every slot ends later, so the new slot becomes the head.
                        activeList_.AddBefore(currentNode, status.ManagerNode);
                        break;
                    }
                    
                    currentNode = previousNode;
                }
            }
            
            return status;
        }
        
        // GC.Alloc を削るために開放したりしたら壊れるかもしれないので、
        // 常に管理するハンドルを割り当てるようにしておく。
        int issueHandle(int index)
        {
            serialNumber_++;
            // Example: index 5, serial 3 gives 5 | (3 << 16) = 196613.
            int handle = (index | (serialNumber_ << SERIAL_SHIFT));
            return handle;
        }

        int handleToIndex(int handle)
        {
			if (handle == -1) {
				return -1;
			}
            // The mask keeps the low 14 bits: 196613 & 0x3FFF gives 5.
            return (handle & INDEX_MASK);
        }
        
        SoundStatus[] statuses_;
        Dictionary<uint, SoundStatusHolder> holderMap_;
        List<int> freeList_;
        LinkedList<SoundStatus> activeList_;
        float now_;
        float masterVolume_;
        const int INDEX_MASK = 0x00003FFF;
        const int SERIAL_SHIFT = 16;
        int serialNumber_;
    }

    /// <summary>
    /// Standalone looping SE object that follows Player's SE volume and mute and removes itself
    /// once its source stops.
    /// </summary>
    [RequireComponent(typeof(AudioSource))]
    public class LoopSeHolder : MonoBehaviour
    {
        void Awake()
        {
            audioSource_ = gameObject.GetComponent<AudioSource>();
        }

        void Update()
        {
            // Destroys its own GameObject once the source is no longer playing.
            if(!audioSource_.isPlaying)
            {
                Destroy(gameObject);
                return;
            }
            // Follows later SE volume and enable changes every frame.
            audioSource_.volume = Player.SeVolume;
			audioSource_.mute = !Player.IsSeEnable;
        }

        public AudioSource play(AudioClip clip, float volume)
        {
            audioSource_.volume = Player.SeVolume;
			audioSource_.mute = !Player.IsSeEnable;
            // Loops until the source is stopped from outside, which then triggers the destroy in
            // Update.
            audioSource_.loop = true;
            audioSource_.clip = clip;
            audioSource_.Play();
            return audioSource_;
        }
        AudioSource audioSource_;
    }

	/// <summary>
	/// Asset type loaded and cached for intro-loop BGM; Volume is set just before PlayFade.
	/// </summary>
	private class IntroloopAudio : UnityEngine.Object {
		public AudioClip audioClip;
		public float ClipLength;
		public float Volume;
	}

	/// <summary>
	/// Component added in Awake; stopBGM and the intro-loop coroutine call Stop and PlayFade on it.
	/// </summary>
	private class IntroloopPlayer : MonoBehaviour {
		public void Stop() { }
		public void PlayFade(IntroloopAudio a, float b) { }
	}
}
}
