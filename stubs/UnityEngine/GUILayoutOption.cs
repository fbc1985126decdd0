// Stand-in for Unity's UnityEngine.GUILayoutOption: a layout size hint, kept.
namespace UnityEngine
{
    public sealed partial class GUILayoutOption
    {
        internal readonly string m_Kind;
        internal readonly float m_Value;
        internal GUILayoutOption(string kind, float value) { m_Kind = kind; m_Value = value; }
    }
}
