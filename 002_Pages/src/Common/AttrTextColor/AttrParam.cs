/*
 * Asset holding, for each attribute index, a sprite, a text color and a battle text color; each
 * getter reads one field of the entry that getParam chooses.
 */
using UnityEngine;

namespace Common.AttrTextColor
{
    public class AttrParam : ScriptableObject
    {
        [System.Serializable]
        struct Param {
            public Sprite sprite;
            public Color textColor;
            public Color battleColor;
        }

        [SerializeField]
        Param[] params_;
        //======================================== I/F

        public int Length { get { return params_.Length; } }

        public Sprite getSprite(int idx)
        {
            return getParam(idx).sprite;
        }

        public Color getTextColor(int idx)
        {
            return getParam(idx).textColor;
        }

        public Color getBattleTextColor(int idx)
        {
            return getParam(idx).battleColor;
        }

        //========================================

        Param getParam(int idx)
        {
            // Negative indexes fall back to entry 0 without a warning; indexes past the end of the
            // array warn and then also use entry 0.
            if (idx < 0) {
                idx = 0;
            }
            if (params_.Length <= idx) {
                Diagnostics.Error.warn("invalid attr idx:" + idx);
                idx = 0;
            }
            return params_[idx];
        }
    }
}
