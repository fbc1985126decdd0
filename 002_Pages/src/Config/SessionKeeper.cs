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
					client.login(Configs.PlayerToken, Configs.UserHashCode, r => onLogin(r != null, callback));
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
