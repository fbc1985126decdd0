/*
 * Supplies the fixed and switchable settings that Configs reads: server hosts, load sources,
 * language, base screen size and the service objects it calls through. The host string comes from
 * the GAME_SERVER_URL environment variable, read once when the object is made, or from the
 * built-in default when that variable is unset. The API host and both reception hosts return that
 * string unchanged, and the asset host appends "/asset/". Load targets start at Server and change
 * only through setLoadTargets. Language stays unset until setLanguage runs.
 */
using UnityEngine;
using System.Collections.Generic;
using Fx;
using WebApi;

namespace Config
{
	/// <summary>
	/// The game's settings for Configs (GameInitializer). The server list ("reception") and the first web API host
	/// are read at start from the environment variable GAME_SERVER_URL, on this machine by default.
	/// </summary>
	public sealed class ConfigsParameters : Configs.IParameters
	{
		/// <summary>
		/// AssetDataBaseの更新クラス.
		/// </summary>
		private class AssetDataBaseUpdaterImpl : IO.AssetDataBaseUpdaterBase
		{
			public AssetDataBaseUpdaterImpl() : base() {}
		}

		/// <summary>
		/// TableLoader、AssetLoaderの読込先.
		/// </summary>
		private Configs.LoadTarget assetLoadTarget_		= Configs.LoadTarget.Server;
		private Configs.LoadTarget tableLoadTarget_		= Configs.LoadTarget.Server;
		private Configs.LoadTarget scriptLoadTarget_	= Configs.LoadTarget.Server;

		const string SERVER_URL_KEY = "GAME_SERVER_URL";
		const string DEFAULT_SERVER_URL = "http://127.0.0.1:8081";

		/// <summary>
		/// Read only at construction, so later changes to the variable do not reach this instance.
		/// Only null falls back to the default, so a variable that is set but empty is kept as an
		/// empty host.
		/// </summary>
		private readonly string serverUrl_ = System.Environment.GetEnvironmentVariable(SERVER_URL_KEY) ?? DEFAULT_SERVER_URL;

		public override string ReleaseApiServerURL
		{
			get { return serverUrl_; }
		}

		public override string ReleaseAssetServerURL
		{
			// Assets come from the same host as the API, under its /asset/ path.
			get { return serverUrl_ + "/asset/"; }
		}

		public override string RelativeJsonFilePath { get { return "/../../../sheet/json/"; } }
		public override string RelativeMsgpackFilePath { get { return "/../../../sheet/msgpack/"; } }
		public override string RelativeVersionFilePath { get { return "/../../../shares/env/"; } }

		public override string BundleIdentifier
		{
			get { return AppInfo.BundleIdentifier; }
		}

		/// <summary>
		/// Null until setLanguage runs. LanguageId keeps its enum default until then too.
		/// </summary>
		public override string Language
		{
			get;
			protected set;
		}

		public override Configs.LanguageType LanguageId
		{
			get;
			protected set;
		}

		private Configs.LanguageType defaultLanguageId_ = Configs.LanguageType.JP;

		public override Configs.LanguageType DefaultLanguageId
		{
			get { return defaultLanguageId_; }
		}

		public override Configs.LoadTarget AssetLoadTarget
		{
			get { return this.assetLoadTarget_; }
		}

		public override Configs.LoadTarget TableLoadTarget
		{
			get { return this.tableLoadTarget_; }
		}

		public override Configs.LoadTarget ScriptLoadTarget
		{
			get { return this.scriptLoadTarget_; }
		}

		public override string UniqueDeviceId
		{
			get { return NetworkNative.getUniqueDeviceId(); }
		}

		public override string DefaultUserAgent
		{
			get { return NetworkNative.getDefaultUserAgent(); }
		}

		public override int BaseScreenWidth
		{
			get { return 1136; }
		}

		public override int BaseScreenHeight
		{
			get { return 640; }
		}
		
		public override string DevReceptionServerHost
		{
			get { return serverUrl_; }
		}
		
		public override string PubReceptionServerHost
		{
			get { return serverUrl_; }
		}

		public override SessionKeeperBase SessionKeeper
		{
			get { return ServiceLocator<Config.SessionKeeper>.Instance; }
		}

		public override DestinationReceptorBase DestinationReceptor
		{
			get { return Singleton<Config.DestinationReceptor>.Instance; }
		}

		public override IO.AssetDataBaseUpdaterBase AssetDataBaseUpdater
		{
			get { return Singleton<AssetDataBaseUpdaterImpl>.Instance; }
		}

		public override Sound.CorePlayer SoundCorePlayer
		{
			get { return ServiceLocator<Sound.CorePlayerUnity>.Instance; }
		}

		public override IO.AssetPathConverterBase AssetPathConverter
		{
			get { return Singleton<Config.AssetPathConverter>.Instance; }
		}

		public override SocialService.SocialServiceUtility SocialServiceUtility
		{
			get { return Singleton<Common.SocialServiceUtilityAndroidBrarovik>.Instance; }
		}

		public override Dictionary<ButtonParticleManager.ParticleType, string> ButtonParticles
		{
			get
			{
				// A new dictionary is built on each read, so changes a caller makes to it do not
				// carry over to the next read.
				Dictionary<ButtonParticleManager.ParticleType, string> particles = new Dictionary<ButtonParticleManager.ParticleType, string>();
				particles.Add( ButtonParticleManager.ParticleType.Default , "Button_touch" );
				particles.Add( ButtonParticleManager.ParticleType.Back	, "Back_button_touch" );
				return particles;
			}
		}

		public override void	resetSessionKeeper() {
			ServiceLocator<Config.SessionKeeper>.clear();
		}

		/// <summary>
		/// Replaces all three targets together. The Server defaults set above hold until this is
		/// called.
		/// </summary>
		public override void setLoadTargets(
			Configs.LoadTarget assetLoadTarget,
			Configs.LoadTarget tableLoadTarget,
			Configs.LoadTarget scriptLoadTarget
		) {
			this.assetLoadTarget_	= assetLoadTarget;
			this.tableLoadTarget_	= tableLoadTarget;
			this.scriptLoadTarget_	= scriptLoadTarget;
		}

		public override void setLanguage(Configs.LanguageType lang)
		{
			this.LanguageId	= lang;
			// Taken from the enum name in lower case, so LanguageType.JP gives "jp".
			this.Language	= lang.ToString().ToLower();
		}

		public override string getMessageStr( string id ){
			return Singleton<MessageTableAccessor>.Instance.getMessage( id );
		}

		public override string	getErrorMessageStr( string id )
		{
			return Singleton<ErrorMessageTableAccessor>.Instance.getMessage( id );
		}

		public override bool IsLocalHostDownload
		{
			get { return false; }
		}
	}
}
