/*
 * Spawns a copy of a body prefab under this object in play mode and forwards index and visibility
 * settings to it. The last values given are kept in fields, so calls made before Start are applied
 * once the copy exists. In the editor, outside play mode, Update only resizes this rect to the
 * prefab's size.
 */
using UnityEngine;

namespace Common.TensionIcon
{
    [ExecuteInEditMode]
    [AddComponentMenu("Common/TensionIcon")]
    public class Handler : MonoBehaviourEx
    {
        [HideInInspector, SerializeField]
        private Body prefab_;

        /// <summary>
        /// body_ stays null until Start creates the instance in play mode, so setIdx and setVis
        /// only record their value until then.
        /// </summary>
        private Body body_ = null;
        private int idx_ = 0;
        private bool vis_ = true;

        public void setIdx(int idx)
        {
            idx_ = idx;

            // The cast to object makes this a plain reference check rather than Unity's overloaded
            // destroyed-object comparison.
            if ((object)body_ == null) return;
            body_.setIdx(idx);
        }

        public void setVis(bool vis)
        {
            vis_ = vis;

            if ((object)body_ == null) return;
            body_.setVis(vis);
        }

        void Start()
        {
            // ExecuteInEditMode makes Start run in the editor too, so this return keeps the editor
            // from adding prefab copies to the scene.
            if (!Application.isPlaying) return;

            if (prefab_ == null)
            {
                Diagnostics.Error.warn("prefab_ is null");
                return;
            }

            body_ = Instantiate(prefab_, rectTransform, false);
            body_.setIdx(idx_);
            if ((object)body_ == null) return;
            body_.setVis(vis_);
        }

        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        void Update()
        {
            if (Application.isPlaying) return;

            rectTransform.sizeDelta = prefab_.rectTransform.sizeDelta;
            // Anchors that meet at one point make sizeDelta equal the rect's real size, so the
            // size copied from the prefab holds.
            rectTransform.anchorMax = rectTransform.anchorMin;
        }
    }
}
