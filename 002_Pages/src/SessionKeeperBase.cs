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
}
