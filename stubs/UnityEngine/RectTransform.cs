// Stand-in for Unity's UnityEngine.RectTransform: a Transform with anchors, pivot and size within its parent's rect.
namespace UnityEngine
{
    public partial class RectTransform : Transform
    {
        public enum Axis { Horizontal = 0, Vertical = 1 }
        public enum Edge { Left = 0, Right = 1, Top = 2, Bottom = 3 }

        Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f), m_AnchorMax = new Vector2(0.5f, 0.5f), m_Pivot = new Vector2(0.5f, 0.5f);
        Vector2 m_SizeDelta = new Vector2(100f, 100f);

        internal override void CopyFrom(Transform t, bool moveLinks = true)
        {
            base.CopyFrom(t, moveLinks);
            var rt = t as RectTransform;
            if (rt == null) return;
            m_AnchorMin = rt.m_AnchorMin; m_AnchorMax = rt.m_AnchorMax; m_Pivot = rt.m_Pivot; m_SizeDelta = rt.m_SizeDelta;
        }

        // Tells the scripts when the size changed, and the stretched children whose size follows it.
        void SizeChanged(Vector2 before)
        {
            if (rect.size == before) return;
            Life.Notify(gameObject, "OnRectTransformDimensionsChange", false);
            foreach (var c in m_Children)
            {
                var rt = c as RectTransform;
                if (rt != null && rt.m_AnchorMin != rt.m_AnchorMax) rt.SizeChanged(new Vector2(float.NaN, float.NaN));
            }
        }

        Rect ParentRect { get { var p = parent as RectTransform; return p != null ? p.rect : new Rect(0f, 0f, 0f, 0f); } }
        Vector2 AnchorReference
        {
            get
            {
                var pr = ParentRect;
                var a = new Vector2(Mathf.Lerp(m_AnchorMin.x, m_AnchorMax.x, m_Pivot.x), Mathf.Lerp(m_AnchorMin.y, m_AnchorMax.y, m_Pivot.y));
                return new Vector2(pr.x + a.x * pr.width, pr.y + a.y * pr.height);
            }
        }

        public Vector2 anchorMin { get { return m_AnchorMin; } set { var size = rect.size; var ap = anchoredPosition; m_AnchorMin = value; anchoredPosition = ap; SizeChanged(size); } }
        public Vector2 anchorMax { get { return m_AnchorMax; } set { var size = rect.size; var ap = anchoredPosition; m_AnchorMax = value; anchoredPosition = ap; SizeChanged(size); } }
        public Vector2 pivot { get { return m_Pivot; } set { var ap = anchoredPosition; m_Pivot = value; anchoredPosition = ap; } }
        public Vector2 sizeDelta { get { return m_SizeDelta; } set { var size = rect.size; m_SizeDelta = value; SizeChanged(size); } }

        public Vector2 anchoredPosition
        {
            get { var lp = localPosition; return new Vector2(lp.x, lp.y) - AnchorReference; }
            set { var r = AnchorReference; localPosition = new Vector3(r.x + value.x, r.y + value.y, localPosition.z); }
        }
        public Vector3 anchoredPosition3D
        {
            get { var a = anchoredPosition; return new Vector3(a.x, a.y, localPosition.z); }
            set { anchoredPosition = new Vector2(value.x, value.y); localPosition = new Vector3(localPosition.x, localPosition.y, value.z); }
        }

        public Rect rect
        {
            get
            {
                var pr = ParentRect;
                var size = m_SizeDelta + Vector2.Scale(m_AnchorMax - m_AnchorMin, new Vector2(pr.width, pr.height));
                return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
            }
        }

        public Vector2 offsetMin
        {
            get { return anchoredPosition - Vector2.Scale(m_SizeDelta, m_Pivot); }
            set
            {
                var d = value - offsetMin;
                sizeDelta -= d;
                anchoredPosition += Vector2.Scale(d, Vector2.one - m_Pivot);
            }
        }
        public Vector2 offsetMax
        {
            get { return anchoredPosition + Vector2.Scale(m_SizeDelta, Vector2.one - m_Pivot); }
            set
            {
                var d = value - offsetMax;
                sizeDelta += d;
                anchoredPosition += Vector2.Scale(d, m_Pivot);
            }
        }



        /// <summary>
        /// A null array, or one with fewer than four elements, throws here. Unity instead logs an
        /// error and returns without writing any corner.
        /// </summary>
        public void GetLocalCorners(Vector3[] fourCornersArray)
        {
            var r = rect;
            fourCornersArray[0] = new Vector3(r.xMin, r.yMin, 0f);
            fourCornersArray[1] = new Vector3(r.xMin, r.yMax, 0f);
            fourCornersArray[2] = new Vector3(r.xMax, r.yMax, 0f);
            fourCornersArray[3] = new Vector3(r.xMax, r.yMin, 0f);
        }
        /// <summary>
        /// The array goes to GetLocalCorners first, so a null or short array throws here too, where
        /// Unity logs an error and returns.
        /// </summary>
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            GetLocalCorners(fourCornersArray);
            for (int i = 0; i < 4; i++) fourCornersArray[i] = TransformPoint(fourCornersArray[i]);
        }
        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            var pr = ParentRect;
            int i = (int)axis;
            float parentSize = i == 0 ? pr.width : pr.height;
            var sd = m_SizeDelta;
            sd[i] = size - parentSize * (m_AnchorMax[i] - m_AnchorMin[i]);
            sizeDelta = sd;
        }
    }
}
