// Stand-in for Unity's UnityEngine.UILineInfo: one laid-out line of a TextGenerator.
namespace UnityEngine
{
    public partial struct UILineInfo
    {
        public int startCharIdx;
        public int height;
        public float topY;
    }
}
