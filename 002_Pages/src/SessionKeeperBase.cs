using System;

/// <summary>
/// Holds the signed-in web API session; Configs.SessionKeeper hands out the game's one (Config.SessionKeeper).
/// </summary>
public abstract class SessionKeeperBase
{
	/// <summary>
	/// True once a login has succeeded; Boot.LoginHostSelector then skips signing in again.
	/// </summary>
	public abstract bool IsValid { get; }

	public abstract void login(Action<bool> callback);

	public abstract void debugLogin(string debugLoginId, Action<bool> callback);

	/// <summary>
	/// The versions of the downloadable data the server names (server/status, login).
	/// </summary>
	public sealed class AssetVersionParam
	{
		public int Sheet;
		public int Script;
	}

	/// <summary>
	/// Takes the server's data versions: the tables and scripts to load are those.
	/// </summary>
	public static void setVerisons(AssetVersionParam param)
	{
		Configs.TableVersion = param.Sheet;
		Configs.ScriptVersion = param.Script;
	}
}
