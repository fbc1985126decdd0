/*
 * Maps each hex type to a color from a seven-slot array edited on the asset. The debug hex views
 * share this asset, so they all use one palette.
 */
using UnityEngine;

namespace Pages
{
    namespace Frame.QuestTop.SubPages.FrontierMap.Debug
    {
        /// <summary>
        /// ヘックスの色テスト用
        /// </summary>
        public class DebugHexColors : ScriptableObject
        {
            /// <summary>
            /// Slots are 0 Enemy, 1 Boss, 2 Rare, 3 Scenario, 4 Bonus, 5 any power-up hex and 6 any
            /// power-down hex. An array edited shorter than the slot being looked up throws
            /// IndexOutOfRangeException.
            /// </summary>
            [SerializeField] Color[] hexColor_ = new Color[7];

            /// <summary>
            /// 色を取得
            /// </summary>
            /// <param name="type"></param>
            /// <returns></returns>
            public Color getColor(Frontier_HexTableAccessor.HexType type)
            {
                // The first switch folds the three power-up variants and the three power-down
                // variants into one shared color each, e.g. PowDwnAct and PowDwnRwd both return
                // slot 6.
                switch (type)
                {
                    case Frontier_HexTableAccessor.HexType.PowUpEne:
                    case Frontier_HexTableAccessor.HexType.PowUpAct:
                    case Frontier_HexTableAccessor.HexType.PowUpRwd:
                        return hexColor_[5];
                    case Frontier_HexTableAccessor.HexType.PowDwnEne:
                    case Frontier_HexTableAccessor.HexType.PowDwnAct:
                    case Frontier_HexTableAccessor.HexType.PowDwnRwd:
                        return hexColor_[6];
                }
                switch (type)
                {
                    case Frontier_HexTableAccessor.HexType.Enemy: return hexColor_[0];
                    case Frontier_HexTableAccessor.HexType.Boss: return hexColor_[1];
                    case Frontier_HexTableAccessor.HexType.Rare: return hexColor_[2];
                    case Frontier_HexTableAccessor.HexType.Scenario: return hexColor_[3];
                    case Frontier_HexTableAccessor.HexType.Bonus: return hexColor_[4];
                }
                // Any type not named in either switch falls through to black and does not read the
                // array.
                return Color.black;
            }
        }
    }
}
