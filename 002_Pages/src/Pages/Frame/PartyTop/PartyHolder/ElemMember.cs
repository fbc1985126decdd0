/*
 * Drives one slot card on a party page: the character portrait, name, level, rarity, stats and the
 * four gear buttons. firstInitialize must run first, because it stores the owning Elem, prepares
 * texture loaders and attaches the click handlers that later calls depend on. reset then binds the
 * card to a slot read from PartyEditManager and fills either the character view or the empty view.
 * The owner must call the lowercase update method itself, since Unity does not send it. update
 * redraws stats when any gear button notices that the character's equipment changed, and it pauses
 * the page scroller while the card is being touched. The handlers open selection windows whose
 * results come back through PartyEditManager and Elem.refresh, or through the next update.
 */
using System;
using System.Linq;

using UnityEngine;
using UnityEngine.Events;

using UserData;

using Sound;
using Common;
using Common.SelectCatWin;
using Common.Helper;
using Common.CatalogIcon;
using static Common.Attribute;
using Common.FestaAdvChara;

using Mp = UI.NumericText.MultiParamController;
using Num = UI.NumericText.Root;

using Pages.Frame.Hanger;

using UniRx;

namespace Pages.Frame.PartyTop.PartyHolder
{
    public class ElemMember : MonoBehaviourEx
    {
        /// <summary>
        /// These effect objects are hidden by firstInitialize, and nothing in this class turns them
        /// on again, so any caller that reads them decides when they are shown.
        /// </summary>
        public UnityEngine.GameObject HpEffect
        {
            get { return this.hpEffect_; }
        }

        public UnityEngine.GameObject LAtkEffect
        {
            get { return this.latkEffect_; }
        }

        public UnityEngine.GameObject SAtkEffect
        {
            get { return this.satkEffect_; }
        }

        public UnityEngine.GameObject DefEffect
        {
            get { return this.defEffect_; }
        }

        public UnityEngine.GameObject SpdEffect
        {
            get { return this.spdEffect_; }
        }

        public UserData.Unit PlayerSetting
        {
            get { return this.playerSetting_; }
        }

        public int SlotIdx
        {
            get { return this.slotIdx_; }
        }

        public int PartyIdx
        {
            get { return this.partyIdx_; }
        }

        public DragMoveObject DragMove
        {
            get { return this.dragMove_; }
        }

        public UI.UIGraphicPointerInsideChecker Checker
        {
            get { return this.checker_; }
        }

        /// <summary>
        /// Each equip icon belongs to a gear button and is hidden in IconButton.setup, so any
        /// caller that reads these icons decides when they appear.
        /// </summary>
        public TexClusterForImage.ImageWithTexCluster WepSEquipIcon
        {
            get { return this.meleeWpnBtn_.equipIcon; }
        }

        public TexClusterForImage.ImageWithTexCluster WepLEquipIcon
        {
            get { return this.rangeWpnBtn_.equipIcon; }
        }

        public TexClusterForImage.ImageWithTexCluster EquAEquipIcon
        {
            get { return this.upperArmBtn_.equipIcon; }
        }

        public TexClusterForImage.ImageWithTexCluster EquLEquipIcon
        {
            get { return this.lowerArmBtn_.equipIcon; }
        }

        /// <summary>
        /// Only slot numbers 0, 1 and 2 light a header: 0 shows the leader icon, 1 the second and 2
        /// the third, and any other number hides all three.
        /// </summary>
        public void setSlotHeader( int slotNum )
        {
            leaderIcon_.enabled = 0 == slotNum ? true : false;
            no2Icon_.enabled = 1 == slotNum ? true : false;
            no3Icon_.enabled = 2 == slotNum ? true : false;
        }

        /// <summary>
        /// Writes the unit this card currently holds into the party, page and member given by the
        /// caller, not into the indices stored by reset.
        /// </summary>
        public void saveMember(UserData.PlayerParty.Mode partyType,int partyPageNum , int memberIdx)
        {
            PartyEditManager mngr = PartyEditManager.Instance;
            mngr.setPartySlot(partyType, partyPageNum, memberIdx, this.playerSetting_);
        }

        /// <summary>
        /// The |= operator does not short-circuit, so every child update still runs after one has
        /// reported a change and each gear button refreshes its cached state in the same pass.
        /// </summary>
        public void update()
        {
            bool isRefrash = false;
            isRefrash |= lvView_.update();
            isRefrash |= meleeWpnBtn_.update();
            isRefrash |= rangeWpnBtn_.update();
            isRefrash |= upperArmBtn_.update();
            isRefrash |= lowerArmBtn_.update();
            // Stats are rebuilt from a fresh CalcCharacterParameter only when something changed
            // and a character is bound, so an empty slot is never recalculated.
            if (isRefrash && playerSetting_ != null && playerSetting_.Character != null)
            {
                setParam(new CalcCharacterParameter(this.playerSetting_ ) );
            }
            // While the portrait is held or the pointer is over the card, the parent scroller is
            // halted so the page does not slide during the interaction.
            if (this.characterBtn_.button.IsHolded || this.checker_.IsPointerInside)
            {
                this.elem_.Parent.haltControl();
            }
        }

        /// <summary>
        /// Null for an empty slot, and also when a unit exists without a character.
        /// </summary>
        public UserData.Chara CharaData
        {
            get { return this.playerSetting_ != null ? this.playerSetting_.Character : null; }
        }

        /// <summary>
        /// Every call adds another set of click listeners, so this is meant to run once per card
        /// before reset; the elem_ it stores is used by all handlers and by update.
        /// </summary>
        public void firstInitialize(  TexClusterForImage.ManagerRoot texClusterManager, Elem elem  )
        {
            // 画像読み込み系初期化
            this.characterBtn_.setup(texClusterManager);
            this.meleeWpnBtn_.setup(texClusterManager);
            this.rangeWpnBtn_.setup(texClusterManager);
            this.upperArmBtn_.setup(texClusterManager);
            this.lowerArmBtn_.setup(texClusterManager);

            // The strong indicator starts hidden and is only restarted by the strong check after a
            // weapon is chosen.
            this.strongPoint_.SetActive(false);

            hpEffect_.SetActive(false);
            latkEffect_.SetActive(false);
            satkEffect_.SetActive(false);
            defEffect_.SetActive(false);
            spdEffect_.SetActive(false);

            this.elem_ = elem;

            // The sound-effect id is hashed once here and captured by every click handler below.
            uint buttonSENameId = PMath.CRC32.compute("button_positive");
            this.characterBtn_.button.onClick.AddListener(() =>
                {
                    // Clicks are ignored while any page element is being dragged; otherwise any
                    // pending drag is ended first so the opened window cannot race a scroll.
                    if (elem_.isAnyDragging())
                    {
                        return;
                    }
                    this.elem_.DragManager.forceDragEnd();
                    Player.playSE(buttonSENameId);
                    // The chosen character id is written into this card's slot, and then the whole
                    // page for partyIdx_ is refreshed instead of only this card.
                    openSelectWindow(texClusterManager, Body.ListType.Character, (id) =>
                    {
                        var mngr = PartyEditManager.Instance;
                        mngr.setSlotCharacter(this.partyType_, this.partyIdx_, this.slotIdx_, id);
                        elem_.refresh(partyIdx_);
                    }, partyIdx_);
                }
            );

            this.skillBtn_.onClick.AddListener(
                () =>
                {
                    if (elem_.isAnyDragging())
                    {
                        return;
                    }
                    this.elem_.DragManager.forceDragEnd();
                    Player.playSE(buttonSENameId);
                    // In full-screen mode the detail window is parented to the parent of the first
                    // full-screen root's RectTransform; otherwise it uses the frame's window root.
                    Common.DetailWin.Skill.Body.create(this.isFullScreen_ ? (RectTransform)Common.FullscreenWindow.RootFrame.AllRoots.First().rectTransform.parent : FramePageController.WindowRoot, this.playerSetting_.Character, _ => { });
                }
            );

            // Runs after a weapon is picked and shows whether it suits the bound character. A gear
            // match needs a nonzero preferred type equal to the weapon's type, so a preference of
            // 0 never matches. For example, preferred type 3 with a weapon of type 3 lights
            // strongGear_. An attribute match compares the character's preferred attribute with
            // the weapon's second attribute.
            System.Action<uint, CatalogTableAccessor.Category> strong = (uid, cat) =>
            {
                Weapon_BaseTableAccessor weaponBase = Weapon_BaseTableAccessor.InstanceOrNull;
                Equipment_BaseTableAccessor equipBase = Equipment_BaseTableAccessor.InstanceOrNull;
                Chara_BaseTableAccessor charaBase = Chara_BaseTableAccessor.InstanceOrNull;

                bool isStrongGear = false;
                bool isStrongAttr = false;

                Func<uint, byte> getGoodWeapon = null;
                if (cat == CatalogTableAccessor.Category.WeaponL)
                {
                    getGoodWeapon = charaBase.getGoodLWeapon;
                }
                else if (cat == CatalogTableAccessor.Category.WeaponS)
                {
                    getGoodWeapon = charaBase.getGoodSWeapon;
                }
                else
                {
                    // Only the long and short weapon categories are handled; any other category
                    // stops with an error and returns before anything is shown.
                    Diagnostics.Error.stop("武器だって");
                    return;
                }
                byte goodArmaType = getGoodWeapon(playerSetting_.Character.Id);
                isStrongGear = goodArmaType != 0 ? goodArmaType == weaponBase.getType(uid) : false;
                isStrongAttr = charaBase.getGoodAttr(playerSetting_.Character.Id) == weaponBase.getAttribute2nd(uid);
                strongGear_.SetActive(isStrongGear);
                strongAttr_.SetActive(isStrongAttr);
                // One second after a match, strongPoint_ is switched off and on again so it
                // re-enters its enabled state even if it was already active. AddTo ties the
                // subscription to this GameObject, so destroying the card inside that second
                // cancels it.
                if (isStrongGear || isStrongAttr)
                {
                    var asd = 
                        DisposableExtensions.AddTo(
                            Observable.ReturnUnit()
                            .Delay(TimeSpan.FromSeconds(1))
                            .Subscribe(_ =>
                                {
                                    strongPoint_.SetActive(false);
                                    strongPoint_.SetActive(true);
                                }),
                            this.gameObject);
                }
            };

            // The long-weapon list only runs the strong check on submit; the new weapon itself
            // reaches the button through update, which compares against the character's current
            // gear.
            this.rangeWpnBtn_.button.onClick.AddListener(
                () =>
                {
                    if (elem_.isAnyDragging())
                    {
                        return;
                    }
                    this.elem_.DragManager.forceDragEnd();
                    Player.playSE(buttonSENameId);
                    openSelectWindow(texClusterManager, Body.ListType.WeaponL, (uid) =>
                        strong(uid, CatalogTableAccessor.Category.WeaponL)
                    );
                }
            );

            this.meleeWpnBtn_.button.onClick.AddListener(
                () =>
                {
                    if (elem_.isAnyDragging())
                    {
                        return;
                    }
                    this.elem_.DragManager.forceDragEnd();
                    Player.playSE(buttonSENameId);
                    openSelectWindow(texClusterManager, Body.ListType.WeaponS, (uid)=>
                        strong(uid, CatalogTableAccessor.Category.WeaponS)
                    );
                }
            );

            // The arm and leg pickers pass empty submit callbacks, so any change they make reaches
            // this card only when update detects that the character's gear differs from the cached
            // one.
            this.upperArmBtn_.button.onClick.AddListener(
                () =>
                {
                    if (elem_.isAnyDragging())
                    {
                        return;
                    }
                    this.elem_.DragManager.forceDragEnd();
                    Player.playSE(buttonSENameId);
                    openSelectWindow(texClusterManager, Body.ListType.EquipA, (uid)=> {});
                }
            );

            this.lowerArmBtn_.button.onClick.AddListener(
                () =>
                {
                    if (elem_.isAnyDragging())
                    {
                        return;
                    }
                    this.elem_.DragManager.forceDragEnd();
                    Player.playSE(buttonSENameId);
                    openSelectWindow(texClusterManager, Body.ListType.EquipL, (uid)=> { } );
                }
            );

            // Leaves for the hanger page with the bound character's id, with Party as the page to
            // return to.
            this.hangerBtn_.onClick.AddListener(
                () =>
                {
                    if (elem_.isAnyDragging())
                    {
                        return;
                    }
                    elem_.DragManager.forceDragEnd();
                    Player.playSE(buttonSENameId);
                    FramePageController.transHangerPage(this.playerSetting_.Character.Id, MainPage.PageBackType.Party);
                }
            );
        }

        /// <summary>
        /// Rebinds the card to a party and slot. It must follow firstInitialize, because
        /// setCharacter and setEmpty use the loaders prepared there.
        /// </summary>
        public void reset( int partyIdx, int memberIdx, bool isFullScreen )
        {
            setSlotHeader(memberIdx);

            this.partyIdx_ = partyIdx;
            this.slotIdx_ = memberIdx;
            isFullScreen_ = isFullScreen;

            // 現在は必ずNormalモードのキャラデータ操作
            this.playerSetting_ = PartyEditManager.Instance.getPartySlot(UserData.PlayerParty.Mode.Normal, this.partyIdx_, this.slotIdx_);

            // A missing unit and a unit without a character are both shown as an empty slot.
            if (playerSetting_ == null || playerSetting_.Character == null)
            {
                setEmpty();
            }
            else
            {
                setCharacter();
            }

            // multi_ is shown only on the first slot of the first party, and the hanger button is
            // hidden in full-screen mode.
            multi_.SetActive(slotIdx_ == 0 && partyIdx_ == 0);
            hangerBtn_.gameObject.SetActive(!isFullScreen_);
        }

        /// <summary>
        /// Turning the portrait button off and on resets whatever state it keeps while enabled,
        /// such as a running press animation.
        /// </summary>
        public void resetBtnAnim()
        {
			this.characterBtn_.button.gameObject.SetActive(false);
			this.characterBtn_.button.gameObject.SetActive(true);
			return;
        }

        /// <summary>
        /// Fills the stat texts from the computed totals. While the tutorial is on the main_armaChg
        /// step and has a following step, every stat and attribute display is hidden instead, and
        /// index -1 clears the attribute icons.
        /// </summary>
        private void setParam(CalcCharacterParameter param)
        {
            UserData.TutorialData tutorialInfo = UserStatus.Instance.tutorialData;
            if (tutorialInfo.CurMainProg.Next != null
                && tutorialInfo.CurMainProg.compare("main_armaChg") == 0)
            {
                hpText_.gameObject.SetActive(false);
                meleeText_.gameObject.SetActive(false);
                meleeAtrText_.gameObject.SetActive(false);
                sAttrIcon_.setIdx(-1);
                sAtr_.SetActive(false);
                sAtrZero_.SetActive(false);
                rangeText_.gameObject.SetActive(false);
                rangeAtrText_.gameObject.SetActive(false);
                lAttrIcon_.setIdx(-1);
                lAtr_.SetActive(false);
                lAtrZero_.SetActive(false);
                defText_.gameObject.SetActive(false);
                spdText_.gameObject.SetActive(false);
                return;
            }

            // The attribute values are written before the checks below, so a weapon without a
            // second attribute still gets its number set while its display shows the zero marker
            // instead.
            hpText_.setValue(param.Hp.Total);
            meleeText_.setValue(param.SAtk.Total);
            meleeAtrText_.setValue(param.Attr.infoS.value);
            rangeText_.setValue(param.LAtk.Total);
            rangeAtrText_.setValue(param.Attr.infoL.value);

            Weapon_BaseTableAccessor weaponBaseTable = Weapon_BaseTableAccessor.Instance;

            // A short weapon with no second attribute shows the zero marker and a cleared icon;
            // otherwise the icon index and the text colour both come from infoS.index.
            if (weaponBaseTable.@get(param.setting.wepS.Id).attribute.snd == Second.Nothing)
            {
                sAttrIcon_.setIdx(-1);
                sAtr_.SetActive(false);
                sAtrZero_.SetActive(true);
            }
            else
            {
                sAttrIcon_.setIdx(param.Attr.infoS.index);
                meleeAtrText_.color = attrTextColor_.getColor(param.Attr.infoS.index);
                sAtr_.SetActive(true);
                sAtrZero_.SetActive(false);
            }

            // The long weapon follows the same rule with infoL and the long-range widgets.
            if (weaponBaseTable.@get(param.setting.wepL.Id).attribute.snd == Second.Nothing)
            {
                lAttrIcon_.setIdx(-1);
                lAtr_.SetActive(false);
                lAtrZero_.SetActive(true);
            }
            else
            {
                lAttrIcon_.setIdx(param.Attr.infoL.index);
                rangeAtrText_.color = attrTextColor_.getColor(param.Attr.infoL.index);
                lAtr_.SetActive(true);
                lAtrZero_.SetActive(false);
            }

            defText_.setValue(param.Def.Total);
            spdText_.setValue(param.Spd.Total);
        }

        /// <summary>
        /// Shows the character view. The parameters are computed once and shared by setParam and
        /// the cost check at the end.
        /// </summary>
        private void setCharacter()
        {
            detailBase_.SetActive(true);
            noData_.SetActive(false);

            CalcCharacterParameter param = new CalcCharacterParameter(playerSetting_);

            string charaImagePath = Chara_BaseTableAccessor.Instance.getImage(playerSetting_.Character.Id);
            this.characterBtn_.image.load(charaImagePath, charaImagePath);

            this.festaACIcon_.refresh(playerSetting_.Character.Id);
            this.festaACDetail_.refresh(playerSetting_.Character.Id);

            this.nameText_.text = Configs.getMessageStr(ActressTableAccessor.Instance.getName(playerSetting_.Character.ActressId));
            Transform tf = nameText_.rectTransform;
            // Long names are shrunk: a name of 8 or more characters gets scale 0.625, so a
            // 9-character name is drawn smaller than a 7-character one at 0.75.
            if (this.nameText_.text.Length >= 8)
            {
                tf.localScale = new Vector3(0.625f, 0.625f, 1.0f);
            }
            else
            {
                tf.localScale = new Vector3(0.75f, 0.75f, 1.0f);
            }

            this.lvView_.gameObject.SetActive(true);
            this.lvView_.setData(playerSetting_.Character, true);

            setParam(param);

            UserData.TutorialData tutorialInfo = UserStatus.Instance.tutorialData;
            // This uses the same tutorial condition as setParam: gear images are hidden and the
            // four none placeholders are shown in their place.
            if (tutorialInfo.CurMainProg.Next != null
                &&  tutorialInfo.CurMainProg.compare("main_armaChg") == 0)
            {
                this.meleeWpnBtn_.image.gameObject.SetActive(false);
                this.rangeWpnBtn_.image.gameObject.SetActive(false);
                this.upperArmBtn_.image.gameObject.SetActive(false);
                this.lowerArmBtn_.image.gameObject.SetActive(false);
                this.lAtkNone_.SetActive(true);
                this.sAtkNone_.SetActive(true);
                this.aEquipNone_.SetActive(true);
                this.lEquipNone_.SetActive(true);
            }
            else
            {
                // Each button stores the character and loads its current item, recording the level
                // data that update later compares against.
                this.meleeWpnBtn_.setButtonImage(playerSetting_.Character.WepShort, playerSetting_.Character);
                this.rangeWpnBtn_.setButtonImage(playerSetting_.Character.WepLong, playerSetting_.Character);
                this.upperArmBtn_.setButtonImage(playerSetting_.Character.ArmEquip, playerSetting_.Character);
                this.lowerArmBtn_.setButtonImage(playerSetting_.Character.LegEquip, playerSetting_.Character);
                this.lAtkNone_.SetActive(false);
                this.sAtkNone_.SetActive(false);
                this.aEquipNone_.SetActive(false);
                this.lEquipNone_.SetActive(false);
            }

            CatalogTableAccessor catalogTable = CatalogTableAccessor.Instance;
            // Rarity sets how many emblem icons are lit. A rarity of 3 with 5 icons lights the
            // first three, and a rarity at or above the array length lights them all.
            int rarity = catalogTable.@get(playerSetting_.Character.Id).rarity;
            for (int i = 0; i < rarityIcon_.Length; i++)
            {
                if (i < rarity)
                {
                    rarityIcon_[i].SetActive(true);
                }
                else
                {
                    rarityIcon_[i].SetActive(false);
                }
            }

            // The over-capacity marker appears only when the total cost is strictly greater than
            // the capacity.
            this.capaOver_.SetActive(param.Cost.total > param.Cost.capacity);
        }

        /// <summary>
        /// Shows the empty view. The portrait texture is force-released while gear images use the
        /// normal release. Attribute icons, the none placeholders and the cost marker are left as
        /// they were.
        /// </summary>
        private void setEmpty()
        {
            detailBase_.SetActive(false);
            noData_.SetActive(true);

            characterBtn_.image.forceRelease();

            this.meleeWpnBtn_.image.release();
            this.rangeWpnBtn_.image.release();
            this.upperArmBtn_.image.release();
            this.lowerArmBtn_.image.release();

            // The level view is cleared with null before it is hidden, so it keeps no reference to
            // a previous character.
            this.lvView_.setData(null, true);
			this.lvView_.gameObject.SetActive(false);

            hpText_.setValue(0);
            meleeText_.setValue(0);
            meleeAtrText_.setValue(0);
            rangeText_.setValue(0);
            rangeAtrText_.setValue(0);
            defText_.setValue(0);
            spdText_.setValue(0);

            for (int i = 0; i < rarityIcon_.Length; i++)
            {
                rarityIcon_[i].SetActive(false);
            }
            this.nameText_.text = string.Empty;
        }

        /// <summary>
        /// Opens the shared selection list for one category, with the bound character passed as the
        /// current one. The cancel callback does nothing, and onSubmit may be null. partyIdx
        /// defaults to -1 and is passed only by the character picker.
        /// </summary>
        private void openSelectWindow(TexClusterForImage.ManagerRoot texMngr, Body.ListType type, Action<uint> onSubmit = null, int partyIdx = -1)
        {
            PartyEditManager mngr = PartyEditManager.Instance;
            Body.show(texMngr,
                type,
                (id) =>
                {
                    onSubmit?.Invoke(id);
                },
                () =>
                {
                },
                playerSetting_.Character,
                (data) =>
                {
                    // Each candidate is looked up in the user's character list and marked invalid
                    // when PartyEditManager refuses its actress for this party slot, which blocks
                    // a second copy of the same actress.
                    var person = UserStatus.Instance.characterList[data.Id];
                    return mngr.isPartyJoinPermit(partyType_, partyIdx_, slotIdx_, person.ActressId)
                    ? CatStatus.Valid.inst_g : (CatStatus.Base)CatStatus.SameCharaIsInParty.inst_g;
                },
                this.partyType_ == UserData.PlayerParty.Mode.Normal ? this.slotIdx_ != 0 : false,
                partyIdx
                );
        }

        /// <summary>
        /// References are dropped so the destroyed card keeps neither the owning element nor the
        /// unit alive.
        /// </summary>
        private void OnDestroy()
        {
            this.elem_ = null;
            this.playerSetting_ = null;
        }

        /// <summary>
        /// Pairs the portrait loader with its button so both can be set up together.
        /// </summary>
        [Serializable]
        private class CharaButton
        {
            public TexClusterForImage.ImageWithTexCluster image;
            public UI.UIButtonEx button;

            public void setup(TexClusterForImage.ManagerRoot texClusterManager)
            {
                this.image.setup(texClusterManager);
            }
        }

        /// <summary>
        /// A gear button that caches the item it shows, with its level, maximum level and catalog
        /// category, so update can find out whether the character's gear has changed.
        /// </summary>
        [Serializable]
        private class IconButton
        {
            public AutoHandler image;
            public UI.UIButtonEx button;
            public TexClusterForImage.ImageWithTexCluster equipIcon;

            int lv_;
            int maxLv_;
            Arma arma_;
            Chara chara_;
            CatalogTableAccessor.Category type_;

            public void setup(TexClusterForImage.ManagerRoot texClusterManager)
            {
                this.image.setup(texClusterManager);
                this.equipIcon.setup(texClusterManager);
                // The equip icon is moved to the last sibling so it draws above the button's other
                // children, and it stays hidden until a caller shows it.
                this.equipIcon.rectTransform.SetAsLastSibling();
                this.equipIcon.gameObject.SetActive(false);
            }

            public void setButtonImage(Arma setting, Chara chara)
            {
                this.chara_ = chara;
                updateArma(setting);
            }

            /// <summary>
            /// Returns false until an item has been loaded. The cached item's category decides
            /// which of the character's four gear slots is compared, and any change reloads that
            /// slot and returns true.
            /// </summary>
            public bool update()
            {
                if (arma_ == null)
                {
                    return false;
                }
                var weaponBase = Weapon_BaseTableAccessor.Instance;
                var equipBase = Equipment_BaseTableAccessor.Instance;
                bool isCh = false;
                switch (type_)
                {
                    case CatalogTableAccessor.Category.WeaponL:
                        if (isDifferent(chara_.WepLong, weaponBase.getArmaSeriesId))
                        {
                            updateArma(chara_.WepLong);
                            isCh = true;
                        }
                        break;
                    case CatalogTableAccessor.Category.WeaponS:
                        if (isDifferent(chara_.WepShort, weaponBase.getArmaSeriesId))
                        {
                            updateArma(chara_.WepShort);
                            isCh = true;
                        }
                        break;
                    case CatalogTableAccessor.Category.EquipA:
                        if (isDifferent(chara_.ArmEquip, equipBase.getArmaSeriesId))
                        {
                            updateArma(chara_.ArmEquip);
                            isCh = true;
                        }
                        break;
                    case CatalogTableAccessor.Category.EquipL:
                        if (isDifferent(chara_.LegEquip, equipBase.getArmaSeriesId))
                        {
                            updateArma(chara_.LegEquip);
                            isCh = true;
                        }
                        break;
                    // A cached category outside the four gear kinds stops with an error and
                    // reports no change.
                    default:
                        Diagnostics.Error.stop("おかしい");
                        break;
                }
                return isCh;
            }

            bool isChangeArma(Arma arma)
            {
                return lv_ != arma.LvData.Lv || maxLv_ != arma.LvData.MaxLv;
            }

            /// <summary>
            /// An item counts as different when its unique id, its level or maximum level, or its
            /// series id differs. For example, the same item levelled from 10 to 11 returns true
            /// through isChangeArma.
            /// </summary>
            bool isDifferent(Arma arma, Func<uint, uint> getArmaSeriesId)
            {
                return arma.UniqueId != arma_.UniqueId || isChangeArma(arma) || getArmaSeriesId(arma.Id) != getArmaSeriesId(arma_.Id);
            }

            /// <summary>
            /// Loads the new item, then refreshes every cached value, including the category that
            /// picks the branch in update.
            /// </summary>
            void updateArma(Arma newArma)
            {
                image.load(newArma);
                arma_ = newArma;
                lv_ = newArma.LvData.Lv;
                maxLv_ = newArma.LvData.MaxLv;
                type_ = CatalogTableAccessor.InstanceOrNull.@get(arma_.Id).category;
            }
        }
#pragma warning disable 0649
        [SerializeField]
        private CharaButton characterBtn_;
        [SerializeField]
        private UI.UIButtonEx skillBtn_;
        [SerializeField]
        private IconButton meleeWpnBtn_;
        [SerializeField]
        private IconButton rangeWpnBtn_;
        [SerializeField]
        private IconButton upperArmBtn_;
        [SerializeField]
        private IconButton lowerArmBtn_;
        [SerializeField]
        private UI.UIImageEx leaderIcon_ ;
        [SerializeField]
        private UI.UIImageEx no2Icon_ ;
        [SerializeField]
        private UI.UIImageEx no3Icon_ ;
        [SerializeField]
        private UI.UITextEx nameText_;
        [SerializeField]
        private LvView lvView_;
#region param
        [SerializeField]
        private Num hpText_;
        [SerializeField]
        private GameObject sAtr_;
        [SerializeField]
        private GameObject sAtrZero_;
        [SerializeField]
        private Num meleeText_;
        [SerializeField]
        private Num meleeAtrText_;
        [SerializeField]
        private GameObject lAtr_;
        [SerializeField]
        private GameObject lAtrZero_;
        [SerializeField]
        private Num rangeText_;
        [SerializeField]
        private Num rangeAtrText_;
        [SerializeField]
        private Num defText_;
        [SerializeField]
        private Num spdText_;
#endregion
        [SerializeField]
        private GameObject detailBase_;
        [SerializeField]
        private GameObject noData_;

        [SerializeField]
        private DragMoveObject dragMove_;

        [SerializeField]
        private UI.UIGraphicPointerInsideChecker checker_;

        // アイドルエミブレム
        [SerializeField]
        private GameObject[]   rarityIcon_;

        [SerializeField]
        private Common.AttrIcon.Handler lAttrIcon_;
        [SerializeField]
        private Common.AttrIcon.Handler sAttrIcon_;
        [SerializeField]
        private Common.AttrTextColor.Handler attrTextColor_;

        [SerializeField]
        private GameObject multi_;
        [SerializeField]
        private GameObject capaOver_;

        [SerializeField]
        private UI.UIFlipButton hangerBtn_;

        [SerializeField]
        private GameObject strongPoint_;
        [SerializeField]
        private GameObject strongGear_;
        [SerializeField]
        private GameObject strongAttr_;

        [SerializeField]
        private IconHandle festaACIcon_;
        [SerializeField]
        private DetailHandle festaACDetail_;


        [SerializeField]
        private GameObject lAtkNone_;
        [SerializeField]
        private GameObject sAtkNone_;
        [SerializeField]
        private GameObject aEquipNone_;
        [SerializeField]
        private GameObject lEquipNone_;
#pragma warning restore 0649

        // 未割当なエフェクトのオブジェクト
        [SerializeField]
        private GameObject hpEffect_;
        [SerializeField]
        private GameObject latkEffect_;
        [SerializeField]
        private GameObject satkEffect_;
        [SerializeField]
        private GameObject defEffect_;
        [SerializeField]
        private GameObject spdEffect_;

        /// <summary>
        /// Stays -1 until reset assigns the real slot.
        /// </summary>
        private int slotIdx_ = -1;

        /// <summary>
        /// Set by firstInitialize; every click handler and update go through it.
        /// </summary>
        private Elem elem_;
        private UserData.Unit playerSetting_;
        private UserData.PlayerParty.Mode partyType_;
        
        private int partyIdx_;
        
        private bool isFullScreen_;
    }
}
