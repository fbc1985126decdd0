// Stand-in for Unity's UnityEngine.GUISkin (more members): the scroll bar and slider styles, and a style by name.
namespace UnityEngine
{
    public sealed partial class GUISkin
    {
        public GUIStyle verticalScrollbar { get; set; } = new GUIStyle();
        public GUIStyle verticalScrollbarThumb { get; set; } = new GUIStyle();
        public GUIStyle horizontalSliderThumb { get; set; } = new GUIStyle();

        // The built-in styles by their Unity names; an unknown name gives none, as Unity does after its warning.
        public GUIStyle GetStyle(string styleName)
        {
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
