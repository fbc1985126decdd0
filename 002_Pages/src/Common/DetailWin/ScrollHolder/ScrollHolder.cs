/*
 * Provides a vertical scroll list for the detail window that keeps rows sorted by
 * ElemInfo.sortPriority. setup configures the base list with the Elem prefab and records a mode.
 * After that, push is the only public way to add rows, since the public pushFront and pushBack
 * throw.
 */
using Common.PageLayout.BaseHolders;
using Sub.UI.FastScrollHolder;
using Sub.UI.PlaceableScrollHolder;
using System;
using UnityEngine;

namespace Common.DetailWin.ScrollHolder
{
    [AddComponentMenu("Common/DetailWin/ScrollHolder")]
    public class ScrollHolder : ScrollHolderSingle<ElemInfo>
    {
        public  enum Mode
        {
            Skill,
            Armament
        }

        [SerializeField] private Elem elementPrefab_;
        
        public ScrollHolder.Mode DetailMode { get; private set; }

        public void setup(
            TexClusterForImage.ManagerRoot texManager,
            Mode mode = Mode.Skill)
        {
            setupCore(
                texManager,
                elementPrefab_,
                HolderBase.ScrollDirectionType.Vertical,
                HolderBase.PivotType.Top,
                HolderBase.BlanckElementAlignType.BottomXBottomY,
                1.0f,
                -1.0f, 
                1,
                1.0f,
                1.0f,
                HoldingModeType.NoChange,
                SlidableDirectionType.BothUpDown,
                null
                );
            // The mode is only stored here and defaults to Skill.
            this.DetailMode = mode;
        }

        /// <summary>
        /// Walks from the first row and inserts before the first row whose priority is strictly
        /// greater, so equal priorities keep push order; with 0, 1 and 3 held, pushing 2 lands
        /// after 1. When none is greater, the row goes to the end.
        /// </summary>
        public void push(ElemInfo info)
        {
            for (HolderBaseT<ElemInfo>.InnerElemData curElem = this.elemDatasFirst_;
                 curElem != null;
                 curElem = curElem.NextElem) {
                if (info.sortPriority < curElem.Info.sortPriority) {
                    base.pushAfterCore(curElem.PrevElem, info);
                    return;
                }
            }

            // あとに積む
            base.pushBack(info);
        }

        /// <summary>
        /// Both public entry points throw so rows cannot bypass the priority order; push reaches
        /// the base versions through base calls.
        /// </summary>
        public override void pushFront(ElemInfo info)
        {
            throw new InvalidOperationException();
        }
        public override void pushBack(ElemInfo info)
        {
            throw new InvalidOperationException();
        }

        protected override float DefaultElementWidth { get { return -1.0f; } }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            this.elementPrefab_ = null;
        }
    }
}
