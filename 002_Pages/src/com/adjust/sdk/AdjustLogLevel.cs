/*
 * SDK log levels valued 1 to 7, from Verbose to Suppress; no member has the value 0.
 */
namespace com.adjust.sdk
{
	public enum AdjustLogLevel
	{
		Verbose = 1,
		Debug,
		Info,
		Warn,
		Error,
		Assert,
		Suppress
	}
}
