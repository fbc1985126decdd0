// Stand-in for Unity's UnityEngine.UI.AspectRatioFitter: sizes its rect to an aspect ratio (width / height).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public partial class AspectRatioFitter : UIBehaviour
    {
        public enum AspectMode { None, WidthControlsHeight, HeightControlsWidth, FitInParent, EnvelopeParent }

        [SerializeField] AspectMode m_AspectMode = AspectMode.None;
        [SerializeField] float m_AspectRatio = 1f;

        public AspectMode aspectMode { get { return m_AspectMode; } set { if (m_AspectMode == value) return; m_AspectMode = value; UpdateRect(); } }
        public float aspectRatio { get { return m_AspectRatio; } set { if (m_AspectRatio == value) return; m_AspectRatio = value; UpdateRect(); } }

        RectTransform rectTransform { get { return transform as RectTransform; } }

        /// <summary>
        /// This stub has no OnDisable, so turning the fitter off leaves the rect as it was last
        /// sized and marks nothing. Unity's fitter, when disabled, stops driving the rect and marks
        /// its layout for a rebuild.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            UpdateRect();
        }

        protected override void OnRectTransformDimensionsChange()
        {
            UpdateRect();
        }

        void UpdateRect()
        {
            if (!IsActive() || m_AspectRatio <= 0f) return;
            var rt = rectTransform;
            switch (m_AspectMode)
            {
                case AspectMode.WidthControlsHeight:
                    rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, rt.rect.width / m_AspectRatio);
                    break;
                case AspectMode.HeightControlsWidth:
                    rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, rt.rect.height * m_AspectRatio);
                    break;
                case AspectMode.FitInParent:
                case AspectMode.EnvelopeParent:
                    var parent = rt.parent as RectTransform;
                    if (parent == null) break;
                    var size = parent.rect.size;
                    bool widthLimits = (size.y * m_AspectRatio < size.x) == (m_AspectMode == AspectMode.EnvelopeParent);
                    var wanted = widthLimits ? new Vector2(size.x, size.x / m_AspectRatio) : new Vector2(size.y * m_AspectRatio, size.y);
                    rt.anchorMin = Vector2.zero;
                    rt.anchorMax = Vector2.one;
                    rt.anchoredPosition = Vector2.zero;
                    rt.sizeDelta = wanted - size;
                    break;
            }
        }
    }
}
