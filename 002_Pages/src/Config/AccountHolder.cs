using System.IO;

namespace Config
{
	/// <summary>
	/// Keeps a copy of the signed-in account in a file in the app's data folder (Title saves it), so that
	/// Login can recover the account when the saved settings have lost it.
	/// </summary>
	public sealed class AccountHolder
	{
		const string FILE_NAME = "account.dat";

		string playerToken_;
		int userId_;
		string userHashCode_;

		string FilePath { get { return Path.Combine(AppInfo.DiskPath, FILE_NAME); } }

		public bool HashAccount
		{
			get { return userId_ != 0 && !string.IsNullOrEmpty(playerToken_) && !string.IsNullOrEmpty(userHashCode_); }
		}

		public void load()
		{
			playerToken_ = null;
			userId_ = 0;
			userHashCode_ = null;
			if (!File.Exists(FilePath))
			{
				return;
			}
			var lines = File.ReadAllLines(FilePath);
			if (lines.Length < 3)
			{
				return;
			}
			playerToken_ = AppInfo.decryptString(lines[0]);
			int.TryParse(AppInfo.decryptString(lines[1]), out userId_);
			userHashCode_ = AppInfo.decryptString(lines[2]);
		}

		/// <summary>
		/// Nothing is written while there is no signed-in user.
		/// </summary>
		public void save()
		{
			if (Configs.UserId == 0)
			{
				return;
			}
			playerToken_ = Configs.PlayerToken;
			userId_ = Configs.UserId;
			userHashCode_ = Configs.UserHashCode;
			File.WriteAllLines(FilePath, new[] {
				AppInfo.encryptString(playerToken_),
				AppInfo.encryptString(userId_.ToString()),
				AppInfo.encryptString(userHashCode_),
			});
		}

		public void recovery()
		{
			if (!HashAccount)
			{
				return;
			}
			Configs.setPlayerToken(playerToken_);
			Configs.setUserId(userId_);
			Configs.setUserHashCode(userHashCode_);
		}
	}
}
