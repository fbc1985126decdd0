/*
 * Places an attribute icon by instantiating its Body prefab in Start during play and passing it
 * the index given through setIdx. In the editor outside play mode, it only sizes itself like the
 * prefab.
 */
using System.Diagnostics;
using UI;
using UnityEngine;

namespace Common.AttrIcon
{
    [ExecuteInEditMode]
    [AddComponentMenu ("Common/AttrIcon")]
    public class Handler : MonoBehaviourEx
    {
        [SerializeField, HideInInspector]
        Body prefab_;
        Body body_;

        int idx_;

        //========================================

        public void setIdx(int idx)
        {
            // The index is stored so that a call made before Start is applied once the body
            // exists.
            idx_ = idx;
            if (body_ == null)
                return;

            body_.setIdx(idx);
        }

        void Start()
        {
            if (!Application.isPlaying) return;

            if (prefab_ == null) {
                Diagnostics.Error.warn("prefab_ is null");
                return;
            }

            body_ = Instantiate(prefab_, rectTransform, false);
            body_.setIdx(idx_);
        }

        [Conditional ("UNITY_EDITOR")]
        void Update () {

            if (Application.isPlaying) return;

            rectTransform.sizeDelta = prefab_.rectTransform.sizeDelta;
            // Equal anchors make sizeDelta the absolute size, so the copied prefab size holds.
            rectTransform.anchorMax = rectTransform.anchorMin;
        }
    }
}
