/// <summary> ResourcesSimpleWindow等で使うサウンドマネージャ </summary>

using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UniRx;

namespace Title
{
	/// <summary> サウンド参照用クラス </summary>
	public static class ResourcesSound
	{
		/// <summary> サウンドの種類 </summary>
		private enum SoundType
		{
			Bgm,
			Se,
			Voice,
		}

		/// <summary> サウンド情報保持用クラス </summary>
		private class SoundInfo
		{
			public string cueSheetName;
			public string fileName;
			public CriAtomSource source;
			public SoundType type;
			public bool isReady;
			/// <summary>
			/// srcVolume is the table's base volume. curVolume is that value times the category
			/// volume, set at play time and reused by setVolume.
			/// </summary>
			public float srcVolume;
			public float curVolume;
		}

		/// <summary> サウンドマネージャ </summary>
		private class ResourcesSoundCore : MonoBehaviourEx
		{
			private bool isInit_ = false;
			private System.IDisposable initProcess_;
			/// <summary>
			/// Updated from native headset plug events. setVolume reads it when the
			/// mute-without-earphone option is on.
			/// </summary>
			private bool isHeadsetConnected_;

			private const float FADE_TIME = 300;
			private const string RESOURCES_SOUND_ACB_PATH = "Sound/title.acb";
			private const string CUE_SHEET_NAME = "resources";
			private CriAtom atom_;
			private CriAtomListener listener_;
			private Dictionary<string, SoundInfo> soundTable_;
			private const string CRI_OBJECT_PATH = "Sound/CriObject";
			private float seVolume_ = 1f;
			private float bgmVolume_ = 1f;
			private float voiceVolume_ = 1f;
			/// <summary>
			/// Whether sources currently play at their own volume (true) or at zero (false). It
			/// starts true.
			/// </summary>
			private bool isEnableVolume_ = true;

			/// <summary> 有効かどうか </summary>
			public bool IsValid { get { return isInit_; } }
			public bool IsMute { get; private set; }

			/// <summary> セットアップ </summary>
			public void setup(System.Action onComplete)
			{
				// setup on an initialised core returns without invoking onComplete.
				if(this.isInit_){return;}
				// isInit_ becomes true only after setupCore has loaded the cue sheet and built the
				// sound table.
				this.initProcess_ = Observable.FromCoroutine((token) => setupCore()).Subscribe(_ => {
					this.isInit_ = true;
					this.initProcess_ = null;
					// For each category, the enable flag defaults to on and the volume to 1. A
					// disabled category gets volume 0 whatever its stored volume is.
					var isSeEnable = PlayerPrefs.GetInt(Config.OptionParameters.getKey("IsEnableSe"), 1) == 1;
					seVolume_ = isSeEnable ? PlayerPrefs.GetFloat(Config.OptionParameters.getKey("SeVolume"), 1f) : 0f;
					var isBgmEnable = PlayerPrefs.GetInt(Config.OptionParameters.getKey("IsEnableBgm"), 1) == 1;
					bgmVolume_ = isBgmEnable ? PlayerPrefs.GetFloat(Config.OptionParameters.getKey("BgmVolume"), 1f) : 0f;
					var isVoiceEnable = PlayerPrefs.GetInt(Config.OptionParameters.getKey("IsEnableVoice"), 1) == 1;
					voiceVolume_ = isVoiceEnable ? PlayerPrefs.GetFloat(Config.OptionParameters.getKey("VoiceVolume"), 1f) : 0f;
					// The subscription ends with this GameObject. Each plug event re-applies the
					// volume using the current mute state.
					NativeReceiver.OnHeadsetPlugAsObservable()
						.TakeUntilDestroy(this.gameObject)
						.Subscribe((status)=>
						{
							this.isHeadsetConnected_ = status ;
							if( isInit_ )
							{
								setVolume(IsMute) ;
							}
						}) ;

					// コールバック渡し
					onComplete();
				});
			}

			/// <summary> 更新処理(フレームの最後に呼ぶ) </summary>
			private void LateUpdate()
			{
				// Each CriAtomSource's lateUpdate is driven from here once per frame, but only
				// after initialisation.
				if(!this.isInit_){return;}
				if(this.soundTable_ != null)
				{
					foreach(var data in this.soundTable_)
					{
						data.Value.source.lateUpdate();
					}
				}
			}

			/// <summary> ボリューム設定 </summary>
			public void setVolume(bool isMute)
			{
				// Calling before initialisation stops with an error and changes nothing.
				if( !isInit_ )
				{
					Diagnostics.Error.stop("not initialized");
					return ;
				}
				IsMute = isMute ;
				// ミュート状態と以下、ヘッドフォンチェックの切り替えの無い場合は何もしない
				bool isHeadSetOk = (PlayerPrefs.GetInt(Config.OptionParameters.getKey("IsMuteWhenNoEarphone"), 0) != 1 ||
						this.isHeadsetConnected_) ;
				// The flip leaves isEnableVolume_ equal to (not muted and headset condition met).
				// For example, with the option on, no headset and no mute, the target is false, so
				// an enabled state flips to false and every source is set to 0.
				if( isEnableVolume_ ^ (isMute ? false : isHeadSetOk ))
				{
					isEnableVolume_ = !isEnableVolume_ ;
				}
				// Sources that were never played have curVolume 0 and stay silent either way.
				foreach(var data in this.soundTable_)
				{
					data.Value.source.volume = (isEnableVolume_ ? data.Value.curVolume : 0);
				}
			}

			/// <summary> 再生 </summary>
			public void play(string key)
			{
				if(!this.isInit_){return;}
				SoundInfo soundInfo = null;
				if(this.soundTable_ == null || !this.soundTable_.TryGetValue(key, out soundInfo))
				{
					return;
				}
				// Every sound uses the volume of its own table type, so playSe, playBgm and
				// playVoice behave the same for a given key.
				var volume = 0f;
				switch(soundInfo.type)
				{
					case SoundType.Bgm: volume = bgmVolume_; break;
					case SoundType.Se: volume = seVolume_; break;
					case SoundType.Voice: volume = voiceVolume_; break;
				}
				if(soundInfo.type == SoundType.Bgm)
				{
					soundInfo.source.player.SetEnvelopeReleaseTime(FADE_TIME);	// デフォルトは330ms、フェードアウトを滑らかにする。ここで指定しないとプレイヤー共有の都合でリソースキャッシュ画面にも反映されていた。
				}
				soundInfo.source.cueSheet = soundInfo.cueSheetName;
				soundInfo.source.cueName = soundInfo.fileName;
				// For example, a table volume of 0.8 with SE volume 0.5 gives 0.4, which is
				// applied only while volume is enabled.
				soundInfo.curVolume = soundInfo.srcVolume * volume;
				soundInfo.source.volume = (isEnableVolume_ ? soundInfo.curVolume : 0);
				// Only BGM loops.
				soundInfo.source.loop = (soundInfo.type == SoundType.Bgm);
				soundInfo.source.Play();
			}

			/// <summary> 停止 </summary>
			public void stop(string key, float fadeTime = 0)
			{
				if(!this.isInit_){return;}
				SoundInfo soundInfo = null;
				// Unknown keys are ignored, and each key owns one source, so stopping a key stops
				// only its own sound.
				if(!this.soundTable_.TryGetValue(key, out soundInfo)){return;}
				soundInfo.source.Stop();
			}

			/// <summary> 全停止 </summary>
			public void stopAll()
			{
				// This checks only the table, not isInit_, so it works until release clears the
				// table.
				if(this.soundTable_ == null){return;}
				foreach(var data in this.soundTable_)
				{
					data.Value.source.Stop();
				}
			}

			/// <summary> セットアップコア処理 </summary>
			private IEnumerator setupCore()
			{
				// ライフサイクル問題対応のため Resources から Load
				var prefab = (GameObject)null;
				var isLoadedInitObj =false;
				// The async load is polled by the flag below, one frame at a time. The prefab may
				// come back null, in which case nothing is instantiated.
				SceneResources.loadResoucesAsync<GameObject>(CRI_OBJECT_PATH).Subscribe((res) => {
					prefab = res;
					isLoadedInitObj = true;
				});
				while(false == isLoadedInitObj)
				{
					yield return null;
				}
				if(prefab != null)
				{
					var obj = Object.Instantiate(prefab) as GameObject;
					obj.transform.SetParent(this.transform, false);
				}

				// ファイルロード
				this.atom_ = this.gameObject.AddComponent<CriAtom>();
				// The cue sheet must be registered before any source is given its cue names in
				// play.
				yield return loadSound(CUE_SHEET_NAME, RESOURCES_SOUND_ACB_PATH, string.Empty);

				this.listener_ = this.gameObject.AddComponent<CriAtomListener>();
				createSoundInfo();
			}

			/// <summary> ファイルのロード処理 </summary>
			private IEnumerator loadSound(string cueSheetName, string acbFilePath, string awbFilePath)
			{
				var acbBin = (byte[])null;
				var isLoaded =false;
				// The ACB file is read as a TextAsset and passed to CriAtom as raw bytes.
				SceneResources.loadResoucesAsync<TextAsset>(acbFilePath).Subscribe((res) =>
				{
					acbBin = res.bytes;
					isLoaded = true;
				});
				while(false == isLoaded)
				{
					yield return null;
				}
				// The AWB path passed here is empty.
				CriAtom.AddCueSheet(cueSheetName, acbBin, awbFilePath, null);
			}

			/// <summary> サウンド情報作成 </summary>
			private void createSoundInfo()
			{
				// The table is built last in setup, so it stays null until loading has finished.
				this.soundTable_ = new Dictionary<string, SoundInfo>();
				var table = new PregameSoundTableAccessor();
				foreach(var key in table.Keys)
				{
					// On duplicate keys the first entry wins.
					if(this.soundTable_.ContainsKey(key)){continue;}
					// The table's type value is cast directly to SoundType.
					var type = (SoundType)table.getType(key);
					var cueSheetName = CUE_SHEET_NAME;
					var fileName = table.getCueName(key);
					var volume = table.getVolume(key);
					var info = new SoundInfo();
					info.cueSheetName = cueSheetName;
					info.fileName = fileName;
					info.type = type;
					info.srcVolume = volume;
					// Each key gets its own CriAtomSource on this GameObject, so sounds for
					// different keys can overlap.
					info.source = createSource();
					this.soundTable_.Add(key, info);
				}
			}

			/// <summary> サウンドソースの作成 </summary>
			private CriAtomSource createSource()
			{
				var source = this.gameObject.AddComponent<CriAtomSource>();
				source.enabled = true;
				source.use3dPositioning = false;
				source.pitch = 0;
				source.androidUseLowLatencyVoicePool = false;
				return source;
			}

			/// <summary> 開放処理 </summary>
			private void OnDestroy()
			{
				this.release();
			}

			/// <summary> 開放処理 </summary>
			private void release()
			{
				// Runs from OnDestroy, so destroying the core unregisters the cue sheet and makes
				// IsValid false.
				CriAtom.RemoveCueSheet(CUE_SHEET_NAME);
				atom_ = null;
				listener_ = null;
				this.soundTable_ = null;
				this.isInit_ = false;
			}
		}



		#region public

		/// <summary> 有効かどうか </summary>
		public static bool IsValid
		{
			get
			{
				var inst = instanceOrNull();
				return (inst == null) ? false : inst.IsValid;
			}
		}

		/// <summary> セットアップ </summary>
		public static void setup(System.Action onComplete)
		{
			// When the locator already holds a valid core, onComplete runs immediately.
			if(ServiceLocator<ResourcesSoundCore>.Valid)
			{
				onComplete();
				return;
			}
			ServiceLocator<ResourcesSoundCore>.create();
			var inst = ServiceLocator<ResourcesSoundCore>.InstanceOrNull;
			// If the locator did not produce an instance, onComplete is never called.
			if(inst == null){return;}
			inst.setup(onComplete);
		}

		/// <summary> 音量設定 </summary>
		public static void setVolume(bool isMute = false)
		{
			var inst = instanceOrNull();
			if(inst == null){return;}
			inst.setVolume(isMute);
		}

		/// <summary> 効果音再生 </summary>
		public static void playSe(string key)
		{
			var inst = instanceOrNull();
			if(inst == null){return;}
			inst.play(key);
		}

		/// <summary> BGM再生 </summary>
		public static void playBgm(string key)
		{
			var inst = instanceOrNull();
			if(inst == null){return;}
			inst.play(key);
		}

		/// <summary> ボイス再生 </summary>
		public static void playVoice(string key)
		{
			var inst = instanceOrNull();
			if(inst == null){return;}
			inst.play(key);
		}

		/// <summary> 効果音停止 </summary>
		public static void stopSe(string key, float fadeTime)
		{
			var inst = instanceOrNull();
			if(inst == null){return;}
			inst.stop(key, fadeTime);
		}

		/// <summary> BGM停止 </summary>
		public static void stopBgm(string key, float fadeTime)
		{
			var inst = instanceOrNull();
			if(inst == null){return;}
			inst.stop(key, fadeTime);
		}

		/// <summary> ボイス停止 </summary>
		public static void stopVoice(string key, float fadeTime)
		{
			var inst = instanceOrNull();
			if(inst == null){return;}
			inst.stop(key, fadeTime);
		}

		/// <summary>全停止</summary>
		public static void stopAll()
		{
			var inst = instanceOrNull();
			if(inst == null){return;}
			inst.stopAll();
		}

		/// <summary>効果音が利用可能か</summary>
		public static bool isReadySe(string key)
		{
			// The result depends only on whether the core exists and is initialised; it is the
			// same for every key.
			var inst = instanceOrNull();
			return (inst != null) && inst.IsValid;
		}

		/// <summary>BGMが利用可能か</summary>
		public static bool isReadyBgm(string key)
		{
			var inst = instanceOrNull();
			return (inst != null) && inst.IsValid;
		}

		/// <summary>ボイスが利用可能か</summary>
		public static bool isReadyVoice(string key)
		{
			var inst = instanceOrNull();
			return (inst != null) && inst.IsValid;
		}

		/// <summary> クリア </summary>
		public static void clear()
		{
			// Clearing the locator lets a later setup create a fresh core.
			ServiceLocator<ResourcesSoundCore>.clear();
		}
		#endregion // public

		/// <summary>インスタンス取得</summary>
		private static ResourcesSoundCore instanceOrNull()
		{
			return ServiceLocator<ResourcesSoundCore>.InstanceOrNull ;
			
		}
	}
}
