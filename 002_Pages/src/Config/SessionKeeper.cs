using System;
using WebApi;

namespace Config
{
	/// <summary>
	/// The game's web API session: signs in with the saved account, or creates one for this device first.
	/// </summary>
	public sealed class SessionKeeper : SessionKeeperBase
	{
		bool isValid_;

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

		public static AssetVersionParam createAssetVersionParam(WebApi.Decoder.CommonAssetVersionType version)
		{
			return new AssetVersionParam { Sheet = (int)version.Sheet, Script = (int)version.Script };
		}

		public override bool IsValid
		{
			get { return isValid_; }
		}

		public override void login(Action<bool> callback)
		{
			ServiceLocator<RpcQueue>.Instance.sequential(sender =>
			{
				var client = (Client)sender;
				if (Configs.HasAccount)
				{
					client.login(Configs.PlayerToken, Configs.UserHashCode, r =>
					{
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
