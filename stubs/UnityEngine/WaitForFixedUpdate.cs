// Stand-in for Unity's UnityEngine.WaitForFixedUpdate: a coroutine resumes at the next fixed step.
namespace UnityEngine
{
    public sealed partial class WaitForFixedUpdate : YieldInstruction { }
}
