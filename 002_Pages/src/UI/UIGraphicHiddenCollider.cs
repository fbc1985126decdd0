/*
 * Provides a Graphic that draws nothing, because its geometry and material updates are empty, yet
 * still sits on a canvas as a rectangle that fills its parent. The static create method builds its
 * GameObject, caches its transforms and stretches it. OnDestroy removes it from the canvas
 * registry and asks for a layout rebuild.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public sealed class UIGraphicHiddenCollider : Graphic
    {
        /// <summary>
        /// Only create sets this cached value and the transform below, so an instance added any
        /// other way leaves both null.
        /// </summary>
        public RectTransform rectTransform
        {
            get;
            private set;
        }

        /// <summary>
        /// Hides the inherited transform with a cached copy that create fills in.
        /// </summary>
        new public Transform transform
        {
            get;
            private set;
        }

        public static UIGraphicHiddenCollider create(RectTransform parent = null)
        {
            var go = new GameObject("collider", typeof(UIGraphicHiddenCollider));
            var graphic = go.GetComponent<UIGraphicHiddenCollider>();
            graphic.transform = go.transform;
            graphic.rectTransform = (RectTransform)graphic.transform;

            if (parent != null)
            {
                // Passing false keeps the local values, so the anchor and size setup below is
                // relative to the new parent.
                graphic.rectTransform.SetParent(parent, false);
            }

            // With anchors at 0 and 1 and a zero sizeDelta, the rect matches its parent's rect
            // exactly and follows it when the parent resizes.
            graphic.rectTransform.anchorMin = Vector2.zero;
            graphic.rectTransform.anchorMax = Vector2.one;
            graphic.rectTransform.sizeDelta = Vector2.zero;

            return graphic;
        }

        protected override void OnDestroy()
        {
            // Takes the graphic out of its canvas's registry and empties the renderer, so nothing
            // stays listed or drawn after the object goes.
            UnityEngine.UI.GraphicRegistry.UnregisterGraphicForCanvas(this.canvas, this);
            if(canvasRenderer != null) canvasRenderer.Clear();

            UnityEngine.UI.LayoutRebuilder.MarkLayoutForRebuild(this.rectTransform);
        }

        protected override void UpdateGeometry()
        {
        }

        protected override void UpdateMaterial()
        {
        }
    }
}
