// Stand-in for Unity's UnityEngine.GUI: the immediate-mode GUI: nothing is shown; edits return what was passed. What the
// scripts' OnGUI drew in the last frame is listed in order (the kind, its text, a toggle's state, the object whose OnGUI
// drew it; no Unity member, for the host example), which ScreenView prints and finds by its text; a tap on the text of a
// button or toggle drawn presses the first one drawn with it at the next OnGUI, as a click between two frames does.
using System.Collections.Generic;
using System.IO;
namespace UnityEngine
{
    public class GUI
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

        struct Item { public string Kind, Text, State; public MonoBehaviour Drawer; }
        static readonly List<Item> s_Drawn = new List<Item>();
        static int s_Frame = -1;
        static string s_Press;
        internal static MonoBehaviour s_Drawer;     // set by EngineLoop before each OnGUI

        // Lists the element; true when it is the button or toggle a tap pressed.
        internal static bool Drawn(string kind, string text, string state = null)
        {
            if (s_Frame != Time.frameCount) { s_Drawn.Clear(); s_Frame = Time.frameCount; }
            s_Drawn.Add(new Item { Kind = kind, Text = text ?? "", State = state, Drawer = s_Drawer });
            if (s_Press == null || s_Press != text || (kind != "Button" && kind != "Toggle")) return false;
            s_Press = null;
            return true;
        }

        internal static bool Toggled(bool value, string text) { return Drawn("Toggle", text, value ? "on" : "off") ? !value : value; }

        internal static string Name(Texture image) { return image == null ? "" : image.name; }

        static IEnumerable<Item> Shown()
        {
            if (s_Frame == Time.frameCount) foreach (var item in s_Drawn) if (item.Drawer != null) yield return item;
        }

        internal static void Print(TextWriter output)
        {
            foreach (var item in Shown())
                output.WriteLine("[GUI." + item.Kind + "] " + UI.ScreenView.PathOf(item.Drawer.transform) + ": \"" + item.Text + "\"" + (item.State != null ? " " + item.State : ""));
        }

        // The object whose OnGUI drew an element with this text in the last frame, else null.
        internal static GameObject Find(string text)
        {
            foreach (var item in Shown()) if (item.Text == text) return item.Drawer.gameObject;
            return null;
        }

        // False when no button or toggle with this text was drawn in the last frame.
        internal static bool Press(string text)
        {
            foreach (var item in Shown())
                if (item.Text == text && (item.Kind == "Button" || item.Kind == "Toggle")) { s_Press = text; return true; }
            return false;
        }
    }
}
