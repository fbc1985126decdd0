// Stand-in for Unity's UnityEngine.UI.ScrollRect: a content rect moved within a viewport. Each LateUpdate it keeps a
// Clamped content inside the viewport and sets its scrollbars' size and value from where the content is.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public partial class ScrollRect : UIBehaviour
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }

        public enum ScrollbarVisibility { Permanent, AutoHide, AutoHideAndExpandViewport }

        [SerializeField] RectTransform m_Content;
        [SerializeField] RectTransform m_Viewport;
        [SerializeField] MovementType m_MovementType = MovementType.Elastic;
        [SerializeField] Scrollbar m_HorizontalScrollbar;
        [SerializeField] Scrollbar m_VerticalScrollbar;
        /// <summary>
        /// Visibility is never acted on in this stub: scrollbars are not hidden and the viewport is
        /// not resized, unlike Unity's AutoHide modes.
        /// </summary>
        [SerializeField] ScrollbarVisibility m_HorizontalScrollbarVisibility;
        [SerializeField] ScrollbarVisibility m_VerticalScrollbarVisibility;

        public MovementType movementType { get { return m_MovementType; } set { m_MovementType = value; } }
        public Scrollbar horizontalScrollbar { get { return m_HorizontalScrollbar; } set { m_HorizontalScrollbar = value; } }
        public Scrollbar verticalScrollbar { get { return m_VerticalScrollbar; } set { m_VerticalScrollbar = value; } }
        public ScrollbarVisibility horizontalScrollbarVisibility { get { return m_HorizontalScrollbarVisibility; } set { m_HorizontalScrollbarVisibility = value; } }
        public ScrollbarVisibility verticalScrollbarVisibility { get { return m_VerticalScrollbarVisibility; } set { m_VerticalScrollbarVisibility = value; } }

        RectTransform viewRect { get { return m_Viewport != null ? m_Viewport : transform as RectTransform; } }

        // The content's rect in the viewport's space (the content is the viewport's child, unscaled).
        Rect ContentBounds
        {
            get
            {
                var r = m_Content.rect;
                var p = viewRect.InverseTransformPoint(m_Content.position);
                return new Rect(r.x + p.x, r.y + p.y, r.width, r.height);
            }
        }

        bool hScrollingNeeded { get { return m_Content != null && ContentBounds.width > viewRect.rect.width + 0.01f; } }
        bool vScrollingNeeded { get { return m_Content != null && ContentBounds.height > viewRect.rect.height + 0.01f; } }

        protected virtual void LateUpdate()
        {
            if (m_Content == null) return;
            var view = viewRect.rect;
            var bounds = ContentBounds;
            // Only Clamped content is moved here: Elastic content is never pulled back, and no
            // drag or inertia is handled, unlike Unity's ScrollRect.
            if (m_MovementType == MovementType.Clamped)
            {
                var offset = new Vector2(Offset(bounds.xMin, bounds.xMax, view.xMin, view.xMax), Offset(bounds.yMin, bounds.yMax, view.yMin, view.yMax));
                if (offset != Vector2.zero)
                {
                    m_Content.anchoredPosition += offset;
                    bounds = ContentBounds;
                }
            }
            UpdateScrollbar(m_HorizontalScrollbar, bounds.xMin, bounds.width, view.xMin, view.width);
            UpdateScrollbar(m_VerticalScrollbar, bounds.yMin, bounds.height, view.yMin, view.height);
        }

        static float Offset(float min, float max, float viewMin, float viewMax)
        {
            if (max - min <= viewMax - viewMin) return 0f;
            if (min > viewMin) return viewMin - min;
            if (max < viewMax) return viewMax - max;
            return 0f;
        }

        static void UpdateScrollbar(Scrollbar bar, float min, float size, float viewMin, float viewSize)
        {
            if (bar == null) return;
            bar.size = size > 0f ? Mathf.Clamp01(viewSize / size) : 1f;
            // The value is zero whenever the content fits, unlike Unity, which gives 1 when the
            // view's minimum edge lies past the content's.
            bar.value = size > viewSize ? (viewMin - min) / (size - viewSize) : 0f;
        }
    }
}
