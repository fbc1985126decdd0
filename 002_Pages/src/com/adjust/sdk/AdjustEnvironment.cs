/*
 * SDK environment selection: Sandbox (0) or Production (1).
 */
namespace com.adjust.sdk
{
	public enum AdjustEnvironment
	{
		Sandbox,
		Production
	}
}
