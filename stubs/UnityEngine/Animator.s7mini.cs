// Part of the Unity stand-in for UnityEngine.Animator: a bool parameter read back.
namespace UnityEngine
{
    public partial class Animator
    {
        public bool GetBool(int id) { return Get<bool>(id); }
    }
}
