/*
 * Shows one attribute icon chosen by index from a sprite array, or hides it by making the image
 * fully transparent.
 */
using UI;
using UnityEngine;

namespace Common.AttrIcon
{
    public class Body : MonoBehaviourEx
    {
        [SerializeField]
        UIImageEx img_;
        [SerializeField]
        Sprite[] icons_;

        //========================================

        public void setIdx(int idx)
        {
            // 255 and negative indexes hide the icon; an index past the end of the array warns and
            // falls back to 0.
            if (idx == 255 || idx < 0) {
                img_.color = new Color(1f, 1f, 1f, 0f);
                return;
            }
            if (icons_.Length <= idx) {
                Diagnostics.Error.warn("invalid attr idx:" + idx);
                idx = 0;
            }
            img_.sprite = icons_[idx];
            img_.color = new Color(1f, 1f, 1f, 1f);
        }
    }
}
