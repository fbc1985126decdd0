/*
 * The constructor builds each option through param, which registers its key, subscribes a writer
 * and queues a loader. It then calls setup, so values come from PlayerPrefs as soon as the
 * singleton is created. After its loader has run, each property writes every later change straight
 * back. deleteAll wipes every key getKey has handed out, and updateTime totals the time the app
 * has been active under its own key.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace Config
{
	/// <summary>
	/// The player's options. Each one is kept in PlayerPrefs under getKey(name), read by setup and written
	/// back whenever its Value changes.
	/// </summary>
	public sealed class OptionParameters
	{
		public enum QualityType
		{
			Auto,
			Hi,
			Mid,
			Low,
		}

		public enum BattleCameraEnum
		{
			Far,
			Middle,
			Near,
		}

		const string KEY_PREFIX = "Option:";
		const int QUALITY_AUTO = 3;		// GraphicsSettingRegister.Quality.Auto

		/// <summary>
		/// Every key getKey has returned in this run, including keys made outside param, such as
		/// the push-notification and active-time keys, once they have been asked for. It is always
		/// read or changed under its own lock.
		/// </summary>
		static readonly HashSet<string> keys_g = new HashSet<string>();

		/// <summary>
		/// One loader per option, run by setup in the order the constructor declares them.
		/// </summary>
		readonly List<Action> loaders_ = new List<Action>();
		/// <summary>
		/// Start of the current active span, in realtimeSinceStartup seconds; -1 while time is not
		/// being counted.
		/// </summary>
		float activeSince_ = -1f;

		public static OptionParameters Instance
		{
			get { return Singleton<OptionParameters>.Instance; }
		}

		public ReactiveProperty<bool> IsAutoPilot { get; private set; }
		public ReactiveProperty<bool> IsFastInputBattle { get; private set; }
		public ReactiveProperty<bool> IsAutoProximityCombat { get; private set; }
		public ReactiveProperty<bool> IsTapTargetChange { get; private set; }
		public ReactiveProperty<bool> IsTapTargetBtnPos { get; private set; }
		public ReactiveProperty<float> SwipeSensitivity { get; private set; }
		public ReactiveProperty<BattleCameraEnum> BattleCameraSetting { get; private set; }
		public ReactiveProperty<bool> IsBattleOperationAssistance { get; private set; }
		public ReactiveProperty<bool> IsCompleteBattleOperation { get; private set; }
		public ReactiveProperty<bool> IsBattleEnableTargetChangeButton { get; private set; }
		public ReactiveProperty<bool> IsPrecedeInputGearSkill { get; private set; }
		public ReactiveProperty<bool> IsEnableBtlSnapMode { get; private set; }
		public ReactiveProperty<bool> IsBattleUIArrange { get; private set; }
		public ReactiveProperty<int> BattleUILayout { get; private set; }
		public ReactiveProperty<int> BattleUIArrangeIdx { get; private set; }
		public ReactiveProperty<string> BattleUIArrange { get; private set; }
		public ReactiveProperty<int> BattleDamageShowMode { get; private set; }

		public ReactiveProperty<bool> IsUseDeviceFrameRate { get; private set; }
		public ReactiveProperty<bool> IsUseDeviceResolution { get; private set; }
		public ReactiveProperty<int> PostFilterType { get; private set; }
		public ReactiveProperty<int> BattleResolutionType { get; private set; }
		public ReactiveProperty<int> BattleFpsType { get; private set; }
		public ReactiveProperty<int> BattleQuality { get; private set; }
		public ReactiveProperty<int> BattleTextureResolutionType { get; private set; }
		public ReactiveProperty<int> HomeResolutionType { get; private set; }
		public ReactiveProperty<int> HomeFpsType { get; private set; }
		public ReactiveProperty<int> HomeQuality { get; private set; }
		public ReactiveProperty<int> HomeTextureResolutionType { get; private set; }
		public ReactiveProperty<int> OnlineResolutionType { get; private set; }
		public ReactiveProperty<int> OnlineQuality { get; private set; }

		public ReactiveProperty<bool> IsShowRewardWin { get; private set; }
		public ReactiveProperty<bool> IsShellOverflowWin { get; private set; }
		public ReactiveProperty<bool> IsGoldAnimaOverflowWin { get; private set; }
		public ReactiveProperty<int> SuggestTarget { get; private set; }
		public ReactiveProperty<bool> IsSuggestSearchInEquip { get; private set; }
		public ReactiveProperty<bool> IsSuggestConfirm { get; private set; }
		public ReactiveProperty<bool> IsTapEffect { get; private set; }
		public ReactiveProperty<bool> IsNeverSleep { get; private set; }
		public ReactiveProperty<int> IsForce9x16Mode { get; private set; }
		public ReactiveProperty<float> BgmVolume { get; private set; }
		public ReactiveProperty<float> VoiceVolume { get; private set; }
		public ReactiveProperty<int> ScenarioAutoFeedSpeed { get; private set; }
		public ReactiveProperty<int> HomeAvatarCapacity { get; private set; }
		public ReactiveProperty<bool> HomePartySync { get; private set; }
		public ReactiveProperty<bool> HomeClosedCaption { get; private set; }

		OptionParameters()
		{
			IsAutoPilot							= param("IsAutoPilot", false);
			IsFastInputBattle					= param("IsFastInputBattle", false);
			IsAutoProximityCombat				= param("IsAutoProximityCombat", true);
			IsTapTargetChange					= param("IsTapTargetChange", true);
			IsTapTargetBtnPos					= param("IsTapTargetBtnPos", false);
			SwipeSensitivity					= param("SwipeSensitivity", 1f);
			// The enum option is stored as its int value, and any stored int is cast back as it
			// is.
			BattleCameraSetting					= param("BattleCameraSetting", BattleCameraEnum.Near, k => (BattleCameraEnum)PlayerPrefs.GetInt(k, (int)BattleCameraEnum.Near), (k, v) => PlayerPrefs.SetInt(k, (int)v));
			IsBattleOperationAssistance			= param("IsBattleOperationAssistance", true);
			IsCompleteBattleOperation			= param("IsCompleteBattleOperation", false);
			IsBattleEnableTargetChangeButton	= param("IsBattleEnableTargetChangeButton", true);
			IsPrecedeInputGearSkill				= param("IsPrecedeInputGearSkill", false);
			IsEnableBtlSnapMode					= param("IsEnableBtlSnapMode", false);
			IsBattleUIArrange					= param("IsBattleUIArrange", false);
			BattleUILayout						= param("BattleUILayout", 0);
			BattleUIArrangeIdx					= param("BattleUIArrangeIdx", 0);
			BattleUIArrange						= param("BattleUIArrange", string.Empty, k => PlayerPrefs.GetString(k, string.Empty), PlayerPrefs.SetString);
			BattleDamageShowMode				= param("BattleDamageShowMode", 0);

			IsUseDeviceFrameRate				= param("IsUseDeviceFrameRate", false);
			IsUseDeviceResolution				= param("IsUseDeviceResolution", false);
			// The graphics options default to QUALITY_AUTO rather than to a fixed level.
			PostFilterType						= param("PostFilterType", QUALITY_AUTO);
			BattleResolutionType				= param("BattleResolutionType", QUALITY_AUTO);
			BattleFpsType						= param("BattleFpsType", QUALITY_AUTO);
			BattleQuality						= param("BattleQuality", QUALITY_AUTO);
			BattleTextureResolutionType			= param("BattleTextureResolutionType", QUALITY_AUTO);
			HomeResolutionType					= param("HomeResolutionType", QUALITY_AUTO);
			HomeFpsType							= param("HomeFpsType", QUALITY_AUTO);
			HomeQuality							= param("HomeQuality", QUALITY_AUTO);
			HomeTextureResolutionType			= param("HomeTextureResolutionType", QUALITY_AUTO);
			OnlineResolutionType				= param("OnlineResolutionType", QUALITY_AUTO);
			OnlineQuality						= param("OnlineQuality", QUALITY_AUTO);

			IsShowRewardWin						= param("IsShowRewardWin", true);
			IsShellOverflowWin					= param("IsShellOverflowWin", true);
			IsGoldAnimaOverflowWin				= param("IsGoldAnimaOverflowWin", true);
			SuggestTarget						= param("SuggestTarget", 0);
			IsSuggestSearchInEquip				= param("IsSuggestSearchInEquip", false);
			IsSuggestConfirm					= param("IsSuggestConfirm", true);
			IsTapEffect							= param("IsTapEffect", true);
			IsNeverSleep						= param("IsNeverSleep", false);
			IsForce9x16Mode						= param("IsForce9x16Mode", 0);
			BgmVolume							= param("BgmVolume", 1f);
			VoiceVolume							= param("VoiceVolume", 1f);
			ScenarioAutoFeedSpeed				= param("ScenarioAutoFeedSpeed", 1);
			HomeAvatarCapacity					= param("HomeAvatarCapacity", 0);
			HomePartySync						= param("HomePartySync", true);
			HomeClosedCaption					= param("HomeClosedCaption", false);

			// Runs every loader now, so each property holds its saved value, or its default, from
			// the moment the singleton exists.
			setup();
		}

		/// <summary>
		/// PlayerPrefs のキー.
		/// </summary>
		public static string getKey(string name)
		{
			// E.g. "BgmVolume" becomes "Option:BgmVolume"; asking for the same name again adds
			// nothing new to the HashSet.
			var key = KEY_PREFIX + name;
			lock (keys_g)
			{
				keys_g.Add(key);
			}
			return key;
		}

		/// <summary>
		/// 保存済みのオプションを全て消す（値は次の setup で既定値に戻る）.
		/// </summary>
		public static void deleteAll()
		{
			// Making the options names every option's key.
			Singleton<OptionParameters>.create();
			// Only keys registered so far in this run are removed. The in-memory values keep their
			// current state until setup runs again.
			lock (keys_g)
			{
				foreach (var key in keys_g)
				{
					PlayerPrefs.DeleteKey(key);
				}
			}
		}

		/// <summary>
		/// 保存値を読み込む.
		/// </summary>
		public void setup()
		{
			foreach (var load in loaders_)
			{
				load();
			}
		}

		/// <summary>
		/// 保存値を読み込み、サーバー側の設定（プッシュ通知）を反映する.
		/// </summary>
		public void setup(WebApi.Decoder.CommonSettingType setting)
		{
			setup();
			if (setting != null)
			{
				// Written as a raw 1 or 0 under its key, without a ReactiveProperty; a null
				// setting leaves the saved value untouched.
				PlayerPrefs.SetInt(getKey("IsPushNotification"), setting.PushNotify != 0 ? 1 : 0);
			}
		}

		/// <summary>
		/// 起動時間の管理: 動いている間の時間を "ActiveTime" に足していく.
		/// </summary>
		public void updateTime(bool isActive)
		{
			// realtimeSinceStartup keeps running even when timeScale is 0.
			var now = Time.realtimeSinceStartup;
			// E.g. updateTime(true) at 10 s then updateTime(false) at 25 s adds 15 s and stops
			// counting. Two true calls at 30 s and 40 s add 10 s and restart the span at 40 s.
			if (activeSince_ >= 0f)
			{
				var key = getKey("ActiveTime");
				PlayerPrefs.SetFloat(key, PlayerPrefs.GetFloat(key, 0f) + (now - activeSince_));
			}
			activeSince_ = isActive ? now : -1f;
		}

		ReactiveProperty<bool> param(string name, bool def)
		{
			// Stored as 1 or 0; any other stored int reads back as false.
			return param(name, def, k => PlayerPrefs.GetInt(k, def ? 1 : 0) == 1, (k, v) => PlayerPrefs.SetInt(k, v ? 1 : 0));
		}

		ReactiveProperty<int> param(string name, int def)
		{
			// int and float options are read and saved with PlayerPrefs' own typed calls.
			return param(name, def, k => PlayerPrefs.GetInt(k, def), PlayerPrefs.SetInt);
		}

		ReactiveProperty<float> param(string name, float def)
		{
			return param(name, def, k => PlayerPrefs.GetFloat(k, def), PlayerPrefs.SetFloat);
		}

		/// <summary>
		/// Builds one option from three parts: a property starting at def, a subscription that
		/// saves only outside loading, and a loader that reads the key into the property.
		/// </summary>
		ReactiveProperty<T> param<T>(string name, T def, Func<string, T> load, Action<string, T> save)
		{
			var key = getKey(name);
			var prop = new ReactiveProperty<T>(def);
			var loading = true;		// the subscription's first call carries the default: not saved
			prop.Subscribe(v =>
			{
				if (!loading)
				{
					save(key, v);
				}
			});
			loaders_.Add(() =>
			{
				// The flag is raised around the load so the value just read is not written back,
				// then lowered so later changes are saved.
				loading = true;
				prop.Value = load(key);
				loading = false;
			});
			return prop;
		}
	}
}
