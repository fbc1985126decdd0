// Stand-in for Unity's UnityEngine.UI.GraphicRegistry: the enabled Graphics of each Canvas, which pointers are cast
// against (what Unity's GraphicRaycaster does, for every canvas at once).
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public partial class GraphicRegistry
    {
        static readonly object s_NoCanvas = new object();
        static readonly Dictionary<object, List<Graphic>> s_Graphics = new Dictionary<object, List<Graphic>>();

        public static void RegisterGraphicForCanvas(Canvas c, Graphic graphic)
        {
            List<Graphic> list;
            object key = (object)c ?? s_NoCanvas;
            if (!s_Graphics.TryGetValue(key, out list)) s_Graphics[key] = list = new List<Graphic>();
            if (!list.Contains(graphic)) list.Add(graphic);
        }

        // The graphic may have moved under another canvas since it was registered: then it is looked for in every list.
        public static void UnregisterGraphicForCanvas(Canvas c, Graphic graphic)
        {
            List<Graphic> list;
            if (s_Graphics.TryGetValue((object)c ?? s_NoCanvas, out list) && list.Remove(graphic)) return;
            foreach (var l in s_Graphics.Values) l.Remove(graphic);
        }

        public static IList<Graphic> GetGraphicsForCanvas(Canvas canvas)
        {
            List<Graphic> list;
            return s_Graphics.TryGetValue((object)canvas ?? s_NoCanvas, out list) ? list : new List<Graphic>();
        }

        // The raycast targets under the screen point, the one drawn last (on top) first.
        internal static void Raycast(Vector2 screenPoint, List<RaycastResult> results)
        {
            var hits = new List<KeyValuePair<List<int>, Graphic>>();
            foreach (var list in s_Graphics.Values)
                foreach (var g in list)
                {
                    if (g == null || !g.raycastTarget || !g.IsActive()) continue;
                    var cam = g.canvas != null ? g.canvas.worldCamera : null;
                    if (!RectTransformUtility.RectangleContainsScreenPoint(g.rectTransform, screenPoint, cam) || !g.Raycast(screenPoint, cam)) continue;
                    hits.Add(new KeyValuePair<List<int>, Graphic>(DrawOrder(g), g));
                }
            hits.Sort((a, b) => Compare(b.Key, a.Key));
            for (int i = 0; i < hits.Count; ++i)
                results.Add(new RaycastResult { gameObject = hits[i].Value.gameObject, index = i, depth = hits.Count - i, screenPosition = screenPoint });
        }

        static List<int> DrawOrder(Graphic g)
        {
            var path = new List<int>();
            for (var t = g.transform; t != null; t = t.parent) path.Insert(0, t.GetSiblingIndex());
            return path;
        }

        static int Compare(List<int> a, List<int> b)
        {
            for (int i = 0; i < a.Count && i < b.Count; ++i)
                if (a[i] != b[i]) return a[i].CompareTo(b[i]);
            return a.Count.CompareTo(b.Count);
        }
    }
}
