// Stand-in for Unity's UnityEngine.WaitForEndOfFrame: a coroutine resumes at the end of the frame.
namespace UnityEngine
{
    public sealed partial class WaitForEndOfFrame : YieldInstruction { }
}
