/*
 * Opens the reward list window for a bingo card and fills it with one row per line reward. create
 * builds a fixed-size SimpleWindow, and its setup callback casts the body to this type. setup then
 * prepares the holder with the card id and row count before pushing rows, because the rows read
 * the card id while they are built. Rewards without catalog ids are left out.
 */
using UnityEngine;

using Sub.UI.FastScrollHolder;
using Sub.UI.SimpleWindow;
using Common.PageLayout.BaseHolders;
using Common.CatalogIcon;
using Common.DetailWin.Chara;
using Common.DetailWin.Armament;
using Common.FullscreenWindow;
using Common.ItemWin;


namespace Pages.Frame.HomeTop.BingoWin.RewardListWin
{
    /// <summary>ビンゴウィンドウ</summary>
    [AddComponentMenu("Pages/Frame/HomeTop/BingoWin/BingoWindow/RewardListWin")]
    public sealed class Body : SimpleWindow.BodyBase
    {
        [SerializeField] Holder.ScrollHolder holder_ = default;
        [SerializeField] UI.UIButtonEx closeButton_ = default;

        /// <summary>ウィンドウ生成</summary>
        public static void create(
            TexClusterForImage.ManagerRoot texMngr,
            uint cardId,
            Pages.Frame.HomeTop.BingoWin.Body.LineReward[] lineReward,
            int bingoRow,
            int doneLine
        )
        {
            SimpleWindow.create(
                FramePageController.WindowRoot,
                "RewardListWinDow",
                new Vector2?(new Vector2(661.0f, 700.0f)),
                FadingObject.FadeInAnim.ZoomOut1,
                FadingObject.FadeOutAnim.ZoomOut1,
                (a) => (a).close(false),
                false, false,
                (body) =>
                {
                    var typedBody = (Body)body;
                    // The callback runs with the body the window created, so the cast assumes that
                    // the "RewardListWinDow" layout carries this component.
                    typedBody.setup(texMngr, cardId, lineReward, bingoRow, doneLine);
                });
        }

        /// <summary>準備する</summary>
        void setup(
            TexClusterForImage.ManagerRoot texMngr,
            uint cardId,
            Pages.Frame.HomeTop.BingoWin.Body.LineReward[] lineReward,
            int bingoRow,
            int doneLine
        )
        {
            holder_.setup(texMngr, cardId, bingoRow);
            for (var idx = 0; idx < lineReward.Length; ++idx)
            {
                // The null-conditional check is false for both a null array and an empty array, so
                // those rewards get no row. Every pushed row therefore has at least one catalog
                // id, which ElemInfo.CatId relies on.
                if (lineReward[idx].catalogId?.Length > 0)
                {
                    // This holder is the RewardListWin ScrollHolder, which keeps the base
                    // pushBack. It is not the card holder that throws.
                    holder_.pushBack(new Holder.ElemInfo(lineReward[idx], doneLine));
                }
            }
            // The listener is added on every setup call, so calling setup twice on one body would
            // register close twice.
            closeButton_.onClick.AddListener(() => close());
        }
    }
}
