// Stand-in for Unity's UnityEngine.UI.Image: shows a Sprite (simple, sliced, tiled or filled).
namespace UnityEngine.UI
{
    public partial class Image : MaskableGraphic, ICanvasRaycastFilter
    {
        public enum Type { Simple, Sliced, Tiled, Filled }

        [SerializeField] Sprite m_Sprite;
        [SerializeField] Type m_Type = Type.Simple;
        [SerializeField] float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { if (m_Sprite == value) return; m_Sprite = value; SetAllDirty(); }
        }

        public Type type
        {
            get { return m_Type; }
            set { if (m_Type == value) return; m_Type = value; SetVerticesDirty(); }
        }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { var v = Mathf.Clamp01(value); if (m_FillAmount == v) return; m_FillAmount = v; SetVerticesDirty(); }
        }

        public override Texture mainTexture
        {
            get
            {
                if (sprite != null) return sprite.texture;
                return material != null && material.mainTexture != null ? material.mainTexture : base.mainTexture;
            }
        }

        /// <summary>
        /// Always true here, unlike Unity, which rejects points over sprite pixels whose alpha is
        /// below alphaHitTestMinimumThreshold when that is set.
        /// </summary>
        public virtual bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
        {
            return true;
        }

        public override void SetNativeSize()
        {
            if (sprite == null) return;
            rectTransform.anchorMax = rectTransform.anchorMin;
            // This uses the sprite's raw pixel size; Unity divides it by pixelsPerUnit.
            rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
            SetAllDirty();
        }
    }
}
