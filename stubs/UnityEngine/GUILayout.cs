// Stand-in for Unity's UnityEngine.GUILayout: the immediate-mode layout GUI, drawn as GUI draws: listed, a tap on a
// button's or toggle's text presses it; edits return what was passed; nothing is laid out, and an area (as with a caption
// and a style for Boot's debug bar) shows nothing.
namespace UnityEngine
{
    public class GUILayout
    {
        public static GUILayoutOption Width(float width) { return new GUILayoutOption("Width", width); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption("Height", height); }
        public static GUILayoutOption MinWidth(float minWidth) { return new GUILayoutOption("MinWidth", minWidth); }
        public static GUILayoutOption MaxWidth(float maxWidth) { return new GUILayoutOption("MaxWidth", maxWidth); }
        public static GUILayoutOption MinHeight(float minHeight) { return new GUILayoutOption("MinHeight", minHeight); }
        public static GUILayoutOption MaxHeight(float maxHeight) { return new GUILayoutOption("MaxHeight", maxHeight); }
        public static GUILayoutOption ExpandHeight(bool expand) { return new GUILayoutOption("ExpandHeight", expand ? 1f : 0f); }
        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Drawn("Button", text); }
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Drawn("Button", text); }
        public static bool Button(Texture image, params GUILayoutOption[] options) { return GUI.Drawn("Button", GUI.Name(image)); }
        public static bool Button(GUIContent content, params GUILayoutOption[] options) { return GUI.Drawn("Button", content.text); }
        public static void Label(string text, params GUILayoutOption[] options) { GUI.Drawn("Label", text); }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Drawn("Label", text); }
        public static void Label(Texture image, params GUILayoutOption[] options) { GUI.Drawn("Label", GUI.Name(image)); }
        public static void Label(GUIContent content, params GUILayoutOption[] options) { GUI.Drawn("Label", content.text); }
        public static void Box(string text, params GUILayoutOption[] options) { GUI.Drawn("Box", text); }
        public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Drawn("Box", text); }
        public static string TextField(string text, params GUILayoutOption[] options) { GUI.Drawn("TextField", text); return text; }
        public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Drawn("TextField", text); return text; }
        public static string TextArea(string text, params GUILayoutOption[] options) { GUI.Drawn("TextArea", text); return text; }
        public static string TextArea(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Drawn("TextArea", text); return text; }
        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return GUI.Toggled(value, text); }
        public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Toggled(value, text); }
        public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) { return value; }
        public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options)
        {
            // Unlike Unity's grid, xCount is ignored and each cell is drawn as a toggle that is on
            // only at the selected index; the last cell whose toggle flips becomes the result.
            for (int i = 0; i < texts.Length; i++) if (GUI.Toggled(i == selected, texts[i]) != (i == selected)) selected = i;
            return selected;
        }
        public static void Space(float pixels) { }
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle style, params GUILayoutOption[] options) { return scrollPosition; }
        public static void EndScrollView() { }
        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options) { return GUI.Window(id, screenRect, func, text); }

        public static void BeginArea(Rect screenRect, string text, string style) { }
    }
}
