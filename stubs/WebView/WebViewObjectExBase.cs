// Stand-in for the in-app web view plugin's base (WebViewObjectExBase): the view's screen rectangle from its margins.
using UnityEngine;

public abstract class WebViewObjectExBase
{
    // Margins in pixels from the screen's left, top, right and bottom edges; the rectangle is measured from the top left.
    public static Rect getRectFromMargin(int left, int top, int right, int bottom)
    {
        return new Rect(left, top, Screen.width - left - right, Screen.height - top - bottom);
    }
}
