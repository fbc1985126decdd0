/*
 * Looks up a text color by attribute index from a serialized color array.
 */
using UI;
using UnityEngine;

namespace Common.AttrTextColor
{
    public class Body : MonoBehaviourEx
    {
        [SerializeField]
        Color[] color_;
        //======================================== I/F

        public Color getColor(int idx)
        {
            // Negative indexes return the first color; indexes that are too large warn and return
            // the first color as well.
            if (idx < 0) {
                return color_[0];
            }
            if (color_.Length <= idx) {
                Diagnostics.Error.warn("invalid attr idx:" + idx);
                idx = 0;
            }
            return color_[idx];
        }
    }
}
