/*
 * Drives CRI ADX audio for a Unity object: one dedicated source plays BGM from cue sheets bound
 * out of CPK archives, while sound effects play through a fixed pool of twenty disabled
 * CriAtomSource components addressed by integer handles. setup must run first, because its
 * coroutine loads and registers the ACF and main ACB, fills the cue id maps and the pool, and
 * creates the listener before invoking the callback. The play, stop and cue lookup methods rely on
 * those fields being set. BGM binders are kept in one dictionary keyed by cue sheet name, shared
 * by loadBGM, playBGM and the unload methods. LateUpdate returns finished SE holders to the free
 * list, and category volume and mute settings cover user settings, fades and app pause or focus
 * changes.
 */
#pragma warning disable 108
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UniRx;
using UniRx.Triggers;
using IO;
using static Configs;
using Diagnostics;
using PMath;

namespace Sound
{
	/// <summary>
	/// The enable and volume overrides here write to the CRI "bgm" and "se" categories rather than
	/// to individual sources.
	/// </summary>
	public sealed class CorePlayerAdx : CorePlayer
	{
		//-----------------------------------------------
		// BGM
		//-----------------------------------------------
		private SerialDisposable      asyncBgmLoading_ = new SerialDisposable();

		/// <summary>
		/// Raw ACF and main ACB bytes, filled by the WhenAll in setupCore before
		/// CriAtomEx.RegisterAcf and CriAtom.AddCueSheet consume them.
		/// </summary>
		private byte[]          acfBin_;
		private byte[]          acbBin_;
		/// <summary>
		/// Id and file name of the requested BGM. playBGM sets both before loading completes and
		/// compares against them to drop repeats, and stopBGM clears them.
		/// </summary>
		private string          musicId_;
		private string          bgmFileName_;
		private bool            isAutoBgmCache_;

		/// <summary>
		/// Single source for BGM in the "bgm" category. Its cueSheet names the sheet currently
		/// added for BGM, and that name is used to spare the sheet's binder when the cache is
		/// pruned.
		/// </summary>
		private CriAtomSource   atomSourceBgm_;
		private CriAtomListener atomListener_;
		private Transform       atomListenerTrans_;

		/// <summary>
		/// Built from the main ACB's cue list in setupCore: name to id, id to name, and the cue ids
		/// in the order the ACB lists them, which backs the index-based accessors near the end.
		/// </summary>
		private Dictionary<string, uint> cueNameToIdMap_;
		private Dictionary<uint, string> cueIdToNameMap_;
		private List<uint>               indexToCueIdList_;

		private Action<object>                   actionStop_;
		private Func<object, bool>               actionIsLoop_;
		/// <summary>
		/// Pool of SE holders indexed by the low bits of a handle. freeAtomSources_ holds unused
		/// indices as a stack, and activeAtomSources_ links the holders in use through each
		/// holder's own node.
		/// </summary>
		private List<AtomSourceHolder>           atomSources_;
		private List<int>                        freeAtomSources_;
		private LinkedList<AtomSourceHolder>     activeAtomSources_;

		/// <summary>
		/// Maps the CRC32 of each sound effect table key to its parameters. Lookups by name hash
		/// the name the same way, and lookups by uint take the hash directly. An empty table makes
		/// the pause and focus handlers return early.
		/// </summary>
		private Dictionary<uint, SEParam>        seReverseTable_ = new Dictionary<uint, SEParam>();

		/// <summary>
		/// CPK binders keyed by cue sheet name. bindBGM fills it, addCache keeps one binder per
		/// key, and the unload methods dispose entries as they remove them.
		/// </summary>
		private Dictionary<string, CriFsBinder> bgmAssetCache_  = new Dictionary<string, CriFsBinder>();

		public override bool IsBgmEnable {
			get { return isBgmEnable_; }
		}

		public override bool IsSeEnable {
			get { return isSeEnable_; }
		}

		public override float BGMVolume {
			get { return bgmVolume_; }
		}

		public override float SeVolume {
			get { return seVolume_; }
		}

		public override string BgmId {
			// Returns null while a fade is pending on the base class observer, so callers see no
			// current id mid-fade even though musicId_ is still set.
			get { return (null == fadeBgmVolObserver_.Disposable) ? musicId_ : null; }
		}

		public override bool IsBGMPlaying {
			get {
				// With no id nothing counts as playing, whatever the player status. Prep counts as
				// playing because the cue has been ordered and is being prepared.
				if (String.IsNullOrEmpty(BgmId)) {
					return false;
				}

				CriAtomExPlayer.Status status = atomSourceBgm_.player.GetStatus();
				return status == CriAtomExPlayer.Status.Playing || status == CriAtomExPlayer.Status.Prep;
			}
		}

		// フェード中か(IsBGMPlayingは、フェードから切り離されてbgmは止まったがvoice通信中ならTrueを返す呼び出し側がそれを踏まえてチェックするため、この状態を取るAPI追加)
		public override bool IsBGMFading {
			get { return null != fadeBgmVolObserver_.Disposable; }
		}

		// これらはこのクラスが、グローバルな設定を担うように変更したため、オーバーライドして、調整する。
		public override void setBgmEnable(bool value) {
			// A repeated value returns early, so the category mute is only touched on a real
			// change.
			if (value == isBgmEnable_) {
				return;
			}
			isBgmEnable_ = value;
			// マスター側から操作するとき、BGMのフェードの干渉などが起きてしまい整合性をとることが面倒なので、カテゴリは直接操作しない
			applyMuteToCategory(true, false);
		}

		public override void setSeEnable(bool value) {
			if (value == isSeEnable_) {
				return;
			}
			isSeEnable_ = value;
			applyMuteToCategory(false, true);
		}

		public override void setBGMVolume(float volume) {
			// The stored user volume is combined with bgmVolumeMultiplier_ when pushed to the
			// category, so a fade multiplier survives a settings change.
			bgmVolume_ = volume;
			applyVolumeToCategory(true, false);
		}

		public override void setSeVolume(float volume) {
			seVolume_ = volume;
			applyVolumeToCategory(false, true);
		}

		private bool isBgmEnable_ = true;                             // ボリュームとは別にメソッドで切り替える可能性(ユーザー設定を上書き等したい場合)があるので、セッターで直接cri切り替えはしない
		private bool isSeEnable_  = true;

		private float bgmVolume_           = 1.0f;
		private float seVolume_            = 1.0f;
		private float bgmVolumeMultiplier_ = 1.0f;                    // フェード中など、ユーザー環境設定に影響を与えず再生するボリューム

		public override void setup(Action callback, Action destroy)
		{
			// Rebuilds the reverse table from every key in the effect table, hashing SEParam.Key
			// rather than the raw key, so name lookups must hash that same key string.
			seReverseTable_.Clear();
			var table = new Sound_EffectTableAccessor();
			foreach (var k in table.Keys) {
				var seParam = new SEParam(k);
				var hash    = PMath.CRC32.compute(seParam.Key);
				seReverseTable_[hash] = seParam;
			}
			table.Dispose();
			table = null;

			// Errors and completion from setupCore are swallowed by the empty observer; success is
			// signalled only through callback at the end of setupCore.
			Observable.FromCoroutine(cancel => setupCore(cancel, callback)).Subscribe(Observer.Create<Unit>(u => {}, e => {}, () => {}));

			// destroy runs when this component's GameObject is destroyed, through UniRx's
			// OnDestroy trigger.
			this.OnDestroyAsObservable().Subscribe(_ => {
				if (null != destroy) {
					destroy();
				}
			});
		}

		private void OnDestroy()
		{
			// Cancelling first keeps an in-flight bind from reaching addCache after unloadBGM has
			// disposed and cleared the cache.
			stopAsyncLoading();

			unloadBGM();

			if (null == seReverseTable_) {
				return;
			}
			seReverseTable_.Clear();
		}

		private IEnumerator setupCore(CancellationToken cancel, Action callback)
		{
			if (cancel.IsCancellationRequested) {
				yield break;
			}

			{
				// CriAtomExAcb.AcbRegisterし、CriAtomSource.cueSheetで使用できるようにする
				var go = new GameObject();
				go.transform.SetParent(transform, false);
				var atom = go.AddComponent<CriAtom>();
				atom.dontDestroyOnLoad = true;

				// Both files load in parallel. Each Select stores its bytes in a field as a side
				// effect, and StartAsCoroutine suspends setupCore until both finish or cancel is
				// requested.
				yield return Observable.WhenAll<byte[]>(
					PlayerConfigAdx.loadAcfFile().Select<TextAsset, byte[]>(i => { return acfBin_ = i.bytes; }),
					PlayerConfigAdx.loadAcbFile().Select<TextAsset, byte[]>(i => { return acbBin_ = i.bytes; })
				).StartAsCoroutine(cancel);
			}

			// Cancellation during the load stops setup before the ACF is registered, and callback
			// is then not called.
			if (cancel.IsCancellationRequested) {
				yield break;
			}

			CriAtomEx.RegisterAcf(acfBin_);
			CriAtom.AddCueSheet(PlayerConfigAdx.CueSheetName, acbBin_, PlayerConfigAdx.AwbFileName);

			{
				// ACBファイルにセットされているキュー名とキューIDを登録しておく
				var x = CriAtom.GetAcb(PlayerConfigAdx.CueSheetName);
				cueNameToIdMap_ = new Dictionary<string, uint>();
				cueIdToNameMap_ = new Dictionary<uint, string>();
				indexToCueIdList_ = new List<uint>();
				foreach (CriAtomEx.CueInfo cueInfo in x.GetCueInfoList()) {
					// CRI reports cue ids as int. They are stored as uint with the same bits, so
					// playSECue can cast them back.
					uint cueId = reinterpretIntToUint(cueInfo.id);
					// Dictionary.Add throws on a repeated key, so names and ids in the ACB's cue
					// list must each be unique for setup to finish.
					cueNameToIdMap_.Add(cueInfo.name, cueId);
					cueIdToNameMap_.Add(cueId,        cueInfo.name);
					indexToCueIdList_.Add(cueId);
				}

				// The pool size is fixed here. The loop runs to the list's Capacity, which equals
				// this count, and allocAtomSourceHolder returns null once all are taken instead of
				// growing the pool.
				int defaultAtomSourceCount = 20;
				atomSources_     = new List<AtomSourceHolder>(defaultAtomSourceCount);
				freeAtomSources_ = new List<int>(defaultAtomSourceCount);
				activeAtomSources_ = new LinkedList<AtomSourceHolder>();
				for (int i = 0; i < atomSources_.Capacity; i++) {
					var criSource = gameObject.AddComponent<CriAtomSource>();
					// Pool sources start disabled. LateUpdate drives the active ones, and
					// AutoDestroySSource enables a source for 3D use.
					criSource.enabled = false;
					criSource.player.SetCategory("se");
					criSource.cueSheet = PlayerConfigAdx.CueSheetName;
					criSource.use3dPositioning = false;
					atomSources_.Add(new AtomSourceHolder(criSource));
					freeAtomSources_.Add(i);
					// Yields after indices 0, 4, 8, 12 and 16, so creating the twenty components
					// is spread over five extra frames.
					if ((i % 4) == 0) {
						yield return null;
					}
				}
			}

			// Unlike the pool sources, the BGM source is left enabled and has no cue sheet until a
			// BGM load sets one.
			atomSourceBgm_  = gameObject.AddComponent<CriAtomSource>();
			atomSourceBgm_.player.SetCategory("bgm");

			{
				// リスナ
				var go = new GameObject();
				GameObject.DontDestroyOnLoad(go);
				go.transform.SetParent(transform, false);
				atomListener_ = go.AddComponent<CriAtomListener>();
			}
			atomListenerTrans_ = atomListener_.transform;
			// The listener starts at the world origin with no rotation until a caller moves it.
			setListenerPos(Vector3.zero, Quaternion.identity);

			// Both delegates take an untyped source and cast it to CriAtomSource. A null source
			// means no stop and not looping.
			this.actionStop_ = (object source) => {
				if (null != source) {
					((CriAtomSource)source).Stop();
				}
			};

			this.actionIsLoop_ = (object source) => {
				return (null != source) ? ((CriAtomSource)source).loop : false;
			};

			// Reached only if neither cancellation check fired, after all pool sources and the
			// listener exist.
			callback();
		}

		public override uint getUintIdFromStrId(string id)
		{
			// Unknown names give 0, so 0 doubles as the not-found result.
			if (cueNameToIdMap_.ContainsKey(id) == false) {
				return 0;
			}
			return cueNameToIdMap_[id];
		}

		// ダンジョン進行時にBGM再生用
		public override void playBGM(string musicId, Action<bool> callback, bool redo)
		{
			// An empty id is ignored without calling callback.
			if (String.IsNullOrEmpty(musicId)) {
				return;
			}

			// A paused BGM source is unpaused first, also when the request is then dropped as a
			// repeat.
			if (atomSourceBgm_.IsPaused()) {
				atomSourceBgm_.Pause(false);
			}

			var dataAccess = MusicTableAccessor.Instance;
			var bgmFile    = dataAccess.getFileName(musicId);
			// Without redo, a request for the current id, or for another id that maps to the same
			// BGM file, only reports false to callback and leaves playback untouched. redo forces
			// a fresh load and play.
			if (!redo) {
				if (musicId_ == musicId) {
					if (null != callback) {
						callback(false);
					}
					return;
				}
				else if (bgmFileName_ == bgmFile) {
					if (null != callback) {
						callback(false);
					}
					return;
				}

			}

			var assetBundle = dataAccess.getAssetBundleFile(musicId);
			var cueName     = dataAccess.getCueSheetName(musicId);
			var volume      = dataAccess.getVolume(musicId);

			var status = atomSourceBgm_.player.GetStatus();

			// 再生状態なら、完了させておく
			if (status == CriAtomExPlayer.Status.Playing || status == CriAtomExPlayer.Status.Prep) {
				// stopBGM also cancels any previous load and removes the current cue sheet, so the
				// new sheet starts from a cleared state.
				stopBGM();
			}

			// The ids are set before loading finishes, so a second call during loading is treated
			// as a duplicate. stopBGM clears them.
			musicId_  = musicId;
			bgmFileName_ = bgmFile;

			// Assigning to the SerialDisposable disposes the previous subscription, which cancels
			// an older load still in progress. The new load reports true to callback once the cue
			// has been ordered to play, and load errors are only logged.
			asyncBgmLoading_.Disposable = Observable.FromMicroCoroutine(
				(obs, cancel) => bgmADXAssetLoadStart(obs, cancel, bgmFile, cueName, volume)
			)
			   .Subscribe(_ => {
					if (null != callback) {
						callback(true);
					}
				}, ex => {
					Error.warn(ex.Message);
				})
				.AddTo(gameObject);
		}

		private void stopAsyncLoading()
		{
			// Setting the inner disposable to null disposes it, which cancels the load coroutine
			// through its CancellationToken.
			if (null != asyncBgmLoading_) {
				asyncBgmLoading_.Disposable = null;
			}
		}

		private IEnumerator bgmADXAssetLoadStart(IObserver<Unit> obs, CancellationToken cancel, string fileName, string cueName, float volume = 1.0f)
		{
			if (cancel.IsCancellationRequested) {
				yield break;
			}

			// bindBGM returns the cached binder at once when the cue sheet is already cached.
			// Otherwise it binds the CPK named fileName plus ".cpk".
			var wait = bindBGM(fileName + ".cpk", cueName).ToYieldInstruction(false, cancel);

			// The wait is polled each frame rather than yielded directly, so cancellation is
			// checked between frames.
			while (wait.IsDone == false && cancel.IsCancellationRequested == false) {
				yield return null;
			}
				
			if (cancel.IsCancellationRequested) {
				wait.Dispose();
				yield break;
			}

			var binder = wait.Result;

			// A missing binder or a failed bind ends the load through OnError, which playBGM logs
			// as a warning.
			if (null == binder || wait.HasError) {
				obs.OnError(wait.Error);
				yield break;
			}

			// With fileName "bgm01", the ACB and AWB read from the bound CPK are "bgm01.acb" and
			// "bgm01.awb", registered under cueName.
			var acbFile = fileName + ".acb";
			var awbFile = fileName + ".awb";
			CriAtom.AddCueSheet(cueName, acbFile, awbFile, binder);

			atomSourceBgm_.volume = volume;						// BGM毎のオリジナルボリュームを適用
			applyVolumeToCategory(true, false);					// このクラス上で管理するBGMのカテゴリ音量を変更
			atomSourceBgm_.cueSheet = cueName;
			// The cue played has the same name as its cue sheet, so each BGM sheet must contain a
			// cue of its own name.
			atomSourceBgm_.Play(cueName);
			obs.OnNext(Unit.Default);
			obs.OnCompleted();
		}


		// =============== SE =============== 

		// SEの再生
		public override int playSE(string seName, string comments)
		{
			// Returns -1 with nothing played for an empty name, a name whose CRC32 is not in the
			// reverse table, an entry without a file name, or a full pool.
			if (String.IsNullOrEmpty(seName)) {
				return -1;
			}
			var hash = PMath.CRC32.compute(seName);

			SEParam seParam;
			if (seReverseTable_.TryGetValue(hash, out seParam) == false) {
				return -1;
			}
			if (String.IsNullOrEmpty(seParam.FileName)) {
				return -1;
			}

			// The holder is already in the active list with a new handle. LateUpdate frees it once
			// its source stops playing.
			var holder = allocAtomSourceHolder();
			if (null == holder) {
				return -1;
			}

			// The 3D variants take no comments. clear() resets Comments, so a reused holder
			// starts without a previous value.
			holder.IdHash   = hash;
			holder.Comments = comments;

			holder.AtomSource.cueSheet               = seParam.CueSheetName;
			// Every play resets pitch, volume, loop and low latency from the table, since the
			// pooled source keeps whatever the previous effect set.
			holder.AtomSource.pitch                  = 0;
			holder.AtomSource.volume                 = seParam.Volume;
			holder.AtomSource.loop                   = seParam.IsLoop;
			holder.AtomSource.androidUseLowLatencyVoicePool = seParam.IsLowLatency;
			holder.AtomSource.Play(seParam.FileName);		// 再生の注文だけであって、playerがPlayingになるかはわからないことに注意(負荷でこける)

			// The handle stays valid until LateUpdate frees the holder. After that, stopSE and the
			// other handle methods treat it as unknown.
			return holder.Handle;
		}

		public override int playSE(string seName) 
		{
			return playSE(seName, null);
		}

		// SEの再生
		public override int playSE(uint seId, string comments)
		{
			// Same as the string overload, except that seId is taken as the already computed CRC32
			// of the key.
			SEParam seParam;
			if (seReverseTable_.TryGetValue(seId, out seParam) == false) {
				return -1;
			}
			if (String.IsNullOrEmpty(seParam.FileName)) {
				return -1;
			}

			var holder = allocAtomSourceHolder();
			if (null == holder) {
				return -1;
			}

			holder.IdHash   = seId;
			holder.Comments = comments;

			holder.AtomSource.cueSheet               = seParam.CueSheetName;
			holder.AtomSource.pitch                  = 0;
			holder.AtomSource.volume                 = seParam.Volume;
			holder.AtomSource.loop                   = seParam.IsLoop;
			holder.AtomSource.androidUseLowLatencyVoicePool = seParam.IsLowLatency;
			holder.AtomSource.Play(seParam.FileName);		// 再生の注文だけであって、playerがPlayingになるかはわからないことに注意(負荷でこける)

			return holder.Handle;
		}

		public override int playSE(uint seId) 
		{
			return playSE(seId, null);
		}

		/// <summary>
		/// Plays a cue of the main ACB by id with no table lookup. The cueSheet, volume, loop and
		/// pitch keep whatever values are left on that pooled source.
		/// </summary>
		public int playSECue(uint cueId)
		{
			var holder = allocAtomSourceHolder();
			if (null == holder) {
				return -1;
			}
			// The uint id from getUintIdFromStrId or index2CueId is cast back to the int CRI
			// reported.
			holder.AtomSource.Play((int)cueId);

			return holder.Handle;
		}

		// 3D SEの再生
		public override int play3DSE(string seId, Vector3 pos)
		{
			// Validation and the -1 results match playSE. The difference is that the pooled source
			// is handed to a helper object under this transform, placed at pos in local space,
			// with 3D positioning on.
			if (String.IsNullOrEmpty(seId)) {
				return -1;
			}
			var hash = PMath.CRC32.compute(seId);

			SEParam seParam;
			if (seReverseTable_.TryGetValue(hash, out seParam) == false) {
				return -1;
			}
			if (String.IsNullOrEmpty(seParam.FileName)) {
				return -1;
			}

			var holder = allocAtomSourceHolder();
			if (null == holder) {
				return -1;
			}

			// Comments is not set, so stopSEComments cannot reach 3D effects. clear() left the
			// field null.
			holder.IdHash = hash;

			// The helper enables the source and turns on 3D positioning. freeAtomSourceHolder
			// turns 3D positioning off again when the holder is released.
			var r = AutoDestroySSource.create(holder.AtomSource, transform);
			r.Trans.localPosition   = pos;
			r.ASource.cueSheet      = seParam.CueSheetName;
			r.ASource.pitch         = 0;
			r.ASource.volume        = seParam.Volume;
			r.ASource.loop          = seParam.IsLoop;
			r.ASource.androidUseLowLatencyVoicePool = seParam.IsLowLatency;
			r.ASource.Play(seParam.FileName);

			return holder.Handle;
		}

		// 3D SEの再生
		public override int play3DSE(uint seId, Vector3 pos)
		{
			// Takes seId as the CRC32 key hash, as in playSE(uint).
			SEParam seParam;
			if (seReverseTable_.TryGetValue(seId, out seParam) == false) {
				return -1;
			}
			if (String.IsNullOrEmpty(seParam.FileName)) {
				return -1;
			}

			var holder = allocAtomSourceHolder();
			if (null == holder) {
				return -1;
			}

			holder.IdHash = seId;

			var r = AutoDestroySSource.create(holder.AtomSource, transform);
			r.Trans.localPosition   = pos;
			r.ASource.cueSheet      = seParam.CueSheetName;
			r.ASource.pitch         = 0;
			r.ASource.volume        = seParam.Volume;
			r.ASource.loop          = seParam.IsLoop;
			r.ASource.androidUseLowLatencyVoicePool = seParam.IsLowLatency;
			r.ASource.Play(seParam.FileName);

			return holder.Handle;
		}

		// 3D SEの再生
		public override int play3DSE(string seId, Transform parent)
		{
			// Like the position overload, but the helper object is parented to parent and stays at
			// its local origin.
			if (String.IsNullOrEmpty(seId)) {
				return -1;
			}
			var hash = PMath.CRC32.compute(seId);

			SEParam seParam;
			if (seReverseTable_.TryGetValue(hash, out seParam) == false) {
				return -1;
			}
			if (String.IsNullOrEmpty(seParam.FileName)) {
				return -1;
			}

			var holder = allocAtomSourceHolder();
			if (null == holder) {
				return -1;
			}

			holder.IdHash = hash;

			var r = AutoDestroySSource.create(holder.AtomSource, parent);
			r.ASource.cueSheet      = seParam.CueSheetName;
			r.ASource.pitch         = 0;
			r.ASource.volume        = seParam.Volume;
			r.ASource.loop          = seParam.IsLoop;
			r.ASource.androidUseLowLatencyVoicePool = seParam.IsLowLatency;
			r.ASource.Play(seParam.FileName);

			return holder.Handle;
		}

		// 3D SEの再生
		public override int play3DSE(uint seId, Transform parent)
		{
			SEParam seParam;
			if (seReverseTable_.TryGetValue(seId, out seParam) == false) {
				return -1;
			}
			if (String.IsNullOrEmpty(seParam.FileName)) {
				return -1;
			}

			var holder = allocAtomSourceHolder();
			if (null == holder) {
				return -1;
			}

			holder.IdHash = seId;

			var r = AutoDestroySSource.create(holder.AtomSource, parent);
			r.ASource.cueSheet      = seParam.CueSheetName;
			r.ASource.pitch         = 0;
			r.ASource.volume        = seParam.Volume;
			r.ASource.loop          = seParam.IsLoop;
			r.ASource.androidUseLowLatencyVoicePool = seParam.IsLowLatency;
			r.ASource.Play(seParam.FileName);

			return holder.Handle;
		}

		/// ワンショットサウンドの停止
		public override void stopSE(int handle)
		{
			// An unknown or stale handle is ignored.
			var holder = getAtomSourceHolder(handle);
			if (null == holder) {
				return;
			}

			// isRequestEnd makes LateUpdate repeat Stop each frame while the source still reports
			// Playing or Prep. The holder is freed once the source stops.
			holder.isRequestEnd = true;
			holder.AtomSource.Stop();
		}

		// 該当 SEPlayer のSEを停止する。
		public override void stopSEComments(string comments)
		{
			// 決定SEなどをコメントでしか識別できないので、再生中SEについてcommentsで検索して止める。
			if (null == activeAtomSources_ || null == comments) {
				return;
			}
			// Walks the active list from its newest holder back. Every holder whose Comments
			// equals the given text is stopped, so several effects played with the same comments
			// stop together.
			for (var atomSrc = activeAtomSources_.Last; null != atomSrc; ) {
				var prev = atomSrc.Previous;
				if (null != atomSrc.Value.Comments && atomSrc.Value.Comments == comments) {
					atomSrc.Value.isRequestEnd = true;
					atomSrc.Value.AtomSource.Stop();
				}
				atomSrc = prev;
			}
		}

		public override void setSeVolume(int handle, float volume)
		{
			var holder = getAtomSourceHolder(handle);
			if (null == holder) {
				return;
			}

			SEParam seParam;
			// 3D plays also set IdHash, so this works for them. A holder without a table entry
			// keeps its volume.
			if (seReverseTable_.TryGetValue(holder.IdHash, out seParam) == false) {
				return;
			}

			// Volume is relative to the table value: with a table volume of 0.8, a request of 0.5
			// gives 0.4, and a request of 1.5 is clamped to 1, giving 0.8.
			holder.AtomSource.volume = seParam.Volume * Mathf.Clamp01(volume);
		}

		public override bool isSEPlaying(int handle)
		{
			// True while the handle maps to a held source, from play until LateUpdate frees it,
			// rather than the player's exact status. A handle whose slot was reused returns false
			// because the serial bits differ.
			var isPlay = false;
			var holder = getAtomSourceHolder(handle);
			if (null != holder) {
				isPlay = true;
			};
			return isPlay;
		}

		public bool IsLoopSE(int handle)
		{
			// 登録されているSEがループならtrueを返す。
			var isLoop = false;
			var holder = getAtomSourceHolder(handle);
			// Reads the loop flag last set on the source, which the play methods copy from the
			// table.
			if (null != holder && null != holder.AtomSource && holder.AtomSource.loop) {
				isLoop = true;
			};
			return isLoop;
		}

		// BGMの停止
		public override void stopBGM()
		{
			// フェード予約を無しに。
			fadeBgmVolObserver_.Disposable = null;
			stopChangeBGM();

			setBGMVolumeMultiplier(1.0f);		//  停止時にBGM音量減少の影響を無効に
			// Cancels a load still in progress, so a stop issued during loading also keeps the cue
			// from starting.
			stopAsyncLoading();

			// Before setup creates the BGM source this returns early, and musicId_ and
			// bgmFileName_ stay as they were.
			if ((null == atomSourceBgm_) || (null == atomSourceBgm_.player)) {
				return;
			}

			// Unpausing before Stop leaves the source unpaused for the next Play, as playBGM also
			// does.
			if (atomSourceBgm_.IsPaused()) {
				atomSourceBgm_.Pause(false);
			}
			atomSourceBgm_.Stop();

			// Clearing the ids lets playBGM play the same track again without redo.
			musicId_ = null;
			bgmFileName_ = null;
			if ((null == atomSourceBgm_.cueSheet) || (String.Empty == atomSourceBgm_.cueSheet)) {
				return;
			}
			// Only the cue sheet registration is removed. Its binder stays in bgmAssetCache_ for a
			// later play until an unload disposes it.
			CriAtom.RemoveCueSheet(atomSourceBgm_.cueSheet);
			atomSourceBgm_.cueSheet = String.Empty;
		}

		// BGMの一時停止
		public override void pauseBGM(bool status)
		{
			if ((null == atomSourceBgm_) || (null == atomSourceBgm_.player)) {
				return;
			}
			atomSourceBgm_.Pause(status);
		}

		// 再生中のBGMのIDの取得
		public override string getPlayingMusicId()
		{
			return musicId_;
		}

		// 再生中のBGMの再生時間の取得
		public override float getPlayingBGMTime()
		{
			// CRI reports the source time in milliseconds; dividing by 1000 gives seconds.
			return atomSourceBgm_.time/1000;
		}

		//-----------------------------------------------
		// System
		//-----------------------------------------------
		// 再生中のSEをすべて停止
		public override void stopAllSE()
		{
			// Walks from newest to oldest and stops each holder through stopSE, so each is also
			// flagged for LateUpdate to free.
			var atomSrc = activeAtomSources_.Last;

			while (null != atomSrc) {
				var prev = atomSrc.Previous;

				stopSE(atomSrc.Value.Handle);

				atomSrc = prev;
			}
		}

		public override void setListenerPos( Vector3 pos, Quaternion rot)
		{
			// Sets the world, not local, position and rotation of the listener child.
			atomListenerTrans_.position = pos;
			atomListenerTrans_.rotation = rot;
		}

		public override void setEarshot( float distance, float minVolume)
		{
		}

		private static string getCueSheetName(string musicId)
		{
			var dataAccess = MusicTableAccessor.Instance;
			return dataAccess.getCueSheetName(musicId);
		}

		// BGMのロード
		public override IObservable<Unit> loadBGM(IEnumerable<string> musicIds)
		{
			// Ids whose table file name is empty are skipped before any binding.
			var dataAccess = MusicTableAccessor.Instance;
			var loadStrm = musicIds
			   .Where       (i => !String.IsNullOrEmpty(dataAccess.getFileName(i)))
			   .Select(i => {
					var cueName = getCueSheetName(i);

					// キャッシュ済みならすぐ返す
					CriFsBinder binder2;
					// A cue sheet already cached yields its binder immediately. Otherwise
					// Observable.Create defers the CPK bind until WhenAll subscribes.
					if (bgmAssetCache_.TryGetValue(cueName, out binder2)) {
						return Observable.Return(new KeyValuePair<string, CriFsBinder>(cueName, binder2));
					}

					return Observable.Create<KeyValuePair<string, CriFsBinder>>(obs =>
						bindBGM(dataAccess.getFileName(i) + ".cpk", cueName)
						.Select(r => new KeyValuePair<string, CriFsBinder>(cueName, r))
						.Subscribe(obs)
					);
				});

			// Nothing loads until the result is subscribed. WhenAll waits for every id, then each
			// binder goes through addCache and one Unit is emitted. An error in any bind goes to
			// OnError.
			return Observable.Create<Unit>(obs =>
				loadStrm
				   .WhenAll()
				   .Subscribe(
						r => { Array.ForEach(r, i => {
							// bindBGM already cached these binders, so addCache finds the same
							// instance and keeps it. A different binder under an existing key is
							// disposed.
							addCache(i.Key, i.Value);
						}); obs.OnNext(Unit.Default); },
						ex => obs.OnError(ex),
						() => obs.OnCompleted()
					)
			);
		}

		// BGM用アセットの解放
		private void unloadUnusedBGM()
		{
			// With at most one cached binder, nothing is released.
			if (null == bgmAssetCache_ || bgmAssetCache_.Count <= 1) {		// 1は残す
				return;
			}

			var list = new List<CriFsBinder>();
			// Keys are copied to an array because entries are removed inside the loop. Every entry
			// except the BGM source's current cue sheet is removed: with three entries of which
			// one is playing, two are disposed, and if none matches, all three are.
			foreach (var k in bgmAssetCache_.Keys.ToArray()) {
				if (null != atomSourceBgm_ && atomSourceBgm_.cueSheet == k) {
					continue;		// 再生中なら解除しない
				}
				if (null != list) {
					list.Add(bgmAssetCache_[k]);
				}
				bgmAssetCache_.Remove(k);
			}
			// Binders are disposed only after the dictionary has been updated.
			list.ForEach(i => i.Dispose());
		}

		// BGM用アセットの解放
		public override void unloadBGM(IEnumerable<string> musicIds = null)
		{
			// With no ids, every cached binder is disposed and the cache is cleared. The BGM is
			// stopped first if its cue sheet is among them, and since stopBGM does not touch the
			// cache, the foreach stays valid.
			if (null == musicIds) {
				foreach (var i in bgmAssetCache_) {
					if (atomSourceBgm_.cueSheet == i.Key) {
						stopBGM();
					}
					i.Value.Dispose();
				}
				bgmAssetCache_.Clear();
			}
			else {
				// Ids are mapped to cue sheet names and ones not cached are skipped. ToList
				// finishes all dictionary reads before the entries are removed and disposed.
				musicIds
					.Select(getCueSheetName)
					.Where (i => !String.IsNullOrEmpty(i) && bgmAssetCache_.ContainsKey(i))
					.Select(i => new KeyValuePair<string, CriFsBinder>(i, bgmAssetCache_[i]))
					.ToList()
					.ForEach(i => {
						if (atomSourceBgm_.cueSheet == i.Key) {
							stopBGM();
						}
						bgmAssetCache_.Remove(i.Key);
						i.Value.Dispose();
					});
			}
		}

		public override void setAutoBGMCache(bool flag)
		{
			isAutoBgmCache_ = flag;
		}

		private CriFsBinder addCache(string cueName, CriFsBinder binder)
		{
			// Keeps one binder per cue sheet name and returns the one to use. A new name stores
			// and returns binder. For a name already cached, the incoming binder is disposed
			// unless it is the same instance, and the cached one is returned.
			CriFsBinder existBinder = null;

			if (bgmAssetCache_.TryGetValue(cueName, out existBinder)) {
				if (existBinder != binder)
					binder.Dispose();
				binder = null;
			}
			else {
				bgmAssetCache_[cueName] = binder;
				existBinder = binder;
			}
			return existBinder;
		}

		// =============== PRIVATE =============== 

		// リソースファイルを取得
		private IObservable<CriFsBinder> bindBGM(string name, string cueName, IO.Loader.DownLoadStatus status = null)
		{
			// キャッシュ済みならすぐ返す
			CriFsBinder binder;
			// A cached cue sheet returns its binder without binding the CPK again.
			if (bgmAssetCache_.TryGetValue(cueName, out binder)) {
				return Observable.Return(binder);
			}

			// The same name is converted twice: without the URL flag to find the manifest entry,
			// and with it to get the path passed to BindCpk.
			var fileName = AssetPathConverter.convertPath(name, null, false);
			var manifest = AssetDataBase.Instance;
			var manifestParam = manifest.getParam(fileName);
			var url = AssetPathConverter.convertPath(name, null, true);

			// Every bound binder passes through addCache, so if two binds for one cue sheet
			// overlap, the later binder is disposed and both callers get the first.
			return Observable.Create<CriFsBinder>(obs =>
				Observable.FromMicroCoroutine<CriFsBinder>((obs2, cancel) => _bindBGM(url, obs2, cancel))
						  .Subscribe(i => obs.OnNext(addCache(cueName, i)), e => obs.OnError(e), () => obs.OnCompleted())
			);
		}

		private IEnumerator _bindBGM(string cpkPath, IObserver<CriFsBinder> obs, CancellationToken cancel)
		{
			var binder = new CriFsBinder();
			// BindCpk starts an asynchronous request that is polled each frame until it is done or
			// cancel is requested.
			var req = CriFsUtility.BindCpk(binder, cpkPath);

			while (false == req.isDone && false == cancel.IsCancellationRequested) {
				yield return null;
			}

			// On cancel the request is stopped, the binder is disposed only if the request had
			// already finished, and nothing is sent to obs.
			if (cancel.IsCancellationRequested) {
				bool b = req.isDone;
				req.Stop();
				if (b) {
					binder.Dispose();
				}
				binder = null;
				yield break;
			}

			// A non-empty error string from CRI becomes the exception message passed to OnError.
			if (false == string.IsNullOrEmpty(req.error)) {
				obs.OnError(new Exception(req.error));
				yield break;
			}

			obs.OnNext(binder);
			obs.OnCompleted();
		}

		// =============== SE管理 =============== 

		[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 1)]
		private struct SEParam
		{
			/// <summary>
			/// Fills every field from the effect table using the CRC32 of id. Key is whatever the
			/// table stores, and setup then hashes it for the reverse table. Volume is clamped, so
			/// a table value of 1.3 becomes 1.0 and -0.2 becomes 0.
			/// </summary>
			public SEParam(string id) : this()
			{
				var tbl   = Sound_EffectTableAccessor.Instance;
				Id        = id;
				var hash  = PMath.CRC32.compute(id);
				Key       = tbl.getKey(hash);
				FileName  = tbl.getFileName(hash);
				var vol   = tbl.getVolume(hash);
				Volume    = Mathf.Clamp(vol, 0.0f, 1.0f);
				IsLoop    = tbl.getLoop(hash);
				IsLowLatency = tbl.getIsLowLatency(hash);
				CueSheetName = tbl.getBundleName(hash);
			}

			public string Id          { get; private set; }
			public string Key         { get; private set; }
			public string FileName    { get; private set; }
			public float  Volume      { get; private set; }
			public bool   IsLoop      { get; private set; }
			public bool IsLowLatency { get; private set; }
			public string CueSheetName { get; private set; }
		}

		/// <summary>
		/// Temporary GameObject tied to a pooled source during a 3D play. It lives only while that
		/// source plays.
		/// </summary>
		private class AutoDestroySSource : MonoBehaviourEx
		{
			public CriAtomSource ASource { get; private set; }
			public Transform     Trans   { get; private set; }

			public static AutoDestroySSource create(CriAtomSource atomSource, Transform parent)
			{
				var go = new GameObject();
				var tr = go.transform;
				tr.SetParent(parent, false);
				var instance = go.AddComponent<AutoDestroySSource>();
				atomSource.enabled = true;
				instance.ASource = atomSource;
				instance.ASource.use3dPositioning = true;
				instance.Trans   = tr;
				return instance;
			}

			private void Update()
			{
				// The object destroys itself on the first frame the source is neither Playing nor
				// Prep. The CriAtomSource belongs to the player's GameObject and stays in the
				// pool.
				if (ASource.status != CriAtomSource.Status.Playing && ASource.status != CriAtomSource.Status.Prep) {
					GameObject.Destroy(gameObject);
				}
			}
		}

		/// <summary>
		/// Pairs one pooled CriAtomSource with the handle it was last issued and with per-play
		/// data. A Handle of -1 marks the holder as free.
		/// </summary>
		public class AtomSourceHolder
		{
			/// <summary>
			/// Node created once with the holder and reused for every insert into and removal from
			/// the active list.
			/// </summary>
			public LinkedListNode<AtomSourceHolder> ActiveNode;

			public AtomSourceHolder(CriAtomSource atomSource)
			{
				ActiveNode = new LinkedListNode<AtomSourceHolder>(this);
				AtomSource = atomSource;
				Handle     = -1;
				IdHash     = 0U;
				isRequestEnd = false;
			}

			public CriAtomSource AtomSource { get; private set; }
			public int      Handle     { get; private set; }
			public uint     IdHash     { get; set; }
			public string   Comments   { get; set; }
			public bool     isRequestEnd { get; set; }

			public void activate(int handle)
			{
				Handle = handle;
			}

			/// <summary>
			/// Resets per-play data when the holder returns to the free list, so the old handle
			/// stops matching in getAtomSourceHolder.
			/// </summary>
			public void clear()
			{
				Handle = -1;
				IdHash = 0U;
				Comments = null;
				isRequestEnd = false;
			}
		}

		/// <summary>
		/// Packs a pool index into bits 0 to 13 and a rolling 15-bit serial into bits 16 to 30. For
		/// index 3 and serial 5 the handle is 3 | (5 &lt;&lt; 16) = 327683, and handleToIndex gives
		/// 327683 &amp; 0x3fff = 3.
		/// </summary>
		public class HandleIssuer
		{
			public const int INDEX_MASK = 0x00003fff;
			public const int SERIAL_SHIFT = 16;

			/// <summary>
			/// Shared by all instances. After 0x7fff it wraps to 0, so the same index and serial
			/// can recur only after 32768 further issues.
			/// </summary>
			private static int serialNumber_;

			public static int issueHandle(int index)
			{
				serialNumber_ += 1;
				serialNumber_ &= 0x00007fff;
				var hdl = index | (serialNumber_ << SERIAL_SHIFT);
				return hdl;
			}

			public static int handleToIndex(int handle)
			{
				// -1 is the free-holder handle and maps to no index.
				if (handle == -1) {
					return -1;
				}
				return handle & INDEX_MASK;
			}
		}

		// ---------- for old impl ----------

		private class SeParam
		{
			public AudioClip clip;
			public float volume = 1.0f;
			public float delaySec;
			public bool isLoop;
			public int lowCent;
			public int highCent;
			public int stepCent = 1;

			/// <summary>
			/// Looks up sound info by id and loads the clip from SceneResources, then from
			/// Resources, caching it by file name. With no file name or no clip, the object keeps
			/// its field defaults and a null clip.
			/// </summary>
			public SeParam(string id, Dictionary<string, AudioClip> cache)
			{
				var sound = PlayerConfigUnity.getSoundInfo(id);
				if (sound.FileName == string.Empty) {
					return;
				}

				AudioClip clip;
				if (!cache.TryGetValue(sound.FileName, out clip)) {
					clip = SceneResources.load<AudioClip>(sound.FileName);
					if (null == clip) {
						clip = Resources.Load(sound.FileName) as AudioClip;
						if (null == clip) {
							return;
						}
					}

					cache.Add(sound.FileName, clip);
				}

				this.clip     = clip;
				volume        = sound.Volume;
				delaySec      = sound.DelaySec;
				isLoop        = sound.IsLoop;
				lowCent       = sound.LowCent;
				highCent      = sound.HighCent;
				stepCent      = sound.StepCent;
			}
		}

		// =============== our =============== 

		// 可能ならBGM再生中にBGMの音量を下げる
		protected override void setBGMVolumeMultiplier(float volume)
		{
			bgmVolumeMultiplier_ = volume;
			applyVolumeToCategory(true, false);					// このクラス上で管理するBGMのカテゴリ音量を変更
		}

		/// <summary>
		/// The BGM category gets the user volume times the multiplier, so 0.8 and 0.5 give 0.4. The
		/// SE category gets the user volume alone.
		/// </summary>
		private void applyVolumeToCategory(bool applyBgm, bool applySe)
		{
			if (applyBgm) {
				CriAtom.SetCategoryVolume("bgm",  bgmVolume_ * bgmVolumeMultiplier_);
			}
			if (applySe) {
				CriAtom.SetCategoryVolume("se",  seVolume_);
			}
		}

		private void applyMuteToCategory(bool applyBgm, bool applySe)
		{
			if (applyBgm) {
				// Mute follows the inverse of the enable flag, independent of category volume, so
				// muting by volume on pause does not change it.
				CriAtomExCategory.Mute("bgm", !isBgmEnable_);
			}
			if (applySe) {
				CriAtomExCategory.Mute("se", !isSeEnable_);
			}
		}

		/// <summary>
		/// Cast in the default unchecked context, keeping the bit pattern: -1 becomes 4294967295
		/// and back.
		/// </summary>
		private uint reinterpretIntToUint(int src)
		{
			return (uint)src;
		}

		private int reinterpretUintToInt(uint src)
		{
			return (int)src;
		}
		
		private void LateUpdate()
		{
			// 再生中のSEに対して、状態をみて再生終了かアップデートをする
			if (null != activeAtomSources_) {
				// Walks from the newest node back and takes Previous before the body runs, because
				// freeAtomSourceHolder unlinks the current node.
				var atomSrc = activeAtomSources_.Last;

				while (null != atomSrc) {
					var prev = atomSrc.Previous;

					// The pool's sources are disabled components, and each active one has its
					// lateUpdate called here every frame.
					atomSrc.Value.AtomSource.lateUpdate();

					// Idleの場合、再生は終了している。
					// SE再生が終わっている場合は再生制御の解放
					if (atomSrc.Value.AtomSource.status != CriAtomSource.Status.Playing && 
						atomSrc.Value.AtomSource.status != CriAtomSource.Status.Prep) {
						// A holder is freed on the first frame its status is neither Playing nor
						// Prep, including a play that never started, and freeing invalidates its
						// handle.
						freeAtomSourceHolder(atomSrc.Value);
					}
					else if (atomSrc.Value.isRequestEnd) {
						// A stop request is repeated each frame until the status leaves Playing
						// and Prep.
						atomSrc.Value.AtomSource.Stop();
					}

					atomSrc = prev;
				}
			}
		}

		public int CueTotal
		{
			get
			{
				if (null == indexToCueIdList_) {
					return 0;
				}
				return indexToCueIdList_.Count;
			}
		}

		public uint index2CueId(int index)
		{
			if (null == indexToCueIdList_) {
				return 0;
			}
			// Indexes past the end give 0, the same value getUintIdFromStrId uses for not found.
			if (index >= indexToCueIdList_.Count) {
				return 0;
			}
			return indexToCueIdList_[index];
		}

		public string cueId2CueName(uint cueId)
		{
			if (null == cueIdToNameMap_) {
				return null;
			}
			if (false == cueIdToNameMap_.ContainsKey(cueId)) {
				return null;
			}
			return cueIdToNameMap_[cueId];
		}

		/// <summary>
		/// Combines index2CueId and cueId2CueName, returning null wherever either lookup fails.
		/// </summary>
		public string index2CueName(int index)
		{
			if (null == indexToCueIdList_) {
				return null;
			}
			if (index >= indexToCueIdList_.Count) {
				return null;
			}

			uint cueId = indexToCueIdList_[index];

			if (null == cueIdToNameMap_) {
				return null;
			}
			if (false == cueIdToNameMap_.ContainsKey(cueId)) {
				return null;
			}
			return cueIdToNameMap_[cueId];
		}

		public AtomSourceHolder getAtomSourceHolder(int handle)
		{
			// The index comes from the low bits, and the full handle must equal the holder's
			// current one. A handle kept after its slot was freed and reissued fails here because
			// the serial differs.
			var index = HandleIssuer.handleToIndex(handle);
			if (index == -1) {
				return null;
			}
			
			var holder = atomSources_[index];
			if (handle != holder.Handle) {
				return null;
			}
			return holder;
		}

		private AtomSourceHolder allocAtomSourceHolder()
		{
			if (freeAtomSources_.Count == 0) {
				return null;
			}

			// Takes the last free index, so the most recently freed slot is reused first; on a
			// fresh pool the first play gets index 19.
			var index = freeAtomSources_[freeAtomSources_.Count - 1];
			freeAtomSources_.RemoveAt(freeAtomSources_.Count - 1);
			activeAtomSources_.AddLast(atomSources_[index].ActiveNode);

			// A new serial is issued each time, so the handle differs from the earlier ones for
			// this slot.
			var handle = HandleIssuer.issueHandle(index);
			atomSources_[index].activate(handle);

			return atomSources_[index];
		}

		private void freeAtomSourceHolder(AtomSourceHolder holder)
		{
			// A holder already cleared has Handle -1 and is skipped, so freeing twice does
			// nothing.
			var index = HandleIssuer.handleToIndex(holder.Handle);
			if (index == -1) {
				return;
			}

			// The source is stopped and reset to 2D before its index goes back on the free list,
			// so the next play starts from a stopped 2D source.
			holder.AtomSource.Stop();
			holder.AtomSource.use3dPositioning = false;
			activeAtomSources_.Remove(holder.ActiveNode);
			freeAtomSources_.Add(index);
			holder.clear();
		}



		/// <summary>
		/// Each stays null until the first event of its kind. OnApplicationPause treats an unknown
		/// focus as focused, and OnApplicationFocus restores nothing until a pause event has been
		/// seen.
		/// </summary>
		bool? isHasFocus_;		// OSのphone機能などでFocusを失ってOnApplicationFocus(false)が呼ばれ場合
		bool? pauseStatus_;		// OSのホーム遷移でサスペンド状態になりOnApplicationPause(true)が呼ばれた場合
		SerialDisposable resumeMuteDisposable_ = new SerialDisposable();		// ポーズから復帰した際に開ミュート出来る予約

		// フォーカスが戻ったタイミング
		private void OnApplicationFocus(bool hasFocus)
		{
			// Until setup fills the effect table, focus changes are ignored.
			if (null == seReverseTable_ || 0 == seReverseTable_.Count) {
				return;
			}

			isHasFocus_ = hasFocus;
			// Regaining focus restores the category volumes on the next frame only after a resume
			// has been seen. Losing focus changes no volume.
			if (pauseStatus_ != null && !pauseStatus_.Value) {
				if (hasFocus) {
					resumeMuteDisposable_.Disposable = Observable.NextFrame().Subscribe(_ => {
						CriAtom.SetCategoryVolume("bgm", bgmVolume_ * bgmVolumeMultiplier_);
						CriAtom.SetCategoryVolume("se",  seVolume_);
					})
					   .AddTo(gameObject);
				}
			}
		}

		// ポーズ状態が変わったタイミング
		private void OnApplicationPause(bool pauseStatus)
		{
			// Pausing releases cached BGM binders other than the playing one before the setup
			// check, so this also happens before setup.
			if (pauseStatus) {
				unloadUnusedBGM();
			}

			if (null == seReverseTable_ || 0 == seReverseTable_.Count) {
				return;
			}

			pauseStatus_ = pauseStatus;
			resumeMuteDisposable_.Disposable = null;

			// Pause silences both categories through volume, not mute, leaving the stored user
			// volumes, the multiplier and the enable flags unchanged. Resume restores the volumes
			// from those fields on the next frame, scheduled the same way whether focus is known
			// or not.
			if (pauseStatus) {
				CriAtom.SetCategoryVolume("bgm", 0.0f);
				CriAtom.SetCategoryVolume("se",  0.0f);
			}
			else {
				if (isHasFocus_ == null || isHasFocus_.Value) {
					resumeMuteDisposable_.Disposable = Observable.NextFrame().Subscribe(_ => {
						CriAtom.SetCategoryVolume("bgm", bgmVolume_ * bgmVolumeMultiplier_);
						CriAtom.SetCategoryVolume("se",  seVolume_);
					}).AddTo(gameObject);
				}
				else {
					resumeMuteDisposable_.Disposable = Observable.NextFrame().Subscribe(_ => {
						CriAtom.SetCategoryVolume("bgm", bgmVolume_ * bgmVolumeMultiplier_);
						CriAtom.SetCategoryVolume("se",  seVolume_);
					}).AddTo(gameObject);
				}
			}
		}
	}
}
