/*
 * Restores an account from the platform's cloud save. After checking login and whether a load is
 * already running, it starts an async load. It then splits the data into three encrypted lines,
 * decrypts them into token, user id and hash, and writes them to Configs only when all three are
 * usable. Each failing step reports its own LoadResult through the callback, and Configs is
 * changed only on Success.
 */
using System;

/// <summary>
/// クラウドセーブ（SocialServiceUtility のセーブデータ）に置いたアカウント: AccountHolder と同じ形（暗号化した
/// トークン、ユーザーID、ハッシュの3行）.
/// </summary>
public static class CloudSaveData
{
	public enum LoadResult
	{
		Success,
		NoLogin,
		Running,
		InvalidData,
		NoData,
		OtherError,
	}

	/// <summary>
	/// クラウドのアカウントを読み込んで今のアカウントにする.
	/// </summary>
	public static void load(Action<LoadResult> callback)
	{
		var social = Configs.SocialServiceUtility;
		if (!social.IsLogin)
		{
			callback(LoadResult.NoLogin);
			return;
		}
		if (social.IsRunning)
		{
			callback(LoadResult.Running);
			return;
		}
		// The callback passed to social.load runs when the load completes, not during this call.
		var isStarted = social.load((isSuccess, data) =>
		{
			if (!isSuccess)
			{
				callback(LoadResult.OtherError);
				return;
			}
			if (string.IsNullOrEmpty(data))
			{
				callback(LoadResult.NoData);
				return;
			}
			string token, hash;
			int userId;
			try
			{
				// Fewer than three lines, a failed decrypt or a non-numeric id all throw and end
				// in InvalidData. Lines after the third are ignored.
				var lines = data.Split('\n');
				token = AppInfo.decryptString(lines[0].Trim());
				userId = int.Parse(AppInfo.decryptString(lines[1].Trim()));
				hash = AppInfo.decryptString(lines[2].Trim());
			}
			catch (Exception)
			{
				callback(LoadResult.InvalidData);
				return;
			}
			// Values that parse but are zero or empty are also invalid, and the current account is
			// left as it was.
			if (userId == 0 || string.IsNullOrEmpty(token) || string.IsNullOrEmpty(hash))
			{
				callback(LoadResult.InvalidData);
				return;
			}
			Configs.setPlayerToken(token);
			Configs.setUserId(userId);
			Configs.setUserHashCode(hash);
			callback(LoadResult.Success);
		});
		// A load that never starts is reported as OtherError.
		if (!isStarted)
		{
			callback(LoadResult.OtherError);
		}
	}
}
