// Stand-in for Unity's UnityEngine.Animator (state behaviours): GetBehaviour gives the animator's behaviour of
// a type, made on first request as if the controller held it (added for UniRx's ObservableStateMachineTrigger).
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Animator
    {
        readonly List<StateMachineBehaviour> m_Behaviours = new List<StateMachineBehaviour>();

        public T GetBehaviour<T>() where T : StateMachineBehaviour
        {
            foreach (var b in m_Behaviours) if (b is T) return (T)b;
            var made = ScriptableObject.CreateInstance<T>();
            m_Behaviours.Add(made);
            return made;
        }
    }
}
