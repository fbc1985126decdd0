// Stand-in for Unity's UnityEngine.Analytics.Analytics: analytics switches, kept; nothing is sent.
namespace UnityEngine.Analytics
{
    public static partial class Analytics
    {
        public static bool enabled { get; set; } = true;
        public static bool deviceStatsEnabled { get; set; } = true;
        public static bool limitUserTracking { get; set; }
    }
}
