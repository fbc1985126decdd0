// Stand-in for Unity's UnityEngine.RuntimeAnimatorController (its state machine): the states the controller's asset
// holds, each with its length and the state its exit-time transition goes on to, as the host or a test gives them.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class RuntimeAnimatorController
    {
        internal readonly Dictionary<int, KeyValuePair<float, int>> m_States = new Dictionary<int, KeyValuePair<float, int>>();

        /// <summary>A state of that length, which goes on to <paramref name="next"/> once it has played (none: it stays).</summary>
        public void AddState(string name, float length, string next = null)
        {
            m_States[Animator.StringToHash(name)] = new KeyValuePair<float, int>(length, next == null ? 0 : Animator.StringToHash(next));
        }
    }
}
