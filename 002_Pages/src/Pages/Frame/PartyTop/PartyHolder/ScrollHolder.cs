/*
 * Paging scroller that holds one Elem page per party. setupCore builds the base holder from the
 * element prefab and wires the previous and next buttons, tracking whether either is held. Pages
 * enter only through push, which keeps them ordered by party index, while the plain pushFront and
 * pushBack throw. Button clicks and focus changes end drags on every Elem page so a snap never
 * overlaps a drag.
 */
using System;
using System.Linq;

namespace Pages.Frame.PartyTop.PartyHolder
{
    public class ScrollHolder : Sub.UI.PagingScrollHolder.HolderBase<ElemInfo>
    {
#pragma warning disable 0649
        [UnityEngine.SerializeField]
        private Elem      elementPrefab_;

        [UnityEngine.SerializeField]
        private Sub.UI.FastScrollHolder.HolderBase.ScrollDirectionType scrollDirection_;
        public override Sub.UI.FastScrollHolder.HolderBase.ScrollDirectionType ScrollDirection { get { return this.scrollDirection_; } }

        [UnityEngine.SerializeField]
        private UI.UIGraphicPointerInsideChecker checker_;
#pragma warning restore 0649

        private UI.UIButtonEx   toPrev_;
        private UI.UIButtonEx   toNext_;

        private bool prevHold_ = false;
        private bool nextHold_ = false;

        /// <summary>
        /// True while either page button is pressed, using the hold flags set by the press-begin
        /// and press-end listeners.
        /// </summary>
        public bool IsPageBtnHolded
        {
            get
            {
                return this.prevHold_ || this.nextHold_;
            }
        }

        public void setupCore(
            TexClusterForImage.ManagerRoot texClusterManager,
            UI.UIButtonEx toPrev,
            UI.UIButtonEx toNext
            )
        {
            this.setupCore(texClusterManager, this.elementPrefab_, null, null);

            this.toPrev_ = toPrev;
            this.toNext_ = toNext;

            this.toPrev_.OnPressedBegin.AddListener( ()=> this.prevHold_ = true );
            this.toPrev_.OnPressedEnd.AddListener(() => this.prevHold_ = false);

            this.toNext_.OnPressedBegin.AddListener(() => this.nextHold_ = true);
            this.toNext_.OnPressedEnd.AddListener(() => this.nextHold_ = false);

            // A click is ignored while any page is being dragged; otherwise the click plays the
            // sound and ends all drags before snapping.
            this.toNext_.onClick.AddListener(() =>
            {
                if (this.isAnyDragging())
                {
                    return;
                }
                Sound.Player.playSE("button_positive");
                this.forceDragEnd();
                this.snapPrev();
            });
            this.toPrev_.onClick.AddListener(() =>
            {
                if (this.isAnyDragging())
                {
                    return;
                }
                Sound.Player.playSE("button_positive");
                this.forceDragEnd();
                this.snapNext();
            });
        }

        /// <summary>
        /// Searches all child Elem components on every call, so the answer covers every page
        /// instead of only the focused one.
        /// </summary>
        public bool isAnyDragging()
        {
            var drags = this.GetComponentsInChildren<Elem>();
            return drags.Any(x => x.DragManager.IsDragging);
        }
        
        // 連結リストへPush
        public void push(ElemInfo info)
        {
            for(var e = this.elemDatasFirst_; e != null; e = e.NextElem)
            {
                if(e.Info.partyIdx < info.partyIdx)
                {
                    this.pushAfterCore(e.PrevElem, info);
                    return;
                }
            }
            base.pushBack(info);
        }

        #region block

        /// <summary>
        /// Direct insertion is blocked so every page goes through push and keeps the order.
        /// </summary>
        public override void pushFront(ElemInfo info)
        {
            throw new InvalidOperationException();
        }

        public override void pushBack(ElemInfo info)
        {
            throw new InvalidOperationException();
         }

        #endregion

        #region Message

        /// <summary>
        /// A page change ends every drag so no element stays in a dragging state after the focus
        /// moves.
        /// </summary>
        protected override void onFocusChanged(Sub.UI.PagingScrollHolder.ElementInfoBase src, Sub.UI.PagingScrollHolder.ElementInfoBase dst)
        {
            this.forceDragEnd();
        }

        #endregion

        #region Override

        protected override Sub.UI.FastScrollHolder.ElementBase<ElemInfo> ElemObjPrefab { get { return this.elementPrefab_; } }

        #endregion

        #region Private

        /// <summary>
        /// The child components are collected again on each call and every one of them is told to
        /// end its drag.
        /// </summary>
        private void forceDragEnd()
        {
            Array.ForEach(this.GetComponentsInChildren<Elem>().ToArray(), x => x.DragManager.forceDragEnd() );
        }

        #endregion
    }
}
