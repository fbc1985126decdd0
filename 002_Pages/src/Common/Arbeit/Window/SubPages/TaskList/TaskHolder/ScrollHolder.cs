/*
 * Vertical scroll list of task rows that tracks the one selected task. reset rebuilds the list
 * from progress data and decides which tasks may be edited and which one starts selected. Tapping
 * an editable, unfinished task moves the selection to it and calls the tap callback. The first
 * completed hold on an element stops scrolling and calls the hold callback. Each row reports
 * unassigned characters through onCharaUnassigned to the callback given in setup, so setup must
 * run before reset or any input.
 */
using System;
using Common.PageLayout.BaseHolders;
using Sub.UI;
using Sub.UI.FastScrollHolder;
using TexClusterForImage;
using FingerInput = InputSystem.FingerInput;
using PlaceableScrollHolder = Sub.UI.PlaceableScrollHolder;
using UI;
using UnityEngine;
using STATE = UserData.ArbeitData.TaskData.StatusType;
using System.Linq;

namespace Common.Arbeit.Window.SubPages.TaskList.TaskHolder
{
    [AddComponentMenu("Common/Arbeit/Window/SubPages/TaskList/TaskHolder/ScrollHolder")]
    public sealed class ScrollHolder : ScrollHolderSingle<ElemInfo>
    {
        [SerializeField]
        Elem elementPrefab_;

        /// <summary>
        /// Set by setup; called from onHolding and onCharaUnassigned.
        /// </summary>
        Action<ElemInfo> onHolded_;
        Action<uint> onCharaUnassigned_;

        public ElemInfo Selected { get; private set; }

        //========================================

        public void setup(ManagerRoot texManager, Action<ElemInfo> onTapped, Action<ElemInfo> onHolded, Action<uint> onCharaUnassigned)
        {
            onHolded_ = onHolded;
            onCharaUnassigned_ = onCharaUnassigned;

            setupCore(
                texManager,
                elementPrefab_,
                HolderBase.ScrollDirectionType.Vertical,
                HolderBase.PivotType.Top,
                HolderBase.BlanckElementAlignType.BottomXBottomY,
                1f,
                -1f,
                1,
                0f,
                999f,
                PlaceableScrollHolder.HoldingModeType.Select,
                PlaceableScrollHolder.SlidableDirectionType.BothUpDown,
                null,
                null,

                onElementSelected: (info) =>
                {
                    // Finished tasks and tasks not marked editable never take the selection.
                    if (info.data.Status == STATE.Finished ||
                        !info.isEditable)
                        return;

                    // Only one task holds isSelected at a time.
                    if (Selected != null)
                    {
                        Selected.isSelected = false;
                    }
                    info.isSelected = true;
                    this.Selected = info;

                    onTapped(info);
                });
        }

        public void reset(UserData.ArbeitData.ProgressData progData)
        {
            // The selection is cleared first so that no removed info keeps isSelected set.
            deselect();
            removeAll();

            ElemInfo firstIdle = null;

            foreach (var kv in progData.Tasks)
            {
                var info = new ElemInfo(kv.Value);

                // The first Ready task in iteration order becomes selected and editable.
                if (info.data.Status == STATE.Ready && firstIdle == null)
                {
                    firstIdle = Selected = info;
                    info.isEditable = true;
                }
                pushBack(info);
            }

            // Walking from the end makes the last Ongoing task the editable one; it is selected
            // only when no Ready task was found.
            foreach (var x in Enumerable.Reverse(Elements))
            {
                if (x.data.Status != STATE.Ongoing) continue;

                if (Selected == null)
                {
                    Selected = x;
                }
                x.isEditable = true;
                break;
            }

            // Selected may still be null when there are no Ready or Ongoing tasks.
            if (Selected != null)
            {
                Selected.isSelected = true;
            }
        }

        public void deselect()
        {
            if (Selected == null)
                return;

            Selected.isSelected = false;
            this.Selected = null;
        }

        public void onCharaUnassigned(uint charaId) {
            onCharaUnassigned_ (charaId);
        }

        //========================================
        protected override void onHolding(FingerInput.DraggedParam param, InnerElemData elemData)
        {
            // Only the first completed hold on an element is taken over; other drags go to the
            // base handling.
            if (elemData != null && param.isCompHoldFirst) {
                haltControl();
                onHolded_ (elemData.Info);
            } else {
                base.onHolding(param, elemData);
            }
        }
    }
}
