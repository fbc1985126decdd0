// Stand-in for Unity's UnityEngine.Canvas: the root of a UI; keeps its camera (nothing is drawn); rootCanvas (the scroll
// holders read it) is the outermost canvas above this one.
namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }

        public Canvas rootCanvas
        {
            get
            {
                var root = this;
                for (var t = transform.parent; t != null; t = t.parent)
                {
                    var c = t.gameObject.Own<Canvas>();
                    if (c != null) root = c;
                }
                return root;
            }
        }
    }
}
