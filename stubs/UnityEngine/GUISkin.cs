// Stand-in for Unity's UnityEngine.GUISkin: the styles of the immediate-mode GUI, kept.
namespace UnityEngine
{
    public sealed partial class GUISkin : ScriptableObject
    {
        public GUIStyle box { get; set; } = new GUIStyle();
        public GUIStyle button { get; set; } = new GUIStyle();
        public GUIStyle label { get; set; } = new GUIStyle();
        public GUIStyle textField { get; set; } = new GUIStyle();
        public GUIStyle textArea { get; set; } = new GUIStyle();
        public GUIStyle toggle { get; set; } = new GUIStyle();
        public GUIStyle window { get; set; } = new GUIStyle();
        public GUIStyle verticalScrollbar { get; set; } = new GUIStyle();
        public GUIStyle verticalScrollbarThumb { get; set; } = new GUIStyle();
        public GUIStyle horizontalSliderThumb { get; set; } = new GUIStyle();
        // The built-in styles by their Unity names; an unknown name gives none, as Unity does after its warning.
        public GUIStyle GetStyle(string styleName)
        {
            // Only these ten lower-case names are found; Unity's lookup ignores case and also
            // finds its other built-in and custom styles.
            switch (styleName)
            {
                case "box": return box;
                case "button": return button;
                case "label": return label;
                case "textfield": return textField;
                case "textarea": return textArea;
                case "toggle": return toggle;
                case "window": return window;
                case "verticalscrollbar": return verticalScrollbar;
                case "verticalscrollbarthumb": return verticalScrollbarThumb;
                case "horizontalsliderthumb": return horizontalSliderThumb;
            }
            Debug.LogWarning("Unable to find style '" + styleName + "' in skin");
            return GUIStyle.none;
        }
    }
}
