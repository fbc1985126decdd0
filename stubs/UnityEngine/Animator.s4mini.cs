// Stand-in for Unity's UnityEngine.Animator (look-at IK with a head weight): keeps the weights set on it.
namespace UnityEngine
{
    public partial class Animator
    {
        public float lookAtBodyWeight { get; private set; }
        public float lookAtHeadWeight { get; private set; } = 1f;

        public void SetLookAtWeight(float weight, float bodyWeight, float headWeight)
        {
            SetLookAtWeight(weight);
            lookAtBodyWeight = bodyWeight;
            lookAtHeadWeight = headWeight;
        }
    }
}
