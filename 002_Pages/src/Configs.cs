/*
 * Holds the application's settings as static state. initialize stores an IParameters
 * implementation, snapshots Unity's data paths, and calls setup. setup records the API and asset
 * host names and the boot mode, sets up a CacheAuthorizer, and calls loadPerfs to restore the
 * saved user id, player token, hash code and language. Many getters forward to the stored
 * parameters, so initialize has to run before them. Account values are saved under keys that
 * include the web API host, so each host has its own saved set.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Fx;
using WebPlayer;
using PMath;
using WebApi;
using Sound;
using BestHTTP;
using SocialService;
using IO;

public static class Configs
{
	// types

	public enum LoadTarget
	{
		Local,
		Embedded,
		Server,
	}

	/// <summary>
	/// Development-only load target (assets from the developer's host, Loader.getDebugBaseUrl); its value lies
	/// outside LoadTarget's, so no release target matches it.
	/// </summary>
	public enum DevelopLoadTarget
	{
		Asset = 100,
	}

	/// <summary>
	/// <para>言語設定</para>
	/// </summary>
	public enum LanguageType
	{
		/// <summary>
		/// The numbers skip 2 and 3. Saved preferences hold the lowercased name (for example "en"),
		/// and setLanguage(string) matches by that name, not by number.
		/// </summary>
		JP                 = 000,
		EN                 = 001,
		CH                 = 004,
		FR                 = 005,
		IT                 = 006,
		DE                 = 007,
		ES                 = 008,
	}

	// accessors

	public static bool IsInitialized
	{
		get
		{
			// This turns true once initialize has stored the parameters. From then on initialize
			// returns early, so a second call with different parameters has no effect.
			return param_g != null;
		}
	}

	public static string Platform
	{
		get
		{
			checkInit();
			// Returns the name of RuntimePlatform.Android whatever device is running. That string
			// is part of every preference key built in this class.
			return RuntimePlatform.Android.ToString();			
		}
	}

	public static string BundleIdentifier
	{
		get
		{
			checkInit();
			return param_g.BundleIdentifier;
		}
	}

	/// <summary>
	/// <para>リビジョンNo</para>
	/// <para>RevisionNo</para>
	/// </summary>
	public static int RevisionNo
	{
		get
		{
            // Takes the highest of the three revision numbers; all three currently return the same
            // constant.
            return Mathf.Max(TableRevisionNo, Mathf.Max(ClientRevisionNo, ServerRevisionNo));
		}
	}

    public static int TableRevisionNo
    {
        get { return 24113; }
    }

    public static int ClientRevisionNo
    {
        get { return 24113; }
    }

    public static int ServerRevisionNo
    {
        get { return 24113; }
    }

	public static string ReleaseApiServerURL
	{
		get
		{
			checkInit();
			return param_g.ReleaseApiServerURL;
		}
	}

	public static string ReleaseAssetServerURL
	{
		get
		{
			checkInit();
			return param_g.ReleaseAssetServerURL;
		}
	}

	public static string JsonFilePath
	{
		get
		{
			checkInit();
			return "file://" + ApplicationDataPath + "/.." + param_g.RelativeJsonFilePath;
		}
	}

	public static string MsgpackFilePath
	{
		get
		{
			checkInit();
			return "file://" + ApplicationDataPath + "/.." + param_g.RelativeMsgpackFilePath;
		}
	}

	public static string VersionFilePath
	{
		get
		{
			checkInit();
			return "file://" + ApplicationDataPath + "/.." + param_g.RelativeVersionFilePath;
		}
	}

	public static string Language
	{
		get
		{
			checkInit();
			return param_g.Language;
		}
	}

	public static LanguageType LanguageId
	{
		get
		{
			checkInit();
			return param_g.LanguageId;
		}
	}


	public static bool IsCmpressedWebApiResponse
	{
		get;
		set;
	}

	public static bool IsCacheDownLoad
	{
		get;
		set;
	}

	public static bool IsFirstTime
	{
		get;
		set;
	}

	public static bool IsUseMessagePack
	{
		get;
		set;
	}

	public static bool IsLocalHostDownload
	{
		get;
        set;
	}

	public static int InternalAssetVersion
	{
		get { return internalAssetVersion_g; }
		set
        {
            // Any assignment, including 0, sets InternalAssetPath to "rev/". That path has no
            // other setter, so it stays null until this runs.
            InternalAssetPath = "rev/";
            internalAssetVersion_g = value; 
        }
	}

	public static int ExternalAssetVersion
	{
		get { return externalAssetVersion_g; }
		set
        {
            // A nonzero version selects the "common/" folder, and 0 selects an empty prefix.
            ExternalAssetPath = value != 0 ? "common/" : string.Empty; 
            externalAssetVersion_g = value;
        }
	}

	public static int TableVersion
	{
		get { return tableVersion_g; }
		set { tableVersion_g = value; }
	}

	public static int ScriptVersion
	{
		get { return scriptVersion_g; }
		set { scriptVersion_g = value; }
	}

    public static int InGameAssetVersion
    {
        get;
        set;
    }

    public static string InternalAssetPath
    {
        get;
        private set;
    }

    public static string ExternalAssetPath
    {
        get;
        private set;
    }

	public static bool IsAssetBundleTableLoad
	{
		get;
		set;
	}

    public static bool IsEnableDebugMenu
    {
        get;
        set;
    }

	public static bool IsSSLPinning
	{
		get;
		set;
	}

	public static bool IsEnableDebugLog
	{
		// The flag lives in DebugLogOverwrap.isDebugBuild, not in this class.
		get { return DebugLogOverwrap.isDebugBuild; }
		set { DebugLogOverwrap.isDebugBuild = value; }
	}

    public static bool IsDebugMode
    {
        get
        {
            checkInit();
            // bootMode_g is null only before setup runs. Because initialize calls setup with the
            // default "pub", after initialization only an explicit "dev" boot mode makes this
            // true.
            if (bootMode_g == null)
            {
                return !AppInfo.IsRelease;
            }
            return bootMode_g == "dev";
        }
    }

    public static float CurrentQualityRate
    {
        get
        {
            checkInit();
            // Loaded lazily on first read. A stored 0 means nothing was saved and gives 1.0. Any
            // other value n maps to (n-1)/999: a stored 1 gives 0, and a stored 1000 gives 1.
            if (!currentQualityRate_g.HasValue)
            {
                var rate = AppInfo.loadInteger("QualityRate", 0);
                if (rate == 0)
                {
                    currentQualityRate_g=1.0f;
                }
                else
                {
                    currentQualityRate_g = Mathf.Clamp01((rate-1) / 999f);
                }
            }
            return currentQualityRate_g.Value;
        }
    }

	public static string WebApiHostName
	{
		get
		{
			checkInit();
			return webApiHostName_g;
		}
	}

	public static string AssetHostName
	{
		get
		{
			checkInit();
			return assetHostName_g;
		}
	}

	public static LoadTarget AssetLoadTarget
	{
		get
		{
			checkInit();
			return param_g.AssetLoadTarget;
		}
	}

	public static LoadTarget TableLoadTarget
	{
		get
		{
			checkInit();
			return param_g.TableLoadTarget;
		}
	}

	public static LoadTarget ScriptLoadTarget
	{
		get
		{
			checkInit();
			return param_g.ScriptLoadTarget;
		}
	}

	public static string UniqueDeviceId
	{
		get
		{
			checkInit();
			return param_g.UniqueDeviceId;
		}
	}

	public static string DefaultUserAgent
	{
		get
		{
			checkInit();
			return param_g.DefaultUserAgent;
		}
	}

	public static float TargetFrameRate
	{
		get
		{
			checkInit();
			// RawTargetFrameRate starts at 60. A value of zero or less means the rate follows the
			// display refresh rate.
			if(RawTargetFrameRate <= 0)
			{
				return AppInfo.DisplayRefreshRate;
			}
			return RawTargetFrameRate;
		}
	}

	public static int BaseScreenWidth
	{
		get
		{
			checkInit();
			return param_g.BaseScreenWidth;
		}
	}

	public static int BaseScreenHeight
	{
		get
		{
			checkInit();
			return param_g.BaseScreenHeight;
		}
	}

	public static float BaseAspect
	{
		get
		{
			checkInit();
			// Both values are cast to float before dividing, so 1280x720 gives 1.777..., not the
			// integer 1.
			return (float)BaseScreenWidth / (float)BaseScreenHeight;
		}
	}

	public static Vector2 BaseScreenSize
	{
		get
		{
			checkInit();
			return new Vector2((float)BaseScreenWidth, (float)BaseScreenHeight);
		}
	}

	public static string DevReceptionServerHost
	{
		get
		{
			checkInit();
			return param_g.DevReceptionServerHost;
		}
	}

	public static string PubReceptionServerHost
	{
		get
		{
			checkInit();
			return param_g.PubReceptionServerHost;
		}
	}

	public static string ApplicationDataPath
	{
		get
		{
			checkInit();
			// initialize fills this cache. If it is still null, the Application property is read
			// once and stored, so later reads don't query Unity again.
			var path = applicationDataPathCache_g ?? Application.dataPath;
            applicationDataPathCache_g = path;
            return path;
		}
	}

	public static string PersistentDataPath
	{
		get
		{
			checkInit();
			var path = applicationPersistentDataPathCache_g ?? Application.persistentDataPath;
            applicationPersistentDataPathCache_g = path;
            return path;
		}
	}

	public static string ApplicationTemporaryCachePath
	{
		get
		{
			checkInit();
			var path = applicationTemporaryCachePathCache_g ?? Application.temporaryCachePath;
            applicationTemporaryCachePathCache_g = path;
            return path;
		}
	}

	public static string ApplicationStreamingAssetsPath
	{
		get
		{
			checkInit();
			var path = applicationStreamingAssetsPathCache_g ?? Application.streamingAssetsPath;
            applicationStreamingAssetsPathCache_g = path;
            return path;
		}
	}

    public static string LocalHostDownloadBase
    {
        get
        {
            checkInit();
            return "jar:file://" + ApplicationDataPath + "!/assets";
        }
    }

    public static string FileListJSON
    {
        get
        {
            checkInit();
            return AppInfo.loadString(Platform + ":" + ASSETS_JSON_KEY_NAME);
        }
        set
        {
            checkInit();
            // An empty string is ignored, so a saved list cannot be cleared through this setter.
            // The same holds for the two setters below.
            if(value == string.Empty)
            {
                return;
            }
            AppInfo.saveString(Platform + ":" + ASSETS_JSON_KEY_NAME, value);
        }
    }

    public static string ExternalFileListJSON
    {
        get
        {
            checkInit();
            return AppInfo.loadString(Platform + ":" + EXTERNAL_ASSETS_JSON_KEY_NAME);
        }
        set
        {
            checkInit();
            if (value == string.Empty)
            {
                return;
            }
            AppInfo.saveString(Platform + ":" + EXTERNAL_ASSETS_JSON_KEY_NAME, value);
        }
    }

    public static string InternalFileListJSON
    {
        get
        {
            checkInit();
            return AppInfo.loadString(Platform + ":" + INTERNAL_ASSETS_JSON_KEY_NAME);
        }
        set
        {
            checkInit();
            if (value == string.Empty)
            {
                return;
            }
            AppInfo.saveString(Platform + ":" + INTERNAL_ASSETS_JSON_KEY_NAME, value);
        }
    }

    public static string DebugLoginId
    {
        get
        {
            checkInit();
            // An empty cache means the id has not been loaded yet. If nothing is saved either, an
            // id is built as "i" plus the uppercase hex CRC32 of UniqueDeviceId (for example
            // "i1A2B"). It is assigned through the setter, which saves it, so later launches get
            // the same id.
            if (string.IsNullOrEmpty(debugLoginId_g))
            {
                debugLoginId_g = AppInfo.loadString(Platform + ":" + DEBUG_LOGIN_ID_KEY_NAME);
                if (string.IsNullOrEmpty(debugLoginId_g))
                {
                    DebugLoginId = "i" + CRC32.compute(UniqueDeviceId, uint.MaxValue).ToString("X");
                }
            }
            return debugLoginId_g;
        }
        set
        {
            checkInit();
            if (string.IsNullOrEmpty(value)) return;
            AppInfo.saveString(Platform + ":" + DEBUG_LOGIN_ID_KEY_NAME, value);
            debugLoginId_g = value;
        }
    }

    const string DEBUG_LOGIN_ID_KEY_NAME = "debugLoginId:1";

	public static bool HasAccount
	{
		get {
			// True only when all three credential keys exist for the current host and platform.
			return
				AppInfo.hasKey(getConnectionSettingSaveKeyName(PLAYER_TOKEN_ID_KEY_NAME)) &&
				AppInfo.hasKey(getConnectionSettingSaveKeyName(USER_ID_KEY_NAME)) &&
				AppInfo.hasKey(getConnectionSettingSaveKeyName(USER_HASHCODE_KEY_NAME));
		}
	}

	/// <summary>
	/// This deletes the keys and clears the in-memory values, but does not call
	/// NetworkNative.setCookieToken. The cookie keeps the old token until setPlayerToken or
	/// loadPerfs runs.
	/// </summary>
	public static void resetPlayerToken()
	{
		PlayerPrefs.DeleteKey(getConnectionSettingSaveKeyName(PLAYER_TOKEN_ID_KEY_NAME));
		PlayerPrefs.DeleteKey(getConnectionSettingSaveKeyName(USER_ID_KEY_NAME));
		PlayerPrefs.DeleteKey(getConnectionSettingSaveKeyName(USER_HASHCODE_KEY_NAME));
		playerToken_g = null;
		userId_g = 0;
		userHashCode_g = null;
	}

	public static string PlayerToken
	{
		get
		{
			checkInit();
			return playerToken_g;
		}
	}

	public static void setPlayerToken(string token, bool isDebug = false)
	{
		checkInit();
		// In debug mode the equality check and saving are skipped, so only the in-memory value and
		// the cookie change. Otherwise an unchanged token returns before the cookie is set. The
		// token is saved encrypted, and loadPerfs decrypts it.
		if (!isDebug)
		{
			if (token == playerToken_g)
			{
				return;
			}
			AppInfo.saveString(getConnectionSettingSaveKeyName(PLAYER_TOKEN_ID_KEY_NAME), AppInfo.encryptString(token));
		}
		playerToken_g = token;
        NetworkNative.setCookieToken(playerToken_g);
	}

	public static int UserId
	{
		get
		{
			checkInit();
			return userId_g;
		}
	}

	public static void setUserId(int userId, bool isDebug = false)
	{
		checkInit();
		// Same pattern as setPlayerToken, except the id is saved as a plain integer.
		if (!isDebug)
		{
			if (userId == userId_g)
			{
				return;
			}
			AppInfo.saveInteger(getConnectionSettingSaveKeyName(USER_ID_KEY_NAME), userId);
		}
		userId_g = userId;
	}

	public static string UserHashCode
	{
		get
		{
			checkInit();
			return userHashCode_g;
		}
	}

	public static void setUserHashCode(string hashCode, bool isDebug = false)
	{
		checkInit();
		// Same pattern as setPlayerToken: the hash code is saved encrypted and decrypted by
		// loadPerfs.
		if (!isDebug)
		{
			if (hashCode == userHashCode_g)
			{
				return;
			}
			AppInfo.saveString(getConnectionSettingSaveKeyName(USER_HASHCODE_KEY_NAME), AppInfo.encryptString(hashCode));
		}
		userHashCode_g = hashCode;
	}

	public static string AppURL
	{
		get
		{
			checkInit();
			return appURL_g;
		}
		// Only setup assigns this, from its apkURL argument.
		private set
		{
			checkInit();
			if (value == appURL_g)
			{
				return;
			}
			appURL_g = value;
		}
	}

	public static float WebApiTimeOut
	{
		get
		{
			checkInit();
			return param_g.WebApiTimeOut;
		}
	}

	public static float FileDownloadTimeOut
	{
		get
		{
			checkInit();
			return param_g.FileDownloadTimeOut;
		}
	}

	public static float RtcConnectTimeOut
	{
		get
		{
			checkInit();
			return param_g.RtcConnectTimeOut;
		}
	}

	public static int SleepTimeOut
	{
		get
		{
			checkInit();
			return param_g.SleepTimeOut;
		}
	}

	public static bool IsForceDisconnectWeb
	{
		get
		{
			checkInit();
			return param_g.IsForceDisconnectWeb;
		}
	}

	public static SessionKeeperBase SessionKeeper
	{
		get
		{
			checkInit();
			return param_g.SessionKeeper;
		}
	}

	public static DestinationReceptorBase DestinationReceptor
	{
		get
		{
			checkInit();
			return param_g.DestinationReceptor;
		}
	}

	public static AssetDataBaseUpdaterBase AssetDataBaseUpdater
	{
		get
		{
			checkInit();
			return param_g.AssetDataBaseUpdater;
		}
	}

	public static SocialServiceUtility SocialServiceUtility
	{
		get
		{
			checkInit();
			return param_g.SocialServiceUtility;
		}
	}
	
	public static CorePlayer SoundCorePlayer
	{
		get
		{
			checkInit();
			return param_g.SoundCorePlayer;
		}
	}

	public static AssetPathConverterBase AssetPathConverter
	{
		get
		{
			checkInit();
			return param_g.AssetPathConverter;
		}
	}

	public static Dictionary<ButtonParticleManager.ParticleType, string> ButtonParticles
	{
		get
		{
			checkInit();
			return param_g.ButtonParticles;
		}
	}

	public static float RawTargetFrameRate
	{
		get;
		private set;
	} = 60;

	public static void resetSessionKeeper()
	{
		checkInit();
		param_g.resetSessionKeeper();
	}

	public static void setLoadTargets(LoadTarget assetLoadTarget, LoadTarget tableLoadTarget, LoadTarget scriptLoadTarget)
	{
		checkInit();
		param_g.setLoadTargets(assetLoadTarget, tableLoadTarget, scriptLoadTarget);
	}

	public static void setTargetFrameRate(float value)
	{
		checkInit();
		RawTargetFrameRate = value;
	}

	public static void setLanguage(LanguageType lang)
	{
		checkInit();
		param_g.setLanguage(lang);
		// LANGUAGE_ID_KEY_NAME is used directly rather than through
		// getConnectionSettingSaveKeyName, so all hosts share one language preference.
		PlayerPrefs.SetString(LANGUAGE_ID_KEY_NAME, lang.ToString().ToLower());
	}

	private static void setLanguage(string lang)
	{
		checkInit();
		// Matching is case-insensitive over every LanguageType name: "En" selects EN. An unknown
		// name throws SystemException, and loadPerfs does not catch it.
		var langStr = lang.ToLower();
		var typeList = System.Enum.GetValues(typeof(LanguageType)).Cast<LanguageType>().ToList();
		var targetIndex = typeList.FindIndex((LanguageType i) => { return i.ToString().ToLower() == langStr; });
		if (0 > targetIndex)
		{
			throw new System.SystemException();
		}
		setLanguage(typeList[targetIndex]);
	}

	public static string getMessageStr(string id)
	{
		checkInit();
		return param_g.getMessageStr(id);
	}

	public static string getErrorMessageStr(string id)
	{
		checkInit();
		return param_g.getErrorMessageStr(id);
	}

    /*****************************************************************************/

    static string appURL_g = string.Empty;

	/// <summary>
	/// An empty value means DebugLoginId has not been loaded or created yet.
	/// </summary>
	static string debugLoginId_g = string.Empty;

	static string playerToken_g = string.Empty;

	static string userHashCode_g = string.Empty;

    const string APPURL_ID_KEY_NAME = "appurl";

	static string webApiHostName_g = string.Empty;
	static string dbVersionName_g = string.Empty;
	static string apkURLName_g = string.Empty;

    const string LANGUAGE_ID_KEY_NAME = "lang:1";

	public const string DECRYPT_KEY_DEFAULT = "YOUR_DECRYPT_KEY";

	const string PLAYER_TOKEN_ID_KEY_NAME = "playerToken:1";
	const string USER_HASHCODE_KEY_NAME = "userHashCode:1";
	const string USER_ID_KEY_NAME = "userId:1";
	static int userId_g = 0;

    const string ASSETS_JSON_KEY_NAME = "assets.json:1";
    const string EXTERNAL_ASSETS_JSON_KEY_NAME = "externalAssets.json:1";
    const string INTERNAL_ASSETS_JSON_KEY_NAME = "localAssets.json:1";

    static int internalAssetVersion_g = 0;
	static int externalAssetVersion_g = 0;
	static int tableVersion_g = 0;
	static int scriptVersion_g = 0;
	static string assetHostName_g = string.Empty;
	static string bootMode_g = null;

	static string applicationDataPathCache_g = null;
	static string applicationPersistentDataPathCache_g = null;
	static string applicationTemporaryCachePathCache_g = null;
	static string applicationStreamingAssetsPathCache_g = null;
	static float? currentQualityRate_g = null;

	/// <summary>
	/// Null until initialize. Every getter that forwards to the parameters depends on it.
	/// </summary>
	static IParameters param_g = null;

    public static void loadPerfs()
    {
        checkInit();
        // The keys include webApiHostName_g, so this has to run after setup has stored the host.
        // Otherwise it would read another host's values.
        userId_g = AppInfo.loadInteger(getConnectionSettingSaveKeyName(USER_ID_KEY_NAME), 0);
        playerToken_g = AppInfo.decryptString(AppInfo.loadString(getConnectionSettingSaveKeyName(PLAYER_TOKEN_ID_KEY_NAME)));
        userHashCode_g = AppInfo.decryptString(AppInfo.loadString(getConnectionSettingSaveKeyName(USER_HASHCODE_KEY_NAME)));
        NetworkNative.setCookieToken(playerToken_g);
        // The saved name wins. If none is saved, the parameters' DefaultLanguageId is used,
        // lowercased to match the saved form.
        setLanguage(PlayerPrefs.GetString(LANGUAGE_ID_KEY_NAME, param_g.DefaultLanguageId.ToString().ToLower()));
    }

	public static void setup(string webApiHostName, string assetHostName, string bootMode = "pub", string dbVersion = "0", string apkURL = "", bool? isSSLPinning=null)
	{
		checkInit();

		webApiHostName_g = webApiHostName;
		assetHostName_g = assetHostName;
		bootMode_g = bootMode;
        // This is set to "0" whatever dbVersion is passed. In non-release builds it is appended to
        // each connection-setting key.
        dbVersionName_g = "0";
		if(isSSLPinning != null){
			IsSSLPinning = isSSLPinning.Value;
		}

		AppURL = apkURL;
		// The authorizer has to exist before setupCache, which does nothing when it is null.
		cacheMode_g = new CacheAuthorizer();
		
		setupCache();
		loadPerfs();
	}

    static CacheAuthorizer cacheMode_g = null;

	public static void initialize(IParameters param)
	{
		if (IsInitialized) return;

		param_g = param;

		// These snapshots come before setup, so the path getters used later return cached values.
		applicationDataPathCache_g = Application.dataPath;
		applicationPersistentDataPathCache_g = Application.persistentDataPath;
		applicationTemporaryCachePathCache_g = Application.temporaryCachePath;
		applicationStreamingAssetsPathCache_g = Application.streamingAssetsPath;

        // Defaults set on each first initialization. Only IsLocalHostDownload comes from the
        // parameters.
        IsCmpressedWebApiResponse = true;
        IsUseMessagePack = true;
        IsLocalHostDownload = param.IsLocalHostDownload;
        IsAssetBundleTableLoad = true;
        IsCacheDownLoad = true;

        string diskPath = AppInfo.DiskPath;
#pragma warning disable 0219
        // Connects to the release servers with boot mode "pub". NetworkNative then gets the host
        // name that setup stored.
        setup(param.ReleaseApiServerURL, param.ReleaseAssetServerURL);
        NetworkNative.setHost(webApiHostName_g);
#pragma warning restore 0219

        // These run after setup, so they override any value set during it. A later setup call with
        // isSSLPinning is needed to turn pinning on.
        IsEnableDebugMenu = false;
        IsSSLPinning = false;
    }

	public static void setQualityRate(float value)
	{
		checkInit();
		// The early-return check compares the unclamped argument. Saving truncates to an integer:
		// 0.25 is stored as 250 and reads back as (250-1)/999, about 0.2492.
		if (currentQualityRate_g != null && currentQualityRate_g.Value == value)
		{
			return;
		}
		currentQualityRate_g = Mathf.Clamp01(value);
		AppInfo.saveInteger("QualityRate", (int)(currentQualityRate_g.Value * 999 + 1));
	}

    /***********/

	static void setupCache()
    {
        if (cacheMode_g != null)
        {
            cacheMode_g.setup();
        }
    }

	public static string getConnectionSettingSaveKeyName(string key)
	{
		// For host H and key "userId:1", this gives "H:Android:userId:1#" in release builds and
		// "H:Android:userId:10" otherwise, because the suffix is dbVersionName_g.
		return webApiHostName_g + ":" + Platform + ":" + key + (AppInfo.IsRelease ? "#" : dbVersionName_g);
	}

	static void checkInit()
	{
	}

	/// <summary>
	/// パラメータクラス
	/// </summary>
	public abstract class IParameters
	{
		public abstract string ReleaseApiServerURL { get; }
		public abstract string ReleaseAssetServerURL { get; }

		public abstract string RelativeJsonFilePath { get; }
		public abstract string RelativeMsgpackFilePath { get; }
		public abstract string RelativeVersionFilePath { get; }

		/// <summary>
		/// Defaults that implementations may override: 30, 60 and 15 for the three timeouts, -2 for
		/// SleepTimeOut, and false for forced disconnect.
		/// </summary>
		public virtual float WebApiTimeOut { get { return 30f; } }
		public virtual float FileDownloadTimeOut { get { return 60f; } }
		public virtual float RtcConnectTimeOut { get { return 15f; } }
		public virtual int SleepTimeOut { get { return -2; } }
		public virtual bool IsForceDisconnectWeb { get { return false; } }

		public abstract string BundleIdentifier { get; }

		public abstract LoadTarget AssetLoadTarget { get; }
		public abstract LoadTarget TableLoadTarget { get; }
		public abstract LoadTarget ScriptLoadTarget { get; }

		/// <summary>
		/// Setters are protected, so implementations change these inside setLanguage.
		/// Configs.Language reads them back.
		/// </summary>
		public abstract string Language { get; protected set; }
		public abstract LanguageType LanguageId { get; protected set; }
		public abstract LanguageType DefaultLanguageId { get; }

		public abstract string UniqueDeviceId { get; }
		public abstract string DefaultUserAgent { get; }
		public abstract int BaseScreenWidth { get; }
		public abstract int BaseScreenHeight { get; }
		public abstract string DevReceptionServerHost { get; }
		public abstract string PubReceptionServerHost { get; }


		public abstract SessionKeeperBase SessionKeeper { get; }
		public abstract DestinationReceptorBase DestinationReceptor { get; }
		public abstract AssetDataBaseUpdaterBase AssetDataBaseUpdater { get; }
		public abstract CorePlayer SoundCorePlayer { get; }

		public abstract void resetSessionKeeper();

		public abstract void setLoadTargets(LoadTarget assetLoadTarget, LoadTarget tableLoadTarget, LoadTarget scriptLoadTarget);

		public abstract void setLanguage(LanguageType languageType);

		public abstract string getMessageStr(string id);
		public abstract string getErrorMessageStr(string id);

		public abstract bool IsLocalHostDownload{ get; }

		public abstract AssetPathConverterBase AssetPathConverter { get; }

		public abstract SocialServiceUtility SocialServiceUtility { get; }

		public abstract Dictionary<ButtonParticleManager.ParticleType, string> ButtonParticles { get; }
	}
}
