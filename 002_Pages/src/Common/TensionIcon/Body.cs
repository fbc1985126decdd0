/*
 * Swaps the image's sprite by tension index and turns the image on or off.
 */
using UI;
using UnityEngine;

namespace Common.TensionIcon
{
    /// <summary>テンションの段階ごとの絵を出す。範囲外の段階は最初の絵、setVis(false) で隠す</summary>
    public class Body : MonoBehaviourEx
    {
        [SerializeField]
        UIImageEx img_;
        [SerializeField]
        Sprite[] icons_;

        public void setIdx(int idx)
        {
            // An index out of range logs a warning and falls back to 0; an empty icons_ array
            // still throws.
            if (idx < 0 || icons_.Length <= idx) {
                Diagnostics.Error.warn("invalid tension idx:" + idx);
                idx = 0;
            }
            img_.sprite = icons_[idx];
        }

        public void setVis(bool vis)
        {
            img_.enabled = vis;
        }
    }
}
