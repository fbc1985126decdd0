/*
 * Mirrors a set of RectTransforms across the vertical axis and back. setup snapshots each one's
 * local position, pivot and anchors; arrange applies the mirrored snapshot and original reapplies
 * it unchanged. Both must therefore follow setup, and repeated calls always start from the
 * snapshot, never from the current state.
 */
using UnityEngine;
using UnityEngine.UI;
using Diagnostics;
using System;

namespace BattleUI
{
    [Serializable]
    public class UIFlipHorizontal
    {
        [SerializeField]
        private RectTransform[] objList_;

        private struct Original
        {
            public Vector3 localPosition;
            public Vector2 pivot;
            public Vector2 anchorMax;
            public Vector2 anchorMin;

            public Original(RectTransform rt)
            {
                localPosition = rt.localPosition;
                pivot = rt.pivot;
                anchorMax = rt.anchorMax;
                anchorMin = rt.anchorMin;
            }
        }

        private Original[] originList_;

        /// <summary>
        /// True once setup has run.
        /// </summary>
        public bool IsSetuped { get { return null != originList_; } }

        public void setup()
        {
            originList_ = new Original[objList_.Length];
            for (int i = 0; i < objList_.Length; i++)
            {
                // Writes straight into the array element through the reference.
                ref Original orig = ref originList_[i];
                orig = new Original(objList_[i]);
            }
        }

        public void original()
        {
            if (originList_ == null)
            {
                Diagnostics.Error.warn(string.Empty);
            }
            for (int i = 0; i < objList_.Length; i++)
            {
                RectTransform rt = objList_[i];
                Vector3 pos = originList_[i].localPosition;

                rt.pivot = originList_[i].pivot;
                rt.anchorMax = originList_[i].anchorMax;
                rt.anchorMin = originList_[i].anchorMin;
                rt.localPosition = pos;
            }
        }

        public void arrange()
        {
            if (originList_ == null)
            {
                Diagnostics.Error.warn(string.Empty);
            }
            for (int i = 0; i < objList_.Length; i++)
            {
                RectTransform rt = objList_[i];
                // Position negates x (120 becomes -120), while pivot and anchors map x to |x - 1|
                // (anchor 0.2 becomes 0.8, pivot 1 becomes 0); y is unchanged.
                Vector3 pos = symmetrical(originList_[i].localPosition);
                var pivot = symmetrical(originList_[i].pivot);
                var anchorMax = symmetrical(originList_[i].anchorMax);
                var anchorMin = symmetrical(originList_[i].anchorMin);

                rt.pivot = pivot;
                rt.anchorMax = anchorMax;
                rt.anchorMin = anchorMin;
                rt.localPosition = pos;
            }
        }

        //======================================================
        private float symmetrical(float src)
        {
            // For inputs in 0..1 this equals 1 - x.
            return Mathf.Abs(src - 1);
        }

        //======================================================
        private Vector3 symmetrical(Vector3 v)
        {
            v.x = v.x * -1;
            return v;
        }

        //======================================================
        private Vector2 symmetrical(Vector2 v)
        {
            v.x = this.symmetrical(v.x);
            return v;
        }
    }
}
