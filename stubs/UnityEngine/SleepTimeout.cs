// Stand-in for Unity's UnityEngine.SleepTimeout: screen sleep constants.
namespace UnityEngine
{
    public sealed partial class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
