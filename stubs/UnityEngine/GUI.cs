// Stand-in for Unity's UnityEngine.GUI: the immediate-mode GUI: nothing is shown; what a frame's OnGUI draws is listed
// (GUI.tools.cs) and a tap on a button's or toggle's text presses it at the next OnGUI; edits return what was passed.
namespace UnityEngine
{
    public partial class GUI
    {
        public delegate void WindowFunction(int id);
        static GUISkin s_Skin;
        public static GUISkin skin { get { return s_Skin ?? (s_Skin = ScriptableObject.CreateInstance<GUISkin>()); } set { s_Skin = value; } }
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static Color color { get; set; } = Color.white;
        public static Color contentColor { get; set; } = Color.white;
        public static Color backgroundColor { get; set; } = Color.white;
        public static bool Button(Rect position, string text) { return Drawn("Button", text); }
        public static bool Button(Rect position, string text, GUIStyle style) { return Drawn("Button", text); }
        public static bool Button(Rect position, Texture image) { return Drawn("Button", Name(image)); }
        public static bool Button(Rect position, GUIContent content) { return Drawn("Button", content.text); }
        public static void Box(Rect position, string text) { Drawn("Box", text); }
        public static void Box(Rect position, string text, GUIStyle style) { Drawn("Box", text); }
        public static void Box(Rect position, GUIContent content) { Drawn("Box", content.text); }
        public static void Label(Rect position, string text) { Drawn("Label", text); }
        public static void Label(Rect position, string text, GUIStyle style) { Drawn("Label", text); }
        public static void Label(Rect position, GUIContent content) { Drawn("Label", content.text); }
        public static string TextField(Rect position, string text) { Drawn("TextField", text); return text; }
        public static string TextField(Rect position, string text, GUIStyle style) { Drawn("TextField", text); return text; }
        public static string TextArea(Rect position, string text) { Drawn("TextArea", text); return text; }
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) { return value; }
        public static void DrawTexture(Rect position, Texture image) { }
        public static void DragWindow() { }
        public static void DragWindow(Rect position) { }
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) { Drawn("Window", text); func(id); return clientRect; }
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
        public static void EndScrollView() { }
        public static string TextField(Rect position, string text, int maxLength) { Drawn("TextField", text); return text; }
    }
}
