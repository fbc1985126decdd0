// Stand-in for Unity's UnityEngine.Animator (look-at IK and state machine behaviours): keeps the look-at weight and
// position set on it, and the behaviours added to its controller.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Animator
    {
        public float lookAtWeight { get; private set; }
        public Vector3 lookAtPosition { get; private set; }

        public void SetLookAtWeight(float weight) { lookAtWeight = weight; }
        public void SetLookAtPosition(Vector3 position) { lookAtPosition = position; }

        public T[] GetBehaviours<T>() where T : StateMachineBehaviour
        {
            var found = new List<T>();
            foreach (var b in m_Behaviours) { var t = b as T; if (t != null) found.Add(t); }
            return found.ToArray();
        }
    }
}
