/*
 * Returns attribute text colors or battle colors from an AttrParam asset, relying on the asset's
 * own index fallbacks.
 */
using UI;
using UnityEngine;

namespace Common.AttrTextColor
{
    [ExecuteInEditMode]
    [AddComponentMenu ("Common/AttrTextColor")]
    public class Handler : MonoBehaviourEx
    {
        [SerializeField]
        AttrParam param_;

        //========================================

        public Color getColor(int idx)
        {
            // Without an asset, a fixed opaque dark gray (31, 31, 31) is returned.
            if (param_ == null) {
                return new Color32 (31, 31, 31, 255);
            }

            return param_.getTextColor(idx);
        }

        public Color getBattleColor(int idx)
        {
            if (param_ == null) {
                return new Color32 (31, 31, 31, 255);
            }

            return param_.getBattleTextColor(idx);
        }

    }
}
