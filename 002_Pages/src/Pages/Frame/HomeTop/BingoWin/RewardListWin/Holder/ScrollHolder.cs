/*
 * Sets up the reward list as a vertical scroll holder with no tap handler. It also records the
 * card id and bingo row count for the rows to read. setup must run before any rows are pushed,
 * because Elem.reset reads CardId from this holder.
 */
using UnityEngine;

using BaseHolders = Common.PageLayout.BaseHolders;
using HolderBase = Sub.UI.FastScrollHolder.HolderBase;
using PlaceableScrollHolder_HoldingModeType = Sub.UI.PlaceableScrollHolder.HoldingModeType;
using PlaceableScrollHolder_SlidableDirectionType = Sub.UI.PlaceableScrollHolder.SlidableDirectionType;
using TexClusterForImage;

namespace Pages.Frame.HomeTop.BingoWin.RewardListWin.Holder
{
    /// <summary>ビンゴウィンドウのスクロールホルダー</summary>
    [AddComponentMenu("Pages/Frame/HomeTop/BingoWin/BingoWindow/RewardListWin/Holder/ScrollHolder")]
    public class ScrollHolder : BaseHolders.ScrollHolderSingle<Holder.ElemInfo>
    {
        [SerializeField] Elem elementPrefab_ = default;

        public int BingoRow { get; private set; }

        public uint CardId { get; private set; }

        /// <summary>セットアップする</summary>
        public void setup(TexClusterForImage.ManagerRoot texManager, uint cardId, int bingoRow)
        {
            this.setupCore(
                texManager,
                this.elementPrefab_,
                HolderBase.ScrollDirectionType.Vertical,
                HolderBase.PivotType.Top,
                HolderBase.BlanckElementAlignType.BottomXBottomY, 1.0f,
                -1,
                1,
                0.0f, 999.0f,
                PlaceableScrollHolder_HoldingModeType.NoChange, PlaceableScrollHolder_SlidableDirectionType.BothUpDown,
                null,
                null,
                null,
                null,
                null
            );
            BingoRow = bingoRow;
            // Elem.reset reads this value when each row is built, so it must be set before
            // pushBack is called.
            CardId = cardId;
        }

    }
}
