// Stand-in for Unity's UnityEngine.WaitForSeconds: a coroutine waits this many seconds of scaled time.
namespace UnityEngine
{
    public sealed partial class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
}
