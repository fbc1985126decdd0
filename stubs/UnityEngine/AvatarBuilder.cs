// Stand-in for Unity's UnityEngine.AvatarBuilder: builds Avatar descriptions of a rig (kept, nothing is retargeted).
namespace UnityEngine
{
    public partial class AvatarBuilder
    {
        public static Avatar BuildGenericAvatar(GameObject go, string rootMotionTransformName) { return new Avatar { name = go.name }; }
        public static Avatar BuildHumanAvatar(GameObject go, HumanDescription humanDescription) { return new Avatar { name = go.name }; }
    }
}
