/*
 * Shows one page of a paging party list with three member slots, lets the player reorder slots by
 * dragging, and auto-suggests gear for chosen members. firstInitialize builds the three ElemMember
 * slots, registers them with the drag manager and wires the suggest buttons. reset and refresh
 * bind the slots to a party index, and oldMember_ keeps the characters last shown so that refresh
 * rebuilds only the slots that changed. When a drag ends, the new slot order is written through
 * PartyEditManager and every slot is rebuilt. A suggest click strips the chosen members' gear,
 * picks new weapons and equipment by ranked score within each character's cost budget, and applies
 * them as a preview; a confirm window then either sends the changes to the server or puts the old
 * gear back.
 */
using Common;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using Common.Helper;
using UniRx;

namespace Pages.Frame.PartyTop.PartyHolder
{
    /// <summary>
    /// firstInitialize must run before the slot-handling methods do useful work. Until it runs,
    /// elemMember_ is null and the null guards in reset, update, needMemberRefresh and
    /// oldMemberUpdate skip all slot work.
    /// </summary>
    public class Elem : Sub.UI.PagingScrollHolder.ElementBase<ElemInfo>
    {
        /// <summary>
        /// Its alpha follows the position visibility rate passed to setPotisionVisRate, so the
        /// whole page fades with its scroll position.
        /// </summary>
        [SerializeField] CanvasGroup tanspRoot_;
        [SerializeField] RectTransform memberBaseRT_;
        [SerializeField] ElemMember elemPrefab_;
        /// <summary>
        /// Active only when the SuggestTarget option is 0; otherwise the per-slot buttons under
        /// suggestBtns_ are shown in its place.
        /// </summary>
        [SerializeField] UI.UIButtonEx allSuggestBtn_;
        [SerializeField] GameObject suggestBtns_;
        /// <summary>
        /// Indexed 0 to MEMBER_MAX - 1 throughout, so it must hold at least three buttons. Each
        /// button is shown only while its slot has a character.
        /// </summary>
        [SerializeField] UI.UIButtonEx[] suggestBtn_;
        [SerializeField] Pages.Frame.PartyTop.SuggestConfirmWin.Body suggestConfirmPrefab_;
        /// <summary>
        /// Its object list order is the slot order: after a drag, entry i is written to party slot
        /// i.
        /// </summary>
        [SerializeField] DragMoveManager dragManager_;
        /// <summary>
        /// Raycasts to the member area are cut off for as long as any suggest button is held, and
        /// are restored on the first frame that none is held.
        /// </summary>
        [SerializeField] UI.UIImageEx memberCollider_;
        /// <summary>
        /// The slot count. Every per-slot array and the fixed three-element masks in the button
        /// listeners depend on it.
        /// </summary>
        const int MEMBER_MAX = 3;
        /// <summary>
        /// Slot views in display order. After a drag this array is replaced by the drag manager's
        /// order, so index i always matches party slot i.
        /// </summary>
        ElemMember[] elemMember_ = null;
        UserData.PlayerParty.Mode partyType_;
        int partyIdx_;
        /// <summary>
        /// The character each slot showed at its last rebind. needMemberRefresh compares Ids
        /// against it to decide which slots to rebuild.
        /// </summary>
        UserData.Chara[] oldMember_ = null;
        /// <summary>
        /// Read from the option parameters in firstInitialize. The initial true values take effect
        /// only until then.
        /// </summary>
        bool isAllSuggest_ = true, isViewSuggestWin_ = true, isContainOtherEquipping_ = true;
        /// <summary>
        /// Set when a suggest button press begins and cleared when it ends. update ORs these flags
        /// every frame.
        /// </summary>
        bool allSuggestBtnPressed_ = false;
        bool[] suggestBtnPressed_ = new bool[MEMBER_MAX];
        /// <summary>
        /// The in-room state from the previous frame. It is used to detect the frame on which the
        /// player leaves the room.
        /// </summary>
        bool oldIsInRoom_ = false;
        private BattleRoom.BattleRoomController BRCtrl { get { return BattleRoom.BattleRoomController.Instance; } }
        public DragMoveManager DragManager
        {
            get
            {
                return dragManager_;
            }
        }

        /// <summary>
        /// The base reset runs first, so Parent and elemInfo_ are in place before the slots rebind
        /// to the new party index. Each suggest button's visibility follows whether its slot now
        /// holds a character.
        /// </summary>
        public override void reset(Sub.UI.FastScrollHolder.HolderBaseT<ElemInfo> parent, ElemInfo elemInfo)
        {
            base.reset(parent, elemInfo);

            dragManager_.setParentHolder(parent as ScrollHolder);

            partyType_ = elemInfo.partyType;
            partyIdx_ = elemInfo.partyIdx;
            if (elemMember_ != null)
            {
                for (int i = 0; i < elemMember_.Length; ++i)
                {
                    elemMember_[i].reset(partyIdx_, i, elemInfo.isFullScreen);
                    suggestBtn_[i].gameObject.SetActive(elemMember_[i].CharaData != null);
                }
            }
            // oldMember_ is allocated on the first reset and then refilled from the slots, so that
            // a later refresh compares against what this reset displayed.
            if (oldMember_ == null)
                oldMember_ = new UserData.Chara[MEMBER_MAX];
            oldMemberUpdate();
        }

        /// <summary>
        /// The drag callbacks are assigned before any slot is registered. The slots are then
        /// created under memberBaseRT_, and the option values decide which set of suggest buttons
        /// is visible.
        /// </summary>
        public override void firstInitialize(TexClusterForImage.ManagerRoot texClusterManager)
        {
            base.firstInitialize(texClusterManager);

            dragManager_.setup();
            dragManager_.DragCheckCallback = dragCheck;
            dragManager_.ExchangeCheckCallback = exchangeCheck;
            dragManager_.DragEndCallback = updateSlotContents;
            
            elemMember_ = new ElemMember[MEMBER_MAX];
            for (int i = 0; i < elemMember_.Length; ++i)
            {
                elemMember_[i] = Instantiate(elemPrefab_, memberBaseRT_, false);
                elemMember_[i].gameObject.SetActive(true);
                elemMember_[i].rectTransform.localScale = Vector3.one;
                // Slots are spaced 220 units apart, starting at x = -342. For i = 0, 1 and 2 this
                // gives -342, -122 and 98.
                elemMember_[i].rectTransform.localPosition = new Vector3(-342 + i * 220, 0f, 0f);
                elemMember_[i].firstInitialize(texClusterManager, this);
                // The order of registration sets the initial order of the drag list, which matches
                // the slot index.
                dragManager_.addDagObject(elemMember_[i].DragMove);
            }

            var optionParam = global::Config.OptionParameters.Instance;

            // A SuggestTarget of 0 selects the single all-members button. Any other value selects
            // the per-slot buttons.
            isAllSuggest_ = optionParam.SuggestTarget.Value == 0;
            isContainOtherEquipping_ = optionParam.IsSuggestSearchInEquip.Value;
            isViewSuggestWin_ = optionParam.IsSuggestConfirm.Value;

            allSuggestBtn_.gameObject.SetActive(isAllSuggest_);
            suggestBtns_.SetActive(!isAllSuggest_);
            
            // Each per-slot button passes a mask with exactly one true entry, so only that slot's
            // gear is replaced. The all button passes a mask with every entry true.
            suggestBtn_[0].onClick.AddListener(() =>
            {
                onClickSuggestBtn(new bool[MEMBER_MAX] { true, false, false });
            });
            suggestBtn_[1].onClick.AddListener(() =>
            {
                onClickSuggestBtn(new bool[MEMBER_MAX] { false, true, false });
            });
            suggestBtn_[2].onClick.AddListener(() =>
            {
                onClickSuggestBtn(new bool[MEMBER_MAX] { false, false, true });
            });
            allSuggestBtn_.onClick.AddListener(() =>
            {
                onClickSuggestBtn(new bool[MEMBER_MAX] {true, true, true });
            });
            // idx copies i for each lambda. A C# for loop shares one variable across iterations,
            // so without the copy every listener would read i after the loop ends, which is 3 and
            // past the end of the array.
            for (int i = 0; i < MEMBER_MAX; ++i)
            {
                int idx = i;
                suggestBtn_[i].OnPressedBegin.AddListener(() =>
                {
                    suggestBtnPressed_[idx] = true;
                });
            }
            allSuggestBtn_.OnPressedBegin.AddListener(() => {
                allSuggestBtnPressed_ = true;
            });
            for (int i = 0; i < MEMBER_MAX; ++i)
            {
                int idx = i;
                suggestBtn_[i].OnPressedEnd.AddListener(() =>
                {
                    suggestBtnPressed_[idx] = false;
                });
            }
            allSuggestBtn_.OnPressedEnd.AddListener(() => {
                allSuggestBtnPressed_ = false;
            });
        }

        /// <summary>
        /// Runs each frame. It advances every slot, blocks scrolling and member input while a
        /// suggest button is held, and ends any drag once the player leaves the battle room.
        /// </summary>
        public override void update(float deltaT)
        {
            if (elemMember_ != null)
            {
                for (int i = 0; i < elemMember_.Length; ++i)
                {
                    elemMember_[i].update();
                }
            }

            System.Func<bool> isAnyPressingCheck = () =>
            {
                var ret = allSuggestBtnPressed_;
                for(int i = 0; i < MEMBER_MAX; ++i)
                {
                    ret |= suggestBtnPressed_[i];
                }
                return ret;
            };

            // While any press flag is set, the parent scroll holder's control is halted on every
            // frame.
            if (isAnyPressingCheck())
            {
                Parent.haltControl();
                memberCollider_.ForceCutoffRaycast = true;
            }
            else
            {
                memberCollider_.ForceCutoffRaycast = false;
            }

            // A drag in progress is force-ended only on the frame where IsInRoom goes from true to
            // false. While either singleton is missing, oldIsInRoom_ keeps its last value.
            if (BRCtrl != null && BRCtrl.Syncr != null)
            {
                if (oldIsInRoom_ && !BRCtrl.Syncr.IsInRoom)
                {
                    dragManager_.forceDragEnd();
                }

                oldIsInRoom_ = BRCtrl.Syncr.IsInRoom;
            }
        }

        /// <summary>
        /// slotIndex must be 0 to MEMBER_MAX - 1. The button shows only if that slot holds a
        /// character.
        /// </summary>
        public void resetSuggestBtn(int slotIndex)
        {
            suggestBtn_[slotIndex].gameObject.SetActive(elemMember_[slotIndex].CharaData != null);
        }

        /// <summary>
        /// Rebuilds only the slots whose character changed, using the partyIndex argument rather
        /// than the stored partyIdx_. For example, if slot 1 showed Id 5 and still shows Id 5, it
        /// is skipped; if it is now empty, it is rebuilt.
        /// </summary>
        public void refresh(int partyIndex)
        {
            for (int i = 0; i < elemMember_.Length; ++i)
            {
                if (needMemberRefresh(i))
                {
                    elemMember_[i].resetBtnAnim();
                    elemMember_[i].reset(partyIndex, i, elemInfo_.isFullScreen);
                    suggestBtn_[i].gameObject.SetActive(elemMember_[i].CharaData != null);
                }
            }
            oldMemberUpdate();
        }

        /// <summary>
        /// Asks the parent scroll holder, so a drag on any page blocks drop handling and suggest
        /// clicks here.
        /// </summary>
        public bool isAnyDragging()
        {
            return (Parent as ScrollHolder).isAnyDragging();
        }


        /// <summary>
        /// Returns false only when both the cached and the current character exist and share an Id.
        /// A slot that was empty and is still empty counts as changed and is rebuilt.
        /// </summary>
        bool needMemberRefresh(int i)
        {
            if (elemMember_ == null)
                return false;

            if (elemMember_[i] != null && oldMember_[i] != null && elemMember_[i].CharaData != null && oldMember_[i] != null && elemMember_[i].CharaData.Id == oldMember_[i].Id)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Rebuilds every slot against the stored partyIdx_ with no change check, then re-snapshots
        /// oldMember_.
        /// </summary>
        void partyRefresh()
        {
            if (elemMember_ != null)
            {
                for (int i = 0; i < elemMember_.Length; ++i)
                {
                    elemMember_[i].reset(partyIdx_, i, elemInfo_.isFullScreen);
                    suggestBtn_[i].gameObject.SetActive(elemMember_[i].CharaData != null);
                }
            }
            oldMemberUpdate();
        }

        /// <summary>
        /// Copies each slot's current CharaData into oldMember_. It does nothing before
        /// firstInitialize or after OnDestroy.
        /// </summary>
        void oldMemberUpdate()
        {
            if (elemMember_ == null || oldMember_ == null)
                return;

            for (int i = 0; i < elemMember_.Length; ++i)
            {
                oldMember_[i] = elemMember_[i].CharaData;
            }
        }

        /// <summary>
        /// Rejects a drag that starts on a slot whose PlayerSetting has no character, so empty
        /// slots cannot be dragged. A target that is not an ElemMember is allowed.
        /// </summary>
        bool dragCheck(DragMoveObject current)
        {
            var beforeMember = current.Target.GetComponent<ElemMember>();
            if (null != beforeMember && beforeMember.PlayerSetting.Character == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Allows a swap only when the dragged object is an ElemMember and the slot under it holds
        /// a character and is not already moving.
        /// </summary>
        bool exchangeCheck(GameObject current, GameObject target)
        {
            var beforeMember = current.GetComponent<ElemMember>();
            var afterMember = target.GetComponent<ElemMember>();
            if (null == beforeMember || afterMember.PlayerSetting == null || afterMember.PlayerSetting.Character == null)
            {
                return false;
            }
            // 移動中なら入れ替え出来ない
            if (afterMember.DragMove.IsMove)
            {
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Called when a drag ends. It does nothing while any drag in the scroll holder is still
        /// active, so the party is written only once everything has settled.
        /// </summary>
        void updateSlotContents()
        {
            if (dragManager_ == null)
                return;

            if (isAnyDragging())
                return;

            // The list comes back in its post-drag order. Writing entry i to slot i stores the new
            // arrangement through PartyEditManager, and each write's callback ends that slot's
            // drag.
            List<ElemMember> dragList = dragManager_.getObjectList<ElemMember>();
            for (int i = 0; i < dragList.Count; ++i)
            {
                // ii copies i for the same reason as idx in firstInitialize: the callback must see
                // this iteration's index.
                var ii = i;
                PartyEditManager.Instance.setPartySlot(partyType_,partyIdx_, i, dragList[i].PlayerSetting, () =>
                {
                    dragList[ii].DragMove.forceDragEnd();
                });
            }
            if (dragList.Count > 0)
            {
                // Adopting the dragged order keeps elemMember_[i] aligned with party slot i. An
                // empty list keeps the previous array.
                elemMember_ = dragList.ToArray();
            }
            
            partyRefresh();
        }

        /// <summary>
        /// Passes the rate to the base class, then also uses it as the alpha of tanspRoot_.
        /// </summary>
        protected override void setPotisionVisRate(float positionVisRate)
        {
            base.setPotisionVisRate(positionVisRate);
            tanspRoot_.alpha = positionVisRate;
        }



        /// <summary>
        /// Nulling both arrays makes the null guards in update, reset and oldMemberUpdate skip any
        /// later call.
        /// </summary>
        void OnDestroy()
        {
            elemMember_ = null;
            oldMember_ = null;
        }

        /// <summary>
        /// changeEquipment is a per-slot mask; a slot whose entry is false, or which is empty,
        /// keeps its gear. The gear change is applied to the characters at once as a preview, and
        /// the confirm window's two callbacks either commit it or undo it.
        /// </summary>
        void onClickSuggestBtn(bool[] changeEquipment)
        {
            if (isAnyDragging())
                return;

            Sound.Player.playSE("button_positive");

            var seriesChange = SuggestConfirmWin.Body.SeriesChange.None;
            var wt = Weapon_BaseTableAccessor.Instance;
            // Parallel per-slot arrays. old* hold the gear worn before the click, for undo. new*
            // hold the picks. *Chara hold the other character each pick was taken from, or null.
            var oldParam = new CalcCharacterParameter[MEMBER_MAX];
            var newParam = new CalcCharacterParameter[MEMBER_MAX];
            var oldWepL = new UserData.Wep[MEMBER_MAX];
            var oldWepS = new UserData.Wep[MEMBER_MAX];
            var oldEquA = new UserData.Equip[MEMBER_MAX];
            var oldEquL = new UserData.Equip[MEMBER_MAX];
            var newWepL = new UserData.Wep[MEMBER_MAX];
            var newWepS = new UserData.Wep[MEMBER_MAX];
            var newEquA = new UserData.Equip[MEMBER_MAX];
            var newEquL = new UserData.Equip[MEMBER_MAX];
            var wepLChara = new UserData.Chara[MEMBER_MAX];
            var wepSChara = new UserData.Chara[MEMBER_MAX];
            var equAChara = new UserData.Chara[MEMBER_MAX];
            var equLChara = new UserData.Chara[MEMBER_MAX];

            // Every selected member is stripped before any search starts, so the second pass
            // searches against the stripped state rather than the old loadout.
            for (int i = 0; i < MEMBER_MAX; ++i)
            {
                var chara = elemMember_[i].CharaData;
                if (chara == null || !changeEquipment[i])
                    continue;
                oldParam[i] = new CalcCharacterParameter(chara);
                oldWepL[i] = chara.WepLong;
                oldWepS[i] = chara.WepShort;
                oldEquA[i] = chara.ArmEquip;
                oldEquL[i] = chara.LegEquip;
                chara.setArma(null, null, null, null, false);
            }

            for (int i = 0; i < MEMBER_MAX; ++i)
            {
                var member = elemMember_[i];
                var chara = member.CharaData;
                if (chara == null || !changeEquipment[i])
                    continue;

                // The character's level cost is the budget. Each pick lowers it, so later picks
                // must fit what is left. Picks are made in the order long weapon, short weapon,
                // arm, leg. For example, with a budget of 100 and a long weapon costing 40, the
                // short weapon search allows at most 60; a short weapon costing 30 then leaves 30
                // for the arm search.
                int restCost = chara.LvData.Cost;

                // Passing newWepL as the exclusion list stops an item already picked for an
                // earlier slot in this click from being picked again. The null checks below cover
                // a slot for which nothing fits.
                long wepLUid = findWep(Weapon_BaseTableAccessor.Category.Long, newWepL, chara.Id, restCost);
                newWepL[i] = UserStatus.Instance.weaponList.getUnique(wepLUid, false);
                // If another character wears the pick, it is taken off them here, and that
                // character is recorded for the undo path and the server update.
                wepLChara[i] = findEquipChara(newWepL[i]);
                wepLChara[i]?.setWepLong(null, false);
                if (newWepL[i] != null)
                    restCost -= newWepL[i].LvData.Cost;

                long wepSUid = findWep(Weapon_BaseTableAccessor.Category.Short, newWepS, chara.Id, restCost);
                newWepS[i] = UserStatus.Instance.weaponList.getUnique(wepSUid, false);
                wepSChara[i] = findEquipChara(newWepS[i]);
                wepSChara[i]?.setWepShort(null, false);
                if (newWepS[i] != null)
                    restCost -= newWepS[i].LvData.Cost;

                long equAUid = findEqu(Equipment_BaseTableAccessor.Category.Arm, newEquA, chara.Id, restCost);
                newEquA[i] = UserStatus.Instance.equipmentList.getUnique(equAUid, false);
                equAChara[i] = findEquipChara(newEquA[i]);
                equAChara[i]?.setArmEquip(null, false);
                if (newEquA[i] != null)
                    restCost -= newEquA[i].LvData.Cost;

                long equLUid = findEqu(Equipment_BaseTableAccessor.Category.Leg, newEquL, chara.Id, restCost);
                newEquL[i] = UserStatus.Instance.equipmentList.getUnique(equLUid, false);
                equLChara[i] = findEquipChara(newEquL[i]);
                equLChara[i]?.setLegEquip(null, false);
                if (newEquL[i] != null)
                    restCost -= newEquL[i].LvData.Cost;

                // The new stats are computed from the picks before they are applied, for
                // comparison with oldParam below.
                newParam[i] = new CalcCharacterParameter(chara, newEquA[i], newEquL[i], newWepS[i], newWepL[i]);
                var charaTable = Chara_BaseTableAccessor.Instance;

                // Each pick is applied and then its source is checked, so a small icon of the
                // character it came from can be shown on the slot.
                chara.setWepLong(newWepL[i], false);
                showEquipIcon(i, chara, wepLChara[i], oldParam, newWepL[i]?.Id, newWepL[i]?.UniqueId,
                    (p) => p?.setting.wepL?.Id, (p) => p?.setting.wepL?.UniqueId,
                    (id) =>
                    {
                        member.WepLEquipIcon.gameObject.SetActive(true);
                        member.WepLEquipIcon.load(charaTable.getMiniIcon(id), charaTable.getMiniIcon(id));
                    });

                chara.setWepShort(newWepS[i], false);
                showEquipIcon(i, chara, wepSChara[i], oldParam, newWepS[i]?.Id, newWepS[i]?.UniqueId,
                    (p) => p?.setting.wepS?.Id, (p) => p?.setting.wepS?.UniqueId,
                    (id) =>
                    {
                        member.WepSEquipIcon.gameObject.SetActive(true);
                        member.WepSEquipIcon.load(charaTable.getMiniIcon(id), charaTable.getMiniIcon(id));
                    });

                chara.setArmEquip(newEquA[i], false);
                showEquipIcon(i, chara, equAChara[i], oldParam, newEquA[i]?.Id, newEquA[i]?.UniqueId,
                    (p) => p?.setting.equA?.Id, (p) => p?.setting.equA?.UniqueId,
                    (id) =>
                    {
                        member.EquAEquipIcon.gameObject.SetActive(true);
                        member.EquAEquipIcon.load(charaTable.getMiniIcon(id), charaTable.getMiniIcon(id));
                    });

                chara.setLegEquip(newEquL[i], false);
                showEquipIcon(i, chara, equLChara[i], oldParam, newEquL[i]?.Id, newEquL[i]?.UniqueId,
                    (p) => p?.setting.equL?.Id, (p) => p?.setting.equL?.UniqueId,
                    (id) =>
                    {
                        member.EquLEquipIcon.gameObject.SetActive(true);
                        member.EquLEquipIcon.load(charaTable.getMiniIcon(id), charaTable.getMiniIcon(id));
                    });

                // A stat effect is turned on only when that stat's total rises. Equal or lower
                // totals leave it off.
                if (newParam[i].LAtk.Total > oldParam[i].LAtk.Total)
                    member.LAtkEffect.SetActive(true);
                if (newParam[i].SAtk.Total > oldParam[i].SAtk.Total)
                    member.SAtkEffect.SetActive(true);
                if (newParam[i].Hp.Total > oldParam[i].Hp.Total)
                    member.HpEffect.SetActive(true);
                if (newParam[i].Def.Total > oldParam[i].Def.Total)
                    member.DefEffect.SetActive(true);
                if (newParam[i].Spd.Total > oldParam[i].Spd.Total)
                    member.SpdEffect.SetActive(true);

                // Series changes are merged across slots. The first slot whose series differs sets
                // AtoS if its old series was the default value, or StoA otherwise; any later
                // differing slot turns the result into Other. For example, slot 0 going from
                // default to some series gives AtoS, and a second differing slot then gives Other.
                var oldSeries = wt.getArmaSeries(oldWepL[i].Id);
                var newSeries = (newWepL[i] == null) ? chara.ArmaSeries : wt.getArmaSeries(newWepL[i].Id);
                switch (seriesChange)
                {
                    case SuggestConfirmWin.Body.SeriesChange.None:
                        if (oldSeries != newSeries)
                        {
                            seriesChange = (oldSeries == default(Armament_SeriesTableAccessor.Series)) ?
                                SuggestConfirmWin.Body.SeriesChange.AtoS : SuggestConfirmWin.Body.SeriesChange.StoA;
                        }
                        break;
                    case SuggestConfirmWin.Body.SeriesChange.AtoS:
                    case SuggestConfirmWin.Body.SeriesChange.StoA:
                        if (oldSeries != newSeries)
                        {
                            seriesChange = SuggestConfirmWin.Body.SeriesChange.Other;
                        }
                        break;
                    case SuggestConfirmWin.Body.SeriesChange.Other:
                        break;
                }
            }

            // True if any pick was taken from another character. It is passed to the confirm
            // window and adds a second line to the toast.
            bool isOtherEquipping = wepLChara.Any((x) => x != null)
                                    || wepSChara.Any((x) => x != null)
                                    || equAChara.Any((x) => x != null)
                                    || equLChara.Any((x) => x != null);

            // The window goes under the first full-screen root when this page is full screen, and
            // under the frame page window root otherwise.
            var confirmWin = Instantiate(suggestConfirmPrefab_, (elemInfo_.isFullScreen) ?
                                                                Common.FullscreenWindow.RootFrame.AllRoots.FirstOrDefault().rectTransform : FramePageController.WindowRoot);

            // Hides the window and destroys it on the first value the hide stream sends. The
            // subscription disposes itself there.
            System.Action confirmClose = () =>
            {
                System.IDisposable handle = null;
                handle = confirmWin.hide().Subscribe(_ =>
                {
                    handle.Dispose(); handle = null;
                    Destroy(confirmWin.gameObject);
                });
            };

            // Clears every preview effect and mini icon on all slots. Both confirm callbacks run
            // it first.
            System.Action allOff = () =>
            {
                for (int i = 0; i < MEMBER_MAX; ++i)
                {
                    elemMember_[i]?.LAtkEffect.SetActive(false);
                    elemMember_[i]?.SAtkEffect.SetActive(false);
                    elemMember_[i]?.HpEffect.SetActive(false);
                    elemMember_[i]?.SpdEffect.SetActive(false);
                    elemMember_[i]?.DefEffect.SetActive(false);
                    elemMember_[i]?.WepLEquipIcon.gameObject.SetActive(false);
                    elemMember_[i]?.WepSEquipIcon.gameObject.SetActive(false);
                    elemMember_[i]?.EquAEquipIcon.gameObject.SetActive(false);
                    elemMember_[i]?.EquLEquipIcon.gameObject.SetActive(false);
                }
            };

            // The confirm path sends each selected member, and every character that lost an item
            // to them, to the server. It then closes the window, shows a toast (with an extra line
            // when others lost gear), and shows a snackbar if any series changed.
            confirmWin.setup(() =>
            {
                allOff();

                for (int i = 0; i < MEMBER_MAX; ++i)
                {
                    if (!changeEquipment[i])
                        continue;
                    refreshServerCharaData(elemMember_[i]?.CharaData);
                    refreshServerCharaData(wepLChara[i]);
                    refreshServerCharaData(wepSChara[i]);
                    refreshServerCharaData(equAChara[i]);
                    refreshServerCharaData(equLChara[i]);
                }

                confirmClose();

                Common.Toast.Root.show(Common.Toast.Mode.Normal, string.Format("{0}{1}", Configs.getMessageStr("P_PARTYTOP_MSG_SUGGEST_DONE"),
                    (!isOtherEquipping) ? string.Empty :
                    System.Environment.NewLine + Configs.getMessageStr("P_PARTYTOP_MSG_SUGGEST_DONE_OTHER_OFF")), false);

                if (seriesChange != SuggestConfirmWin.Body.SeriesChange.None)
                {
                    Common.Snackbar.Root.show(Configs.getMessageStr("SYSTEM_MSG_ARMA_SERIES_CHANGED"), false);
                }
            },
            () =>
            {
                allOff();
                for (int i = 0; i < MEMBER_MAX; ++i)
                {
                    int oldNo = -1;
                    for (int j = 0; j < MEMBER_MAX; ++j)
                    {
                        if (elemMember_[i]?.CharaData?.Id == oldParam[j]?.setting?.chara.Id)
                        {
                            oldNo = j;
                            break;
                        }
                    }
                    if (oldNo < 0)
                        continue;
                    elemMember_[i]?.CharaData?.setArma(oldWepL[oldNo], oldWepS[oldNo], oldEquA[oldNo], oldEquL[oldNo], false);
                    wepLChara[i]?.setWepLong(newWepL[i], false);
                    wepSChara[i]?.setWepShort(newWepS[i], false);
                    equAChara[i]?.setArmEquip(newEquA[i], false);
                    equLChara[i]?.setLegEquip(newEquL[i], false);
                }

                confirmClose();
            });
            confirmWin.show(isViewSuggestWin_, isOtherEquipping, seriesChange);
        }

        /// <summary>
        /// Shows on a slot the mini icon of the character a new item came from. If the item came
        /// from no other character (or from the same one) and its id or uid equals the slot's old
        /// one, nothing is shown. For example, a different copy of the same weapon id counts as
        /// unchanged. If the item came from another character, that character's icon is shown.
        /// Otherwise the other selected slots' old loadouts are searched for a match on both id and
        /// uid.
        /// </summary>
        void showEquipIcon(int slot, UserData.Chara chara, UserData.Chara equipChara, CalcCharacterParameter[] oldParam,
                           uint? newId, long? newUid,
                           System.Func<CalcCharacterParameter, uint?> oldIdGetter, System.Func<CalcCharacterParameter, long?> oldUidGetter,
                           System.Action<uint> showIcon)
        {
            if (equipChara == null || equipChara.Id == chara.Id)
            {
                if (newId == oldIdGetter(oldParam[slot]) || newUid == oldUidGetter(oldParam[slot]))
                    return;
            }

            if (equipChara != null)
            {
                showIcon(equipChara.Id);
                return;
            }

            for (int j = 0; j < MEMBER_MAX; ++j)
            {
                if (j == slot || oldParam[j] == null)
                    continue;
                if (newId == oldIdGetter(oldParam[j]) && newUid == oldUidGetter(oldParam[j]))
                {
                    showIcon(oldParam[j].setting.chara.Id);
                }
            }
        }

        /// <summary>
        /// Sends one character's full loadout to the unit modify API. Character, costume and
        /// accessory ids are turned into catalog string keys, and an accessory id of 0 becomes an
        /// empty string. The call's result is subscribed to but ignored.
        /// </summary>
        void refreshServerCharaData(UserData.Chara chara)
        {
            if (chara == null)
                return;
            var ct = CatalogTableAccessor.Instance;
            System.Func<uint, string> calcStrKey = (uint id) =>
            {
                return id > 0 ? ct.getKeyFromHash(id) : string.Empty;
            };
            var partamKv = new Dictionary<string, object>();
            partamKv.Add("unit_id", ct.getKeyFromHash(chara.Id));
            partamKv.Add("combat_weapon_number", chara.WepShort.UniqueId);
            partamKv.Add("shooting_weapon_number", chara.WepLong.UniqueId);
            partamKv.Add("arm_number", chara.ArmEquip.UniqueId);
            partamKv.Add("leg_number", chara.LegEquip.UniqueId);
            partamKv.Add("costume_id", ct.getKeyFromHash(chara.CostumeId));
            partamKv.Add("accessory_ids", chara.AcsSlots.Select((i) => calcStrKey(i)).ToArray());
            WebApi.Caller.api_unit_modify(partamKv, null, false).Subscribe();
        }

        /// <summary>
        /// Picks the best weapon uid for a character, or returns 0 when nothing qualifies. A
        /// candidate must be in the requested category and share the character's arma series. It
        /// must be either general (actress id 0) or match the character's actress, cost no more
        /// than maxCost, and not already be in except. When the option excludes gear held by
        /// others, only candidates with a cid of 0 remain.
        /// </summary>
        long findWep(Weapon_BaseTableAccessor.Category cat, UserData.Wep[] except, uint charaId, int maxCost)
        {
            var wt = Weapon_BaseTableAccessor.Instance;
            var ct = Chara_BaseTableAccessor.Instance;

            var stockWeps = UserStatus.Instance.weaponList.findAll(
                            (x) => wt.get(x.Value.Id).category == cat
                                && ct.getArmaSeriesId(charaId) == wt.getArmaSeriesId(x.Value.Id)
                                && (wt.getActressId(x.Value.Id) == 0 || (wt.getActressId(x.Value.Id) != 0 && ct.getActressId(charaId) == wt.getActressId(x.Value.Id)))
                                && wt.getCost(x.Value.Id) <= maxCost
                                    && ((except != null) ? !except.Contains(x.Value) : (true))
                                );

            var stockWepPoints = stockWeps.Select((x) => new CalcSuggestPoint(x, charaId))
                                            .Where((x) => !isContainOtherEquipping_ ? (x.cid == 0): (true)).ToList();
            // Tie-breakers are applied in order: higher points, personal items first, higher
            // rarity, higher kit rarity, unequipped first, then lower uid first. The first element
            // after sorting is the pick.
            System.Func<CalcSuggestPoint, CalcSuggestPoint, int>[] compList = new System.Func<CalcSuggestPoint, CalcSuggestPoint, int>[] {
                pointOrder,
                personalWeaponOrder,
                raritylOrder,
                kitRaritylOrder,
                equipmentOrder,
                oldOrder
            };
            stockWepPoints.Sort((x, y) => {
                return compCore(x, y, compList);
            });

            return (stockWepPoints.Count > 0) ? stockWepPoints[0].uid : (0);
        }

        /// <summary>
        /// The same selection as findWep, but over the equipment list, using the equipment table's
        /// actress ids for the personal tie-breaker.
        /// </summary>
        long findEqu(Equipment_BaseTableAccessor.Category cat, UserData.Equip[] except, uint charaId, int maxCost)
        {
            var et = Equipment_BaseTableAccessor.Instance;
            var ct = Chara_BaseTableAccessor.Instance;

            var stockEqus = UserStatus.Instance.equipmentList.findAll(
                            (x) => et.get(x.Value.Id).category == cat
                                && ct.getArmaSeriesId(charaId) == et.getArmaSeriesId(x.Value.Id)
                                && (et.getActressId(x.Value.Id) == 0 || (et.getActressId(x.Value.Id) != 0 && ct.getActressId(charaId) == et.getActressId(x.Value.Id)))
                                && et.getCost(x.Value.Id) <= maxCost
                                    && ((except != null) ? !except.Contains(x.Value) : (true))
                            );

            var stockEquPoints = stockEqus.Select((x) => new CalcSuggestPoint(x, charaId))
                                 .Where((x) => !isContainOtherEquipping_ ? (x.cid == 0): (true)).ToList();
            System.Func<CalcSuggestPoint, CalcSuggestPoint, int>[] compList = new System.Func<CalcSuggestPoint, CalcSuggestPoint, int>[] {
                    pointOrder,
                    personalEquipOrder,
                    raritylOrder,
                    kitRaritylOrder,
                    equipmentOrder,
                    oldOrder
            };
            stockEquPoints.Sort((x, y) => {
                return compCore(x, y, compList);
            });

            return (stockEquPoints.Count > 0) ? stockEquPoints[0].uid : (0);
        }

        /// <summary>
        /// Compares lexicographically: the first comparator that returns a non-zero value decides.
        /// A 0 result means the two are equal on every key.
        /// </summary>
        int compCore(CalcSuggestPoint x, CalcSuggestPoint y, System.Func<CalcSuggestPoint, CalcSuggestPoint, int>[] compList)
        {
            foreach (var comp in compList)
            {
                var ret = comp(x, y);
                if (ret != 0)
                {
                    return ret;
                }
            }
            return 0;
        }

        /// <summary>
        /// The lower uid sorts first. It is used as the final tie-breaker, so the result does not
        /// depend on list order.
        /// </summary>
        int oldOrder(CalcSuggestPoint x, CalcSuggestPoint y)
        {
            return (int)(x.uid - y.uid);
        }


        /// <summary>
        /// Unequipped candidates (cid 0) sort before candidates held by someone. Two of the same
        /// kind compare equal.
        /// </summary>
        int equipmentOrder(CalcSuggestPoint x, CalcSuggestPoint y)
        {
            if ((x.cid == 0 && y.cid == 0) || (x.cid != 0 && y.cid != 0))
            {
                return 0;
            }
            else if (x.cid == 0)
            {
                return -1;
            }
            else
            {
                return 1;
            }

        }

        /// <summary>
        /// The higher memoca rarity sum sorts first.
        /// </summary>
        int kitRaritylOrder(CalcSuggestPoint x, CalcSuggestPoint y)
        {
            return y.kitRarity - x.kitRarity;
        }

        /// <summary>
        /// The higher catalog rarity of the item id sorts first.
        /// </summary>
        int raritylOrder(CalcSuggestPoint x, CalcSuggestPoint y)
        {
            var ct = CatalogTableAccessor.Instance;
            return ct.get(y.id).rarity - ct.get(x.id).rarity;
        }

        /// <summary>
        /// The higher actress id sorts first. Because the filter lets through only 0 or the
        /// character's own actress id, any personal weapon ranks above every general one.
        /// </summary>
        int personalWeaponOrder(CalcSuggestPoint x, CalcSuggestPoint y)
        {
            var ct = Weapon_BaseTableAccessor.Instance;
            return (int)(ct.getActressId(y.id) - ct.getActressId(x.id));
        }

        /// <summary>
        /// The same personal-first ordering as personalWeaponOrder, read from the equipment table.
        /// </summary>
        int personalEquipOrder(CalcSuggestPoint x, CalcSuggestPoint y)
        {
            var ct = Equipment_BaseTableAccessor.Instance;
            return (int)(ct.getActressId(y.id) - ct.getActressId(x.id));
        }

        /// <summary>
        /// The higher score sorts first.
        /// </summary>
        int pointOrder(CalcSuggestPoint x, CalcSuggestPoint y)
        {
            return y.pts - x.pts;
        }

        /// <summary>
        /// Returns the first character wearing this exact copy, matched by uid in either weapon
        /// slot for a weapon or in either equipment slot for equipment. A null arma fails both type
        /// checks and returns null.
        /// </summary>
        UserData.Chara findEquipChara(UserData.Arma arma)
        {
            if (arma is UserData.Wep)
            {
                return UserStatus.Instance.characterList.FirstOrDefault(
                    (x) => x.Value.WepLong.UniqueId == arma.UniqueId || x.Value.WepShort.UniqueId == arma.UniqueId).Value;
            }
            if (arma is UserData.Equip)
            {
                return UserStatus.Instance.characterList.FirstOrDefault(
                    (x) => x.Value.ArmEquip.UniqueId == arma.UniqueId || x.Value.LegEquip.UniqueId == arma.UniqueId).Value;
            }
            return null;
        }

        /// <summary>
        /// A candidate's ranking data. pts is the score, id and uid identify the item, cid is the
        /// character currently wearing it (0 if none), and kitRarity is the sum of its memoca
        /// rarities.
        /// </summary>
        class CalcSuggestPoint
        {
            public int pts;
            public uint id;
            public long uid;
            public uint cid;
            public int kitRarity;

            /// <summary>
            /// These values are read from the defines table once, when the class is first used.
            /// They fill the bonus table below.
            /// </summary>
            static readonly int same_g = DefinesTableAccessor.Instance.suggestSameEquipmentAttr;
            static readonly int rev_g = DefinesTableAccessor.Instance.suggestReverseEquipmentAttr;
            static readonly int other_g = DefinesTableAccessor.Instance.suggestOtherEquipmentAttr;

            /// <summary>
            /// Equipment bonus indexed as [character good attribute][equipment attribute]. Matching
            /// pairs get same_g, the paired opposites (Thunder with Gravity, Fire with Ice) get rev_g,
            /// and everything else gets other_g. The none (0) and Normal rows get other_g
            /// throughout. Both indexes must be keys here, or the lookup throws.
            /// </summary>
            static Dictionary<byte, Dictionary<byte, int>> dressAttrTbl_g = new Dictionary<byte, Dictionary<byte, int>>()
            {
                {
                    (byte)0, new Dictionary<byte, int>(){
                        {(byte)0, other_g},{(byte)Attribute.Second.Thunder, other_g},{(byte)Attribute.Second.Gravity, other_g},{(byte)Attribute.Second.Fire, other_g},{(byte)Attribute.Second.Ice, other_g},{(byte)Attribute.Second.Light, other_g},{(byte)Attribute.Second.Collapse, other_g},{(byte)Attribute.Second.Theory, other_g},{(byte)Attribute.Second.Normal, other_g},
                    }
                },
                {
                    (byte)Attribute.Second.Thunder, new Dictionary<byte, int>(){
                        {(byte)0, other_g},{(byte)Attribute.Second.Thunder, same_g},{(byte)Attribute.Second.Gravity, rev_g},{(byte)Attribute.Second.Fire, other_g},{(byte)Attribute.Second.Ice, other_g},{(byte)Attribute.Second.Light, other_g},{(byte)Attribute.Second.Collapse, other_g},{(byte)Attribute.Second.Theory, other_g},{(byte)Attribute.Second.Normal, other_g},
                    }
                },
                {
                    (byte)Attribute.Second.Gravity, new Dictionary<byte, int>(){
                        {(byte)0, other_g},{(byte)Attribute.Second.Thunder, rev_g},{(byte)Attribute.Second.Gravity, same_g},{(byte)Attribute.Second.Fire, other_g},{(byte)Attribute.Second.Ice, other_g},{(byte)Attribute.Second.Light, other_g},{(byte)Attribute.Second.Collapse, other_g},{(byte)Attribute.Second.Theory, other_g},{(byte)Attribute.Second.Normal, other_g},
                    }
                },
                {
                    (byte)Attribute.Second.Fire, new Dictionary<byte, int>(){
                        {(byte)0, other_g},{(byte)Attribute.Second.Thunder, other_g},{(byte)Attribute.Second.Gravity, other_g},{(byte)Attribute.Second.Fire, same_g},{(byte)Attribute.Second.Ice, rev_g},{(byte)Attribute.Second.Light, other_g},{(byte)Attribute.Second.Collapse, other_g},{(byte)Attribute.Second.Theory, other_g},{(byte)Attribute.Second.Normal, other_g},
                    }
                },
                {
                    (byte)Attribute.Second.Ice, new Dictionary<byte, int>(){
                        {(byte)0, other_g},{(byte)Attribute.Second.Thunder, other_g},{(byte)Attribute.Second.Gravity, other_g},{(byte)Attribute.Second.Fire, rev_g},{(byte)Attribute.Second.Ice, same_g},{(byte)Attribute.Second.Light, other_g},{(byte)Attribute.Second.Collapse, other_g},{(byte)Attribute.Second.Theory, other_g},{(byte)Attribute.Second.Normal, other_g},
                    }
                },
                {
                    (byte)Attribute.Second.Light, new Dictionary<byte, int>(){
                        {(byte)0, other_g},{(byte)Attribute.Second.Thunder, other_g},{(byte)Attribute.Second.Gravity, other_g},{(byte)Attribute.Second.Fire, other_g},{(byte)Attribute.Second.Ice, other_g},{(byte)Attribute.Second.Light, same_g},{(byte)Attribute.Second.Collapse, other_g},{(byte)Attribute.Second.Theory, other_g},{(byte)Attribute.Second.Normal, other_g},
                    }
                },
                {
                    (byte)Attribute.Second.Collapse, new Dictionary<byte, int>(){
                        {(byte)0, other_g},{(byte)Attribute.Second.Thunder, other_g},{(byte)Attribute.Second.Gravity, other_g},{(byte)Attribute.Second.Fire, other_g},{(byte)Attribute.Second.Ice, other_g},{(byte)Attribute.Second.Light, other_g},{(byte)Attribute.Second.Collapse, same_g},{(byte)Attribute.Second.Theory, other_g},{(byte)Attribute.Second.Normal, other_g},
                    }
                },
                {
                    (byte)Attribute.Second.Theory, new Dictionary<byte, int>(){
                        {(byte)0, other_g},{(byte)Attribute.Second.Thunder, other_g},{(byte)Attribute.Second.Gravity, other_g},{(byte)Attribute.Second.Fire, other_g},{(byte)Attribute.Second.Ice, other_g},{(byte)Attribute.Second.Light, other_g},{(byte)Attribute.Second.Collapse, other_g},{(byte)Attribute.Second.Theory, same_g},{(byte)Attribute.Second.Normal, other_g},
                    }
                },
                {
                    (byte)Attribute.Second.Normal, new Dictionary<byte, int>(){
                        {(byte)0, other_g},{(byte)Attribute.Second.Thunder, other_g},{(byte)Attribute.Second.Gravity, other_g},{(byte)Attribute.Second.Fire, other_g},{(byte)Attribute.Second.Ice, other_g},{(byte)Attribute.Second.Light, other_g},{(byte)Attribute.Second.Collapse, other_g},{(byte)Attribute.Second.Theory, other_g},{(byte)Attribute.Second.Normal, other_g},
                    }
                },
            };

            /// <summary>
            /// Weapon score: floor((level + gear bonus + attribute bonus + quality × quality ratio)
            /// × private ratio). For example, suppose level is 50, the gear bonus is 10, there is
            /// no attribute bonus, quality is 2 and the quality ratio is 1.5, with no private
            /// ratio. The score is then floor(50 + 10 + 3) = 63.
            /// </summary>
            public CalcSuggestPoint(UserData.Wep w, uint charaId)
            {
                var ct = Chara_BaseTableAccessor.Instance;
                var wt = Weapon_BaseTableAccessor.Instance;
                var cat = wt.get(w.Id).category;
                byte goodType = 0;
                if (cat == Weapon_BaseTableAccessor.Category.Short)
                {
                    goodType = ct.getGoodSWeapon(charaId);
                }
                else if (cat == Weapon_BaseTableAccessor.Category.Long)
                {
                    goodType = ct.getGoodLWeapon(charaId);
                }
                // goodGear needs a non-zero good type, so a character with no good type for this
                // category never earns the gear bonus.
                bool goodGear = (goodType > 0) && (goodType == wt.getType(w.Id));
                bool goodAttr = ct.getGoodAttr(charaId) == wt.getAttribute2nd(w.Id);
                id = w.Id;
                uid = w.UniqueId;
                // Long weapons are matched against the WepLong slot and every other category
                // against WepShort. cid is 0 when no character wears this copy.
                var equiped = UserStatus.Instance.characterList.FirstOrDefault(
                                                                x => cat != Weapon_BaseTableAccessor.Category.Long ? (x.Value.WepShort.UniqueId == w.UniqueId) : (x.Value.WepLong.UniqueId == w.UniqueId)
                                                            );
                cid = equiped.Value == null ? (0) : (equiped.Value.Id);
                var gearPts = goodGear ? (DefinesTableAccessor.Instance.suggestGoodWeaponGear) : (0);
                var attrPts = goodAttr ? (DefinesTableAccessor.Instance.suggestGoodWeaponAttr) : (0);
                var qualityBonus = DefinesTableAccessor.Instance.suggestQualityRatio;
                // The private ratio replaces 1.0 when the weapon's actress id equals the
                // character's.
                var myWeaponBonus = (wt.getActressId(w.Id) != ct.getActressId(charaId)) ? (1.0f) : (DefinesTableAccessor.Instance.suggestPrivateRatio);
                pts = Mathf.FloorToInt(((1.0f * w.LvData.Lv) + gearPts + attrPts + w.LvData.Quality * qualityBonus) * myWeaponBonus);
                kitRarity = calcKitRarity(w);
            }

            /// <summary>
            /// Equipment score: floor((level + attribute bonus + quality × quality ratio) × private
            /// ratio). The attribute bonus comes from dressAttrTbl_g, indexed by the character's
            /// good attribute and the equipment's attribute.
            /// </summary>
            public CalcSuggestPoint(UserData.Equip e, uint charaId)
            {
                var ct = Chara_BaseTableAccessor.Instance;
                var et = Equipment_BaseTableAccessor.Instance;
                var cat = et.get(e.Id).category;
                byte charaAttr = ct.getGoodAttr(charaId);
                // The equipment's attribute stays NORMAL unless its first passive skill group has
                // a detail of type ATTR_REVISE_BY_COUNT. Only the first catalog of that group is
                // read, and the first matching detail's value decides the attribute.
                byte eAttr = (byte)Attribute.NORMAL;
                var skillGroups = et.getPassiveSkills(e.Id);
                if (skillGroups.Count > 0)
                {
                    var eqsTable = Equipment_SkillsTableAccessor.Instance;
                    var skillCatalogs = eqsTable.getCatalogIds(skillGroups[0]);
                    var pskillTable = SkillpassiveTableAccessor.Instance;
                    var sdetails = pskillTable.getDetailList(skillCatalogs[0]);
                    var skillDetailTable = SkilldetailTableAccessor.Instance;
                    for (int i = 0; i < sdetails.Count; ++i)
                    {
                        if (skillDetailTable.getType(sdetails[i]) == DefinesTable.SkilldetailType.ATTR_REVISE_BY_COUNT)
                        {
                            var attrTable = Attack_AttributeTableAccessor.Instance;
                            eAttr = (byte)attrTable.getArrayIndex(skillDetailTable.getValueStr(sdetails[i]));
                            break;
                        }
                    }
                }

                System.Func<int> attrGetter = () =>
                {
                    return dressAttrTbl_g[charaAttr][eAttr];
                };

                id = e.Id;
                uid = e.UniqueId;
                // Leg equipment is matched against LegEquip and every other category against
                // ArmEquip. cid is 0 when no character wears this copy.
                var equiped = UserStatus.Instance.characterList.FirstOrDefault(
                                                                x => cat != Equipment_BaseTableAccessor.Category.Leg ? (x.Value.ArmEquip.UniqueId == e.UniqueId) : (x.Value.LegEquip.UniqueId == e.UniqueId)
                                                              );
                cid = equiped.Value == null ? (0) : (equiped.Value.Id);
                var qualityBonus = DefinesTableAccessor.Instance.suggestQualityRatio;
                var myArmorBonus = (et.getActressId(e.Id) != ct.getActressId(charaId)) ? (1.0f) : (DefinesTableAccessor.Instance.suggestPrivateRatio);
                pts = Mathf.FloorToInt(((1.0f * e.LvData.Lv) + attrGetter() + e.LvData.Quality * qualityBonus) * myArmorBonus);
                kitRarity = calcKitRarity(e);
            }

            /// <summary>
            /// Sums the catalog rarity of each filled memoca slot and skips empty ids of 0. For
            /// example, three slots holding rarities 2 and 4 plus one empty slot give 6.
            /// </summary>
            int calcKitRarity(UserData.Arma a)
            {
                var maxMemocaNum = a.MemocaSlotNum;
                var mt = MemocaTableAccessor.Instance;
                int kitRarity = 0;
                for (int i = 0; i < maxMemocaNum; ++i)
                {
                    uint catalogId = a.getMemoca(i);
                    if (catalogId > 0)
                    {
                        kitRarity += CatalogTableAccessor.Instance.get(catalogId).rarity;
                    }
                }
                return kitRarity;
            }
        }
    }
}
