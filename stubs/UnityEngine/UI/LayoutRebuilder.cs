// Stand-in for Unity's UnityEngine.UI.LayoutRebuilder: layout groups marked for a rebuild lay their children out
// after the frame's LateUpdate.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public partial class LayoutRebuilder
    {
        static readonly List<GridLayoutGroup> s_Pending = new List<GridLayoutGroup>();

        // Marks the layout group on the rect, or on its parent, whose children it places.
        public static void MarkLayoutForRebuild(RectTransform rect)
        {
            if (rect == null) return;
            var group = rect.gameObject.Own<GridLayoutGroup>();
            if (group == null && rect.parent != null) group = rect.parent.gameObject.Own<GridLayoutGroup>();
            if (group == null || s_Pending.Contains(group)) return;
            s_Pending.Add(group);
            EngineLoop.LateUpdated -= Rebuild;
            EngineLoop.LateUpdated += Rebuild;
        }

        static void Rebuild()
        {
            var groups = s_Pending.ToArray();
            s_Pending.Clear();
            foreach (var g in groups)
                if (g != null && g.IsActive()) g.SetLayout();
        }
    }
}
