/*
 * A bingo card cell in the fast scroll holder. reset shows the mission icon from the holder's card
 * mission table and the achieved mark from the cell info. showGetEffect also records achievement
 * in the info, so a later reset of that cell keeps the mark.
 */
using UnityEngine;

using Sub.UI.FastScrollHolder;

namespace Pages.Frame.HomeTop.BingoWin.Holder
{
    /// <summary>ビンゴカードのマス</summary>
    [AddComponentMenu("Pages/Frame/HomeTop/BingoWin/Holder/Elem")]
    public sealed class Elem : Common.PageLayout.BaseHolders.Elem<ElemInfo>
    {
        [SerializeField] BingoIcon.Handler icon_ = default;
        [SerializeField] GameObject achieved_ = default;
        [SerializeField] Animator getAnim_ = default;

        public override void reset(HolderBaseT<ElemInfo> parent, ElemInfo elemInfo)
        {
            base.reset(parent, elemInfo);
            // parent must be the bingo ScrollHolder; the cast gives access to its Bcmt.
            icon_.setIcon(((ScrollHolder)parent).Bcmt, elemInfo.position);
            achieved_.SetActive(elemInfo.IsAchieved);
        }

        /// <summary>ライン達成の演出：マスに印を付ける</summary>
        public void showGetEffect()
        {
            elemInfo_.setAchieved();
            achieved_.SetActive(true);
            if (getAnim_ != null) getAnim_.SetTrigger(Common.AnimNHash.Begin);
        }
    }
}
