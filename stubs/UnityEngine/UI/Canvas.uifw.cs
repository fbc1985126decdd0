// Stand-in for Unity's UnityEngine.Canvas (member used by the scroll holders): the outermost canvas above this one.
namespace UnityEngine
{
    public sealed partial class Canvas
    {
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
