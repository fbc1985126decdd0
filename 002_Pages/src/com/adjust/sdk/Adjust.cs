// Stand-in for the Adjust SDK's com.adjust.sdk.Adjust (the rest of the SDK is not in the tree): keeps what it is given.
using System.Collections.Generic;

namespace com.adjust.sdk
{
	/// <summary>
	/// Entry point of the tracker. No tracking service is reached from here: started configs and
	/// tracked events are kept in order.
	/// </summary>
	public static class Adjust
	{
		public static AdjustConfig Config { get; private set; }
		public static readonly List<AdjustEvent> TrackedEvents = new List<AdjustEvent>();

		public static void start(AdjustConfig adjustConfig)
		{
			Config = adjustConfig;
		}

		public static void trackEvent(AdjustEvent adjustEvent)
		{
			TrackedEvents.Add(adjustEvent);
		}
	}
}
