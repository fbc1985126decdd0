// Stand-in for Unity's UnityEngine.UI.GridLayoutGroup: places its active children in rows of cells from the upper
// left, when marked for a layout rebuild (see LayoutRebuilder).
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public partial class GridLayoutGroup : UIBehaviour
    {
        [SerializeField] Vector2 m_CellSize = new Vector2(100f, 100f);
        [SerializeField] Vector2 m_Spacing = Vector2.zero;

        public Vector2 cellSize { get { return m_CellSize; } set { m_CellSize = value; LayoutRebuilder.MarkLayoutForRebuild(transform as RectTransform); } }
        public Vector2 spacing { get { return m_Spacing; } set { m_Spacing = value; LayoutRebuilder.MarkLayoutForRebuild(transform as RectTransform); } }

        protected override void OnEnable()
        {
            base.OnEnable();
            LayoutRebuilder.MarkLayoutForRebuild(transform as RectTransform);
        }

        internal void SetLayout()
        {
            var rect = ((RectTransform)transform).rect;
            var children = new List<RectTransform>();
            foreach (Transform child in transform)
            {
                var rt = child as RectTransform;
                if (rt != null && rt.gameObject.activeInHierarchy) children.Add(rt);
            }
            // Columns come from the width and cell size alone: padding, start corner and axis,
            // constraint and child alignment are not applied here, unlike Unity's GridLayoutGroup.
            int columns = Mathf.Max(1, Mathf.FloorToInt((rect.width + m_Spacing.x + 0.001f) / (m_CellSize.x + m_Spacing.x)));
            for (int i = 0; i < children.Count; ++i)
            {
                var rt = children[i];
                rt.anchorMin = rt.anchorMax = new Vector2(0f, 1f);
                rt.sizeDelta = m_CellSize;
                rt.anchoredPosition = new Vector2(
                    i % columns * (m_CellSize.x + m_Spacing.x) + m_CellSize.x * rt.pivot.x,
                    -(i / columns * (m_CellSize.y + m_Spacing.y) + m_CellSize.y * (1f - rt.pivot.y)));
            }
        }
    }
}
