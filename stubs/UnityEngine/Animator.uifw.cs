// Stand-in for Unity's UnityEngine.Animator (cross-fade overloads used by Anim.AnimationOperator): a cross-fade
// plays the state at once, as Play does.
namespace UnityEngine
{
    public partial class Animator
    {
        public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime) { Play(stateName, layer, normalizedTime); }
        public void CrossFade(int stateHashName, float transitionDuration, int layer, float normalizedTime) { Play(stateHashName, layer, normalizedTime); }
        public void CrossFadeInFixedTime(int stateHashName, float transitionDuration) { Play(stateHashName); }
        public void CrossFadeInFixedTime(string stateName, float transitionDuration, int layer) { Play(stateName, layer); }
        public void CrossFadeInFixedTime(int stateHashName, float transitionDuration, int layer) { Play(stateHashName, layer); }
        public void CrossFadeInFixedTime(string stateName, float transitionDuration, int layer, float fixedTime) { Play(stateName, layer); }
        public void CrossFadeInFixedTime(int stateHashName, float transitionDuration, int layer, float fixedTime) { Play(stateHashName, layer); }
    }
}
