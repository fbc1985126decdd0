// Stand-in for Unity's UnityEngine.Events.UnityAction: a parameterless callback.
namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
