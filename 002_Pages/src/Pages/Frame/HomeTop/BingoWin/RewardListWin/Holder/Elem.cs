/*
 * Fills one row of the reward list and holds the data for it. ElemInfo copies a line reward's
 * catalog ids, amounts and line position, and marks the line done when it is at or below the done
 * line count. Elem.reset shows one icon with its check for each catalog id and hides the rest. It
 * also shows the loss-leader marker when the card's table lists this line, and the done background
 * for done lines. firstInitialize hands the texture manager to every icon before any load.
 */
using System;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

using Common.PageLayout.BaseHolders;
using Sub.UI.PlaceableScrollHolder;
using Sub.UI.FastScrollHolder;

namespace Pages.Frame.HomeTop.BingoWin.RewardListWin.Holder
{
    /// <summary>エレメント</summary>
    [AddComponentMenu("Pages/Frame/HomeTop/BingoWin/BingoWindow/RewardListWin/Holder/Elem")]
    public sealed class Elem : Common.PageLayout.BaseHolders.Elem<ElemInfo>
    {
        [SerializeField] UI.UITextEx descLbl_ = default;
        [SerializeField] GameObject achieveBgDone_ = default;
        [SerializeField] Common.CatalogIcon.AutoHandler[] icons_ = default;
        [SerializeField] UI.UIImageEx[] checks_ = default;
        [SerializeField] GameObject lossLeader_ = default;

        /// <summary>リセットする</summary>
        public override void reset(HolderBaseT<ElemInfo> parent, ElemInfo elemInfo)
        {
            base.reset(parent, elemInfo);
            // The parent must be the RewardListWin ScrollHolder, because its CardId is used to
            // look up the card's loss-leader lines.
            var lossLeaderLineArr = Singleton<Bingo_CardTableAccessor>.Instance.getLossLeaders(((ScrollHolder)parent).CardId);

            this.descLbl_.text = string.Format(Configs.getMessageStr("BINGO_MSG_REWARD_LINES"), this.elemInfo_.line);
            // Hides every slot first, so a reused row does not keep icons from the rewards it
            // showed before.
            for (var idx = 0; idx < this.icons_.Length; ++idx)
            {
                this.icons_[idx].gameObject.SetActive(false);
                this.checks_[idx].gameObject.SetActive(false);
            }
            // Assumes cId is no longer than icons_ or checks_, and that amount has at least as
            // many entries as cId. Otherwise indexing throws.
            for (var cItemIdx = 0; cItemIdx < this.elemInfo_.cId.Length; ++cItemIdx)
            {
                this.icons_[cItemIdx].gameObject.SetActive(true);
                this.icons_[cItemIdx].load(this.elemInfo_.cId[cItemIdx], this.elemInfo_.amount[cItemIdx]);
                this.checks_[cItemIdx].gameObject.SetActive(true);
            }
            // The table values are cast to int before they are compared with the line number.
            lossLeader_.SetActive(lossLeaderLineArr.Select(x => (int)x).Contains(this.elemInfo_.line));
            this.achieveBgDone_.SetActive(this.elemInfo_.isDone);
        }

        /// <summary>ファーストイニシャライズ</summary>
        public override void firstInitialize(SlidableDirectionType slidableDirection, TexClusterForImage.ManagerRoot texClusterManager)
        {
            base.firstInitialize(slidableDirection, texClusterManager);
            foreach (var icon in icons_)
            {
                icon.setup(texClusterManager);
            }
        }
    }

    /// <summary>表示情報</summary>
    public sealed class ElemInfo : Common.PageLayout.BaseHolders.ElemInfo
    {
        /// <summary>カタログID</summary>
        public readonly uint[] cId;

        /// <summary>説明文字</summary>
        public readonly string desc;

        /// <summary>
        /// The line this reward belongs to, taken from the reward's position. It is shown in the
        /// description and compared with doneLine.
        /// </summary>
        public readonly int line;

        /// <summary>
        /// Amounts are matched to cId by index.
        /// </summary>
        public readonly int[] amount; 

        /// <summary>
        /// The first catalog id stands for the row. It throws on an empty array, which Body never
        /// pushes.
        /// </summary>
        public override uint CatId { get { return cId[0]; } }
        public readonly bool isDone;
        /// <summary>初期化する</summary>
        public ElemInfo(Pages.Frame.HomeTop.BingoWin.Body.LineReward lineReward, int doneLine)
        {
            cId = lineReward.catalogId;
            amount = lineReward.amount;
            line = lineReward.position;
            isDone = line <= doneLine;
        }
    }
}
