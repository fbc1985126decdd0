/*
 * Paints a fixed set of icons with the test palette once at startup: each serialized entry pairs a
 * hex type with an image, and Start looks up that type's color in the shared DebugHexColors asset.
 */
using UnityEngine;
using System;
using UI;

namespace Pages
{
    namespace Frame.QuestTop.SubPages.FrontierMap.Debug
    {
        /// <summary>
        /// ヘックスの色テスト
        /// </summary>
        public sealed class DebugHexColorView : MonoBehaviourEx
        {
            [SerializeField] Unit[] targets_;
            [SerializeField] DebugHexColors colors_;

            #region MonoBehaviour functions
            // Use this for initialization
            void Start()
            {
                foreach (var unit in targets_)
                {
                    // Colors are set only here, so later edits to the asset do not reach these
                    // icons until the component starts again.
                    unit.icon.color = this.colors_.getColor(unit.type);
                }
            }
            #endregion

            [Serializable]
            struct Unit
            {
                public Frontier_HexTableAccessor.HexType type;
                public UIImageEx icon;
            }
        }
    }
}
