using UI;
using UnityEngine;

namespace Common.StrongWeapon
{
    /// <summary>
    /// A character's good long and short weapon types as two icons; an index below 0 hides its icon.
    /// </summary>
    public class Handler : MonoBehaviourEx
    {
        [SerializeField]
        UIImageEx lImg_;
        [SerializeField]
        UIImageEx sImg_;
        [SerializeField]
        Sprite[] lIcons_;
        [SerializeField]
        Sprite[] sIcons_;

        //========================================

        public void setIcon(int lIdx, int sIdx)
        {
            gameObject.SetActive(true);
            set(lImg_, lIcons_, lIdx);
            set(sImg_, sIcons_, sIdx);
        }

        public void setLIcon(int idx)
        {
            setIcon(idx, -1);
        }

        public void setSIcon(int idx)
        {
            setIcon(-1, idx);
        }

        static void set(UIImageEx img, Sprite[] icons, int idx)
        {
            if (idx < 0) {
                img.gameObject.SetActive(false);
                return;
            }
            // An out-of-range index warns and falls back to the first icon, as the attribute icon does.
            if (icons.Length <= idx) {
                Diagnostics.Error.warn("invalid weapon idx:" + idx);
                idx = 0;
            }
            img.sprite = icons[idx];
            img.gameObject.SetActive(true);
        }
    }
}
