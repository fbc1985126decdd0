// Stand-in for Unity's UnityEngine.HumanTrait: names of the humanoid body bones and which of them a rig needs.
namespace UnityEngine
{
    public partial class HumanTrait
    {
        public static string[] BoneName
        {
            get
            {
                // Lists only 24 body bones; Unity's list holds all 55 humanoid bones, fingers
                // included.
                return new[] { "Hips", "LeftUpperLeg", "RightUpperLeg", "LeftLowerLeg", "RightLowerLeg", "LeftFoot", "RightFoot", "Spine", "Chest", "Neck", "Head",
                    "LeftShoulder", "RightShoulder", "LeftUpperArm", "RightUpperArm", "LeftLowerArm", "RightLowerArm", "LeftHand", "RightHand",
                    "LeftToes", "RightToes", "LeftEye", "RightEye", "Jaw" };
            }
        }
        static readonly bool[] s_Required = { true, true, true, true, true, true, true, true, false, false, true, false, false, true, true, true, true, true, true, false, false, false, false, false };
        public static bool RequiredBone(int i) { return i >= 0 && i < s_Required.Length && s_Required[i]; }
    }
}
