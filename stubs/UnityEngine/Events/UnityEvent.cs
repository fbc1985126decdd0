// Stand-in for Unity's UnityEngine.Events.UnityEvent: a list of callbacks invoked in order; RemoveListener (UniRx's
// OnClickAsObservable uses it) drops a callback.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent
    {
        readonly List<UnityAction> m_Calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { m_Calls.Add(call); }
        public void RemoveAllListeners() { m_Calls.Clear(); }
        public void Invoke() { foreach (var c in m_Calls.ToArray()) c(); }

        public void RemoveListener(UnityAction call) { m_Calls.Remove(call); }
    }
}
