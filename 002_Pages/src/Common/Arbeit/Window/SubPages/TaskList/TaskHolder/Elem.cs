/*
 * Drives one task row of the task list from its ElemInfo. reset fills the static parts: the name,
 * the overlay icons, one icon pack per assignment slot and the status panel, and it clears the
 * combo view. update runs each frame to refresh the icons, the remaining-time label and the result
 * view, and the combo view as well while the row is selected. firstInitialize wires each icon pack
 * so that a tap unassigns that slot through ElemInfo.unassignByIdx and reports the character to
 * the owning ScrollHolder. Holding is overridden so that a selected row with a held icon stops the
 * list instead of starting its own hold.
 */
using System;
using Common.PageLayout.BaseHolders;
using Sub.UI;
using Sub.UI.FastScrollHolder;
using PlaceableScrollHolder = Sub.UI.PlaceableScrollHolder;
using STATE = UserData.ArbeitData.TaskData.StatusType;
using System.Linq;
using Common.Arbeit.CharaIcon;
using TexClusterForImage;
using Common.Arbeit.Window.SubPages.TaskList.TaskHolder;
using FingerInput = InputSystem.FingerInput;
using UI;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Common.Arbeit.Window.SubPages.TaskList.TaskHolder
{
    [AddComponentMenu("Common/Arbeit/Window/SubPages/TaskList/TaskHolder/Elem")]
    public sealed class Elem : Common.PageLayout.BaseHolders.Elem<ElemInfo>
    {
        /// <summary>
        /// Two optional overlay images on the task icon, each picked by index from its own sprite
        /// array.
        /// </summary>
        [Serializable]
        sealed class TaskIconOverlay
        {
            [SerializeField]
            UIImageEx aptImg_;
            [SerializeField]
            UIImageEx atrImg_;
            [SerializeField]
            Sprite[] aptSprites_;
            [SerializeField]
            Sprite[] atrSprites_;

            public void setup(int aptId, int atrId)
            {
                // A negative id hides its image and leaves the sprite untouched; a non-negative id
                // must be below the length of its sprite array.
                aptImg_.gameObject.SetActive (0 <= aptId);
                atrImg_.gameObject.SetActive (0 <= atrId);
                if (0 <= aptId) {
                    aptImg_.sprite = aptSprites_ [aptId];
                }
                if (0 <= atrId) {
                    atrImg_.sprite = atrSprites_ [atrId];
                }
            }
        }

        /// <summary>
        /// One assignment slot: a button showing either a character icon or an empty placeholder,
        /// plus a speech balloon.
        /// </summary>
        [Serializable]
        sealed class CharaIconPack
        {
            [SerializeField]
            UIButtonEx root_;
            [SerializeField]
            GameObject emptyRoot_;
            [SerializeField]
            CharaIcon.Handler iconHdl_;
            [SerializeField]
            CharaHukidashi.Handler hukidashi_;

            /// <summary>
            /// Set by reset; when false the pack stays hidden and update does nothing.
            /// </summary>
            bool isValid_;
            /// <summary>
            /// Number of consecutive update calls in which the pack was interactable; set back to 0
            /// on any call where it is not.
            /// </summary>
            int interactableFCnt_;

            /// <summary>
            /// A hold counts only while the button is interactable, so empty slots never report a
            /// hold. Slots on rows that are not both selected and Ready never report one either.
            /// </summary>
            public bool IsHolded { get { return root_.interactable && root_.IsHolded; } }

            public void setup(ManagerRoot texMngr, Action onTapped)
            {
                iconHdl_.setup(texMngr);
                root_.onClick.AddListener(() =>
                    {
                        // A click counts only once the pack has been interactable for at least
                        // three consecutive updates (count 3 > 2), so a click in the first frames
                        // after it turns interactable is ignored.
                        if (2 < interactableFCnt_) {
                            onTapped(); 
                        }
                    });
            }

            public void reset(ElemInfo parentInfo, bool isValid, uint charaId)
            {
                isValid_ = isValid;
                // Slots beyond the task's assignment count are hidden.
                root_.gameObject.SetActive(isValid);
                if (isValid)
                { 
                    hukidashi_.reset(parentInfo, charaId);
                    refreshIcon(charaId);
                    // Stays non-interactable until the next update decides from the row state.
                    root_.interactable = false;
                }
            }

            public void update(
                float dt, 
                uint charaId, 
                bool isGootApt, 
                bool isSelected,
                bool isInteractable)
            {
                if (!isValid_)
                    return;

                refreshIcon(charaId);
                // An empty slot (id 0) is never clickable, whatever the row state.
                root_.interactable = (charaId == 0) ? false : isInteractable;

                hukidashi_.update(dt, charaId, isGootApt, isSelected);

                if (isInteractable) {
                    ++interactableFCnt_;
                } else {
                    interactableFCnt_ = 0;
                }
            }

            void refreshIcon(uint charaId)
            {
                // Re-activates the root on every call, since reset may have hidden it.
                root_.gameObject.SetActive(true);
                // Id 0 shows the placeholder; any other id shows and loads the character icon.
                emptyRoot_.SetActive(charaId == 0);
                iconHdl_.gameObject.SetActive(charaId != 0);
                if (charaId != 0)
                {
                    iconHdl_.load(charaId);
                }
            }

        }

        [SerializeField]
        UITextEx nameLbl_;
        [SerializeField]
        TaskIconOverlay taskIconOv_;
        /// <summary>
        /// FormerlySerializedAs keeps data that was saved under the name iconPacks_.
        /// </summary>
        [SerializeField, FormerlySerializedAs("iconPacks_")]
        CharaIconPack[] charaIcons_;
        /// <summary>
        /// One panel per status value, indexed by the integer value of the status.
        /// </summary>
        [SerializeField]
        GameObject[] stateRoot_;
        [SerializeField]
        ComboView.Root comboView_;
        [SerializeField]
        UITextEx remainLbl_;
        [SerializeField]
        ResultView resultView_;

        /// <summary>
        /// Last seen selection state, so the row is moved to the front only when it changes to
        /// selected.
        /// </summary>
        bool _lastSelected;

        //======================================== I/F

        //========================================

        public override void reset(HolderBaseT<ElemInfo> parent, ElemInfo elemInfo)
        {
            base.reset(parent, elemInfo);

            var tbl = Singleton<Arbeit_TaskTableAccessor>.Instance;

            nameLbl_.text = Configs.getMessageStr(
                tbl.getName(elemInfo.infoId));
            taskIconOv_.setup(
                tbl.getOvIcon0(elemInfo.infoId),
                tbl.getOvIcon1(elemInfo.infoId));

            var charaIds = elemInfo_.assignedChara;
            for (var i=0; i<charaIcons_.Length; ++i) {
                // Slots past the task's assignment count get id 0 and are hidden.
                var valid = (i < charaIds.Length);

                charaIcons_[i].reset(
                    elemInfo_,
                    valid,
                    valid ? charaIds[i] : 0);
            }

            foreach (var x in stateRoot_) {
                x.SetActive (false);
            }
            // Only the panel for the current status stays visible.
            stateRoot_ [(int)elemInfo.data.Status].SetActive (true);

            // An empty id list clears every combo row.
            comboView_.reset (elemInfo_, new uint[0]);

            // Called with true at the end of every reset.
            setDontFree(true);
        }

        //----------------------------------------

        public override void update(float dt)
        {
            base.update(dt);

            var charaIds = elemInfo_.assignedChara;
            for (var i=0; i<charaIcons_.Length; ++i) {
                var valid = (i < charaIds.Length);
                if (!valid)
                    continue;

                // Icons are interactable only while this row is selected and the task is Ready,
                // which also gates tap-to-unassign.
                charaIcons_[i].update (dt,
                    charaIds [i],
                    elemInfo_.goodCharaApt [i],
                    elemInfo_.isSelected,
                    elemInfo_.isSelected && elemInfo_.data.Status == UserData.ArbeitData.TaskData.StatusType.Ready);
            }

            var endAt = elemInfo_.data.EndAt;
            if (elemInfo_.data.Status == UserData.ArbeitData.TaskData.StatusType.Ongoing)
            {
                // Remaining time is EndAt minus the server clock, clamped at 0; e.g. EndAt 1000
                // with the clock at 1030 shows "0". In other states the label is left as it is.
                remainLbl_.text = string.Empty + Math.Max(0, endAt - Timer.ServerClock.CurrentUTS);
            }

            resultView_.update(elemInfo_);

            // Unselected rows pass an empty list, which hides all of their combo rows.
            comboView_.update (dt, elemInfo_.isSelected ? elemInfo_.assignedChara : new uint[0]);

            if (_lastSelected != elemInfo_.isSelected) {
                _lastSelected = elemInfo_.isSelected;
                if (_lastSelected) {
                    // Moving the newly selected row to the last sibling draws it above
                    // neighbouring rows.
                    rectTransform.SetAsLastSibling ();
                }
            }
        }

        //----------------------------------------

        public override void firstInitialize(PlaceableScrollHolder.SlidableDirectionType slidableDirection, ManagerRoot texMngr)
        {
            base.firstInitialize(slidableDirection, texMngr);

            for (int i=0; i<charaIcons_.Length; ++i)
            {
                // Copy of the loop index so that each lambda keeps its own slot.
                var capI = i;
                charaIcons_[capI].setup(texMngr, () =>
                    {
                        // unassignByIdx shifts later characters forward and returns 0 for an empty
                        // slot, in which case nothing is reported.
                        var charaId = elemInfo_.unassignByIdx(capI);
                        if (charaId != 0) {
                            ((ScrollHolder)Parent).onCharaUnassigned(charaId);
                        }
                    });
            }
        }

        //======================================== 

        protected override PlaceableScrollHolder.HoldingModeType HoldingMode
        {
            get
            { 
                // Holding a row selects it only when the row is editable and not yet selected;
                // otherwise holding leaves the selection unchanged.
                if (elemInfo_ != null &&
                    elemInfo_.isEditable &&
                    !elemInfo_.isSelected)
                {
                    return PlaceableScrollHolder.HoldingModeType.Select;
                }

                return PlaceableScrollHolder.HoldingModeType.NoChange;
            }
        }

        protected override void onHoldingBegin()
        {
            // On a selected row, holding an icon halts the scroll list's control instead of
            // starting the row's own hold handling.
            if (isAnyIconHolded()) {
                Parent.haltControl();
            } else {
                base.onHoldingBegin();
            }
        }

        //========================================

        void refreshIconPacks(float dt, bool isReset)
        {
            var charaIds = elemInfo_.assignedChara;
            for (var i=0; i<charaIcons_.Length; ++i) {
                var valid = (i < charaIds.Length);

                if (isReset) {
                    charaIcons_ [i].reset (elemInfo_, valid, valid ? charaIds [i] : 0);
                } else {
                    if (!valid) continue;

                    charaIcons_ [i].update (
                        dt, 
                        charaIds [i], 
                        elemInfo_.goodCharaApt [i], 
                        elemInfo_.isSelected, 
                        elemInfo_.isSelected && elemInfo_.data.Status == UserData.ArbeitData.TaskData.StatusType.Ready);
                }
            }
        }

        bool isAnyIconHolded()
        {
            // Icons on rows that are not selected are never interactable, so those rows are
            // skipped.
            if (!elemInfo_.isSelected) {
                return false;
            }

            foreach (var x in charaIcons_) {
                if (x.IsHolded) {
                    return true;
                }
            }

            return false;
        }
    }
}
