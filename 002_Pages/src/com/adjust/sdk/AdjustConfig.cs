// Stand-in for the Adjust SDK's com.adjust.sdk.AdjustConfig: keeps what is set on it.
using System;

namespace com.adjust.sdk
{
	/// <summary>
	/// Start-up settings of the tracker.
	/// </summary>
	public class AdjustConfig
	{
		/// <summary>
		/// Anyone can read these properties, but only the constructor and setters below write them.
		/// </summary>
		public string AppToken { get; private set; }
		public AdjustEnvironment Environment { get; private set; }
		public bool AllowSuppressLogLevel { get; private set; }
		public AdjustLogLevel LogLevel { get; private set; }
		public bool LaunchDeferredDeeplink { get; private set; }
		public Action<string> LogDelegate { get; private set; }

		/// <summary>
		/// Only the token, environment and log-suppression flag are set here; LogLevel,
		/// LaunchDeferredDeeplink and LogDelegate keep their defaults (the enum's zero value,
		/// false, null) until their setters run.
		/// </summary>
		public AdjustConfig(string appToken, AdjustEnvironment environment, bool allowSuppressLogLevel = false)
		{
			AppToken = appToken;
			Environment = environment;
			AllowSuppressLogLevel = allowSuppressLogLevel;
		}

		/// <summary>
		/// Each setter overwrites its property, so a later call replaces an earlier one; the value
		/// is stored without any check.
		/// </summary>
		public void setLogLevel(AdjustLogLevel logLevel) { LogLevel = logLevel; }
		public void setLaunchDeferredDeeplink(bool launchDeferredDeeplink) { LaunchDeferredDeeplink = launchDeferredDeeplink; }
		public void setLogDelegate(Action<string> logDelegate) { LogDelegate = logDelegate; }
	}
}
