// Stand-in for Unity's UnityEngine.Animator (running its states): the state played runs over the frames for the length
// its controller gives it (at the animator's speed), then the controller's exit transition plays the next state, as
// Unity's state machine does.
namespace UnityEngine
{
    public partial class Animator
    {
        // The state reached by now; its length (0 for a state the controller does not hold).
        float Run()
        {
            var over = runtimeAnimatorController as AnimatorOverrideController;
            var ctrl = over != null ? over.runtimeAnimatorController : runtimeAnimatorController;
            System.Collections.Generic.KeyValuePair<float, int> s;
            while (ctrl != null && ctrl.m_States.TryGetValue(m_State, out s))
            {
                if (s.Value == 0 || speed <= 0f || (Time.time - m_StateStart) * speed < s.Key) return s.Key;
                m_StateStart += s.Key / speed;
                m_State = s.Value;
            }
            return 0f;
        }
    }
}
