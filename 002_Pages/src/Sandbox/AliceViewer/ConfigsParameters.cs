/*
 * Supplies one fixed set of application configuration values through the Configs.IParameters
 * overrides: server addresses, relative data paths, reference screen size, language, load targets
 * and shared service instances. Most getters return constants or look up an instance from
 * ServiceLocator or Singleton on each read. The mutable state is the three load targets, which all
 * start at Server and change together through setLoadTargets, and the language pair, which keeps
 * its defaults until setLanguage fills it.
 */
using UnityEngine;
using System.Collections.Generic;
using Fx;
using WebApi;

namespace Sandbox.AliceViewer
{
	public sealed class ConfigsParameters : Configs.IParameters
	{
		/// <summary>
		/// AssetDataBaseの更新クラス.
		/// </summary>
		private class AssetDataBaseUpdaterImpl : IO.AssetDataBaseUpdaterBase
		{
			/// <summary>
			/// Adds nothing to its base; the AssetDataBaseUpdater getter returns its Singleton
			/// instance.
			/// </summary>
			public AssetDataBaseUpdaterImpl() : base() {}
		}

		/// <summary>
		/// TableLoader、AssetLoaderの読込先.
		/// </summary>
		private Configs.LoadTarget assetLoadTarget_		= Configs.LoadTarget.Server;
		private Configs.LoadTarget tableLoadTarget_		= Configs.LoadTarget.Server;
		private Configs.LoadTarget scriptLoadTarget_	= Configs.LoadTarget.Server;

		/// <summary>
		/// Both release URLs return the same constant.
		/// </summary>
		public override string ReleaseApiServerURL
		{
			get { return "http://dummy.co.jp"; }
		}

		public override string ReleaseAssetServerURL
		{
			get { return "http://dummy.co.jp"; }
		}

		/// <summary>
		/// The three relative paths share a leading climb of three parent directories and differ
		/// only in the final folders.
		/// </summary>
		public override string RelativeJsonFilePath { get { return "/../../../sheet/json/"; } }
		public override string RelativeMsgpackFilePath { get { return "/../../../sheet/msgpack/"; } }
		public override string RelativeVersionFilePath { get { return "/../../../shares/env/"; } }

		public override string BundleIdentifier
		{
			get { return AppInfo.BundleIdentifier; }
		}

		/// <summary>
		/// Language and LanguageId are set only together, by setLanguage.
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

		/// <summary>
		/// Maps Unity SystemLanguage values to supported languages: Japanese to JP, French to FR,
		/// German to DE, Italian to IT, Spanish to ES, the three Chinese entries to CH, and every
		/// other listed value, Unknown included, to EN.
		/// </summary>
		private static readonly Dictionary<SystemLanguage, Configs.LanguageType> defaultLanguageMatrix_g = new Dictionary<SystemLanguage, Configs.LanguageType>()
		{
			{ SystemLanguage.Afrikaans, Configs.LanguageType.EN},
			{ SystemLanguage.Arabic, Configs.LanguageType.EN},
			{ SystemLanguage.Basque, Configs.LanguageType.EN},
			{ SystemLanguage.Belarusian, Configs.LanguageType.EN},
			{ SystemLanguage.Bulgarian, Configs.LanguageType.EN},
			{ SystemLanguage.Catalan, Configs.LanguageType.EN},
			{ SystemLanguage.Chinese, Configs.LanguageType.CH},
			{ SystemLanguage.Czech, Configs.LanguageType.EN},
			{ SystemLanguage.Danish, Configs.LanguageType.EN},
			{ SystemLanguage.Dutch, Configs.LanguageType.EN},
			{ SystemLanguage.English, Configs.LanguageType.EN},
			{ SystemLanguage.Estonian, Configs.LanguageType.EN},
			{ SystemLanguage.Faroese, Configs.LanguageType.EN},
			{ SystemLanguage.Finnish, Configs.LanguageType.EN},
			{ SystemLanguage.French, Configs.LanguageType.FR},
			{ SystemLanguage.German, Configs.LanguageType.DE},
			{ SystemLanguage.Greek, Configs.LanguageType.EN},
			{ SystemLanguage.Hebrew, Configs.LanguageType.EN},
			{ SystemLanguage.Icelandic, Configs.LanguageType.EN},
			{ SystemLanguage.Indonesian, Configs.LanguageType.EN},
			{ SystemLanguage.Italian, Configs.LanguageType.IT},
			{ SystemLanguage.Japanese, Configs.LanguageType.JP},
			{ SystemLanguage.Korean, Configs.LanguageType.EN},
			{ SystemLanguage.Latvian, Configs.LanguageType.EN},
			{ SystemLanguage.Lithuanian, Configs.LanguageType.EN},
			{ SystemLanguage.Norwegian, Configs.LanguageType.EN},
			{ SystemLanguage.Polish, Configs.LanguageType.EN},
			{ SystemLanguage.Portuguese, Configs.LanguageType.EN},
			{ SystemLanguage.Romanian, Configs.LanguageType.EN},
			{ SystemLanguage.Russian, Configs.LanguageType.EN},
			{ SystemLanguage.SerboCroatian, Configs.LanguageType.EN},
			{ SystemLanguage.Slovak, Configs.LanguageType.EN},
			{ SystemLanguage.Slovenian, Configs.LanguageType.EN},
			{ SystemLanguage.Spanish, Configs.LanguageType.ES},
			{ SystemLanguage.Swedish, Configs.LanguageType.EN},
			{ SystemLanguage.Thai, Configs.LanguageType.EN},
			{ SystemLanguage.Turkish, Configs.LanguageType.EN},
			{ SystemLanguage.Ukrainian, Configs.LanguageType.EN},
			{ SystemLanguage.Vietnamese, Configs.LanguageType.EN},
			{ SystemLanguage.ChineseSimplified, Configs.LanguageType.CH},
			{ SystemLanguage.ChineseTraditional, Configs.LanguageType.CH},
			{ SystemLanguage.Unknown, Configs.LanguageType.EN},
			{ SystemLanguage.Hungarian, Configs.LanguageType.EN},
		};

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
			// Asks the native layer on every read, as DefaultUserAgent does; nothing is cached.
			get { return NetworkNative.getUniqueDeviceId(); }
		}

		public override string DefaultUserAgent
		{
			get { return NetworkNative.getDefaultUserAgent(); }
		}

		public override int BaseScreenWidth
		{
			// Together with BaseScreenHeight this gives a 1136 by 640 reference resolution.
			get { return 1136; }
		}

		public override int BaseScreenHeight
		{
			get { return 640; }
		}
		
		public override string DevReceptionServerHost
		{
			get { return "dev.reception.example:8001"; }
		}
		
		public override string PubReceptionServerHost
		{
			get { return "reception.example:8081"; }
		}

		public override SessionKeeperBase SessionKeeper
		{
			// SessionKeeper and SoundCorePlayer come from ServiceLocator, the other services from
			// Singleton; resetSessionKeeper clears the same ServiceLocator entry this getter
			// reads.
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
			get { return ServiceLocator<Sound.CorePlayerAdx>.Instance; }
		}

		public override IO.AssetPathConverterBase AssetPathConverter
		{
			get { return Singleton<Config.AssetPathConverter>.Instance; }
		}

		public override SocialService.SocialServiceUtility SocialServiceUtility
		{
			// Returns the mock utility's singleton.
			get { return Singleton<SocialService.SocialServiceUtilityMock>.Instance; }
		}

		public override Dictionary<ButtonParticleManager.ParticleType, string> ButtonParticles
		{
			get
			{
				// A new dictionary with two entries is built on each read, so changes a caller
				// makes to it do not carry over to later reads.
				Dictionary<ButtonParticleManager.ParticleType, string> particles = new Dictionary<ButtonParticleManager.ParticleType, string>();
				particles.Add( ButtonParticleManager.ParticleType.Default , "Button_touch" );
				particles.Add( ButtonParticleManager.ParticleType.Back	, "Back_button_touch" );
				return particles;
			}
		}

		public override void	resetSessionKeeper() {
			ServiceLocator<Config.SessionKeeper>.clear();
		}

		public override void setLoadTargets(
			Configs.LoadTarget assetLoadTarget,
			Configs.LoadTarget tableLoadTarget,
			Configs.LoadTarget scriptLoadTarget
		) {
			// The three targets are always replaced together; no setter changes just one.
			this.assetLoadTarget_	= assetLoadTarget;
			this.tableLoadTarget_	= tableLoadTarget;
			this.scriptLoadTarget_	= scriptLoadTarget;
		}

		public override void setLanguage(Configs.LanguageType lang)
		{
			this.LanguageId	= lang;
			// For example, LanguageType.JP gives LanguageId JP and Language "jp".
			this.Language	= lang.ToString().ToLower();
		}

		public override string getMessageStr( string id ){
			// Both message getters look up an id through a table accessor's singleton, this one
			// for general messages and the next for error messages.
			return Singleton<MessageTableAccessor>.Instance.getMessage( id );
		}

		public override string	getErrorMessageStr( string id )
		{
			return Singleton<ErrorMessageTableAccessor>.Instance.getMessage( id );
		}

		public override bool IsLocalHostDownload
		{
			// Always false in this configuration.
			get { return false; }
		}
	}
}
