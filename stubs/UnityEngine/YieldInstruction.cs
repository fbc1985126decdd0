// Stand-in for Unity's UnityEngine.YieldInstruction: base of the values a coroutine yields to wait.
namespace UnityEngine
{
    public partial class YieldInstruction { }
}
