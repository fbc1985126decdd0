/*
 * Static wrappers that call static methods of one Java helper class through Unity's
 * AndroidJavaClass. Each call opens the class, invokes the method by name and disposes the class.
 * Any exception is swallowed: void calls report false and value calls return a given fallback, so
 * on platforms without the Java side nothing throws.
 */
using UnityEngine;
using System;

/// <summary>
/// 通信まわりの Android ブリッジ（プッシュ通知、Cookie、Google Play Games）。
/// 各呼び出しは例外をすべて捕まえ、端末が無いときは未サインインの端末として答える
/// </summary>
public static class NetworkNative
{
	const string HELPER_CLASS = "tw.telbetix.aga.NetworkHelper";

	static bool callStatic(string method, params object[] args)
	{
		try
		{
			using (var helper = new AndroidJavaClass(HELPER_CLASS))
			{
				helper.CallStatic(method, args);
			}
			return true;
		}
		catch (Exception)
		{
			return false;
		}
	}

	/// <summary>
	/// Used only for methods that take no arguments; for example, getUniqueDeviceId falls back to
	/// Unity's device identifier when the call fails.
	/// </summary>
	static T callStatic<T>(string method, T fallback)
	{
		try
		{
			using (var helper = new AndroidJavaClass(HELPER_CLASS))
			{
				return helper.CallStatic<T>(method);
			}
		}
		catch (Exception)
		{
			return fallback;
		}
	}

	public static void setHost(string host) { callStatic("setHost", host); }
	public static void setSidToken(string token) { callStatic("setSidToken", token); }
	public static void setCookieToken(string token) { callStatic("setCookieToken", token); }

	public static void createRegistrationId() { callStatic("createRegistrationId"); }
	public static void registerNotificationToken() { callStatic("registerNotificationToken"); }
	public static void unsubscribeNotification() { callStatic("unsubscribeNotification"); }

	public static string getUniqueDeviceId() { return callStatic<string>("getUniqueDeviceId", SystemInfo.deviceUniqueIdentifier); }
	public static string getDefaultUserAgent() { return callStatic<string>("getDefaultUserAgent", string.Empty); }

	public static bool GoGooglePlayGamesIsSignedIn() { return callStatic<bool>("isSignedIn", false); }

	/// <summary>
	/// サインインする。結果（サインインしたか）はコールバックに渡す（端末が無いときは失敗）
	/// </summary>
	public static void GoGooglePlayGamesSignIn(Action<bool> callback)
	{
		// A successful call only means signIn ran; the callback gets true only if isSignedIn also
		// answers true immediately afterwards.
		var started = callStatic("signIn");
		if (null != callback)
		{
			callback(started && GoGooglePlayGamesIsSignedIn());
		}
	}

	public static void GoGooglePlayGamesSignOut(Action<bool> callback)
	{
		// The callback receives whether the signOut call ran without an exception.
		var result = callStatic("signOut");
		if (null != callback)
		{
			callback(result);
		}
	}

	public static void GoGoolgePlayGamesConnect() { callStatic("connect"); }
	public static void unlockAchievement(string id) { callStatic("unlockAchievement", id); }
	public static void showAchievementsList() { callStatic("showAchievementsList"); }
}
