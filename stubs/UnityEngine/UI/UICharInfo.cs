// Stand-in for Unity's UnityEngine.UICharInfo: where a TextGenerator put one character.
namespace UnityEngine
{
    public partial struct UICharInfo
    {
        public Vector2 cursorPos;
        public float charWidth;
    }
}
