using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using WebApi;

namespace Config
{
	/// <summary>
	/// The game's web API session: signs in with the saved account, or creates one for this device first.
	/// </summary>
	public sealed class SessionKeeper : SessionKeeperBase
	{
		const string MIGRATION_FINISHED_KEY = "MIGRATION_FINISHED";
		const double KEEP_ALIVE_SEC = 60.0;

		bool isValid_;
		bool isAgreeTerms_;

		/// <summary>
		/// The last login's reply (null before a login, or after creating the account).
		/// </summary>
		public WebApi.Decoder.Api.Account.Login.ResultType LoginResult { get; private set; }

		/// <summary>
		/// The notice the last login brought, if any.
		/// </summary>
		public WebApi.Decoder.Api.Account.Login.ResultType.InformationType Information
		{
			get { return LoginResult != null ? LoginResult.Information : null; }
		}

		/// <summary>
		/// True once the terms of the login's reply are agreed: a login without terms to agree, or agreeTerms.
		/// A new account has not agreed yet.
		/// </summary>
		public bool IsAgreeTerms
		{
			get { return isAgreeTerms_ || (LoginResult != null && LoginResult.Tos == null); }
		}

		/// <summary>
		/// When the terms to agree were released (0 when there are none).
		/// </summary>
		public long TermsUpdateAt
		{
			get { return LoginResult != null && LoginResult.Tos != null ? LoginResult.Tos.ReleaseAt ?? 0 : 0; }
		}

		public void agreeTerms()
		{
			var version = LoginResult != null && LoginResult.Tos != null ? LoginResult.Tos.Version : 0;
			Caller.api_account_agree_tos(new Dictionary<string, object> { { "version", version } }, r => isAgreeTerms_ = true);
		}

		/// <summary>
		/// True until this device first goes past the title: until then the title offers to take over an account.
		/// </summary>
		public bool IsMigratable
		{
			get { return PlayerPrefs.GetInt(Configs.getConnectionSettingSaveKeyName(MIGRATION_FINISHED_KEY), 0) == 0; }
		}

		public void finishMigratable()
		{
			PlayerPrefs.SetInt(Configs.getConnectionSettingSaveKeyName(MIGRATION_FINISHED_KEY), 1);
			PlayerPrefs.Save();
		}

		/// <summary>
		/// True when this session made the account (a first start): the game opens with the first tips.
		/// </summary>
		public bool IsFirstEvent { get; private set; }

		/// <summary>
		/// While subscribed, asks server/maintenance_status every KEEP_ALIVE_SEC and sends on each reply.
		/// </summary>
		public UniRx.IObservable<WebApi.Decoder.Api.Server.MaintenanceStatus> OnRefreshKeepAliveContainer()
		{
			return Observable.Timer(TimeSpan.FromSeconds(KEEP_ALIVE_SEC))
				.SelectMany(_ => Observable.Create<WebApi.Decoder.Api.Server.MaintenanceStatus>(obs =>
				{
					ServiceLocator<RpcQueue>.Instance.sequential(sender => ((Client)sender).getMentenansStatus().Subscribe(obs));
					return Disposable.Empty;
				}))
				.Repeat();
		}

		public static AssetVersionParam createAssetVersionParam(WebApi.Decoder.CommonAssetVersionType version)
		{
			return new AssetVersionParam { Sheet = (int)version.Sheet, Script = (int)version.Script };
		}

		public override bool IsValid
		{
			get { return isValid_; }
		}

		// A login the server refuses (an HTTP error) never reaches the login's responder: the client hands the error to its
		// error notifiers, where the one added to each client fails the login waiting for its reply.
		static Client notifying_g;
		static Action refused_g;

		public override void login(Action<bool> callback)
		{
			ServiceLocator<RpcQueue>.Instance.sequential(sender =>
			{
				var client = (Client)sender;
				if (Configs.HasAccount)
				{
					if (notifying_g != client)
					{
						notifying_g = client;
						client.addErrorNotifer((api, error, status) =>
						{
							if (api != "api/v2/account/login" || refused_g == null) return;
							var refused = refused_g;
							refused_g = null;
							refused();
						});
					}
					refused_g = () => { LoginResult = null; onLogin(false, callback); };
					client.login(Configs.PlayerToken, Configs.UserHashCode, r =>
					{
						refused_g = null;
						var login = r as WebApi.Decoder.Api.Account.Login;
						LoginResult = login != null ? login.Result : null;
						onLogin(r != null, callback);
					});
					return;
				}
				client.createAccount(Configs.UniqueDeviceId, null, r =>
				{
					var created = r as WebApi.Decoder.Api.Account.Create;
					if (created != null)
					{
						Configs.setPlayerToken(created.Result.Token);
						Configs.setUserId((int)created.Result.UserId);
						Configs.setUserHashCode(created.Result.Uh);
						IsFirstEvent = true;
					}
					onLogin(created != null, callback);
				});
			});
		}

		public override void debugLogin(string debugLoginId, Action<bool> callback)
		{
			ServiceLocator<RpcQueue>.Instance.sequential(sender => ((Client)sender).debugLogin(debugLoginId, r => onLogin(r != null, callback)));
		}

		void onLogin(bool isSuccess, Action<bool> callback)
		{
			isValid_ = isSuccess;
			callback(isSuccess);
		}
	}
}
