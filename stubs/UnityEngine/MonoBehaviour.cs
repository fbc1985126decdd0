// Stand-in for Unity's UnityEngine.MonoBehaviour: base of scripts; life messages, coroutines and Invoke run by EngineLoop.
using System;
using System.Collections;

namespace UnityEngine
{
    public partial class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken, m_Started, m_EnableCalled;


        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (m_GameObject == null || !m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine, null);
            EngineLoop.s_Coroutines.Add(co);
            co.Step();
            return co;
        }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var routine = Messages.Call(this, methodName, value) as IEnumerator;
            if (routine == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var co = StartCoroutine(routine);
            if (co != null) co.m_MethodName = methodName;
            return co;
        }

        public void StopCoroutine(IEnumerator routine) { foreach (var co in EngineLoop.s_Coroutines.ToArray()) if (co.m_Owner == this && co.m_Routine == routine) co.Stop(); }
        public void StopCoroutine(Coroutine routine) { if (routine != null && routine.m_Owner == this) routine.Stop(); }
        public void StopCoroutine(string methodName) { foreach (var co in EngineLoop.s_Coroutines.ToArray()) if (co.m_Owner == this && co.m_MethodName == methodName) co.Stop(); }
        public void StopAllCoroutines() { foreach (var co in EngineLoop.s_Coroutines.ToArray()) if (co.m_Owner == this) co.Stop(); }

        public void Invoke(string methodName, float time) { EngineLoop.s_Invokes.Add(new EngineLoop.Invocation(this, methodName, Time.time + time, -1f)); }

        public static void print(object message) { Debug.Log(message); }
    }
}
