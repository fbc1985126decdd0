// Stand-in for Unity's UnityEngine.Events.UnityEvent (RemoveListener, for UniRx's OnClickAsObservable): drops a callback.
namespace UnityEngine.Events
{
    public partial class UnityEvent
    {
        public void RemoveListener(UnityAction call) { m_Calls.Remove(call); }
    }
}
