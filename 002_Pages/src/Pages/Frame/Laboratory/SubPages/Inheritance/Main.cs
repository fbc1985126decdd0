/*
 * Runs a two-step inheritance screen: the user picks one base weapon or equipment from a
 * category-tabbed list, then up to SELECT_MAX material items, and submits them to a web API. The
 * flow is held in selectMode_: lastSelectedElemInfo_ holds the base candidate,
 * selectedBaseElemInfo_ the base being previewed or confirmed, and selectedArmamentElemInfo_ the
 * chosen materials. Every selection change goes through refreshItems, which fills the material
 * slots, totals material experience with calcTotalExp and calls expBar. expBar animates that
 * experience each frame through nextLvBar to drive the level slider and the level-up preview.
 * setup must run first, because it creates the material list and registers every button, tab and
 * list callback. After a successful API response the user's weapon and equipment lists and
 * character loadouts are replaced, an effect and a result window play, and the screen returns to
 * base selection.
 */
using Common.Fx;
using PMath;
using System;
using System.Collections.Generic;
using System.Linq;
using UI;
using UI.NumericText;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Pages.Frame.Laboratory.SubPages.Inheritance {

    [AddComponentMenu("Pages/Frame/Laboratory/SubPages/Inheritance/Main")]
    public sealed class Main : global::Common.PageLayout.SubPageBaseT<Main, Main.StaticParameters, object, object> 
    {
        /// <summary>
        /// Hides the shared layout's submit button; submitBaseBtn_ and submitBtn_ take its role in
        /// the two selection steps.
        /// </summary>
        public override bool IsVisibleSubmitBtn { get { return false; } }

        #region inspector
        [SerializeField] SelectedItem base_ = null;
        [SerializeField] ArmStatusAccessor armStatusAccessor_ = null;
        /// <summary>
        /// refreshItems writes slot i for the i-th selected material, so this array needs at least
        /// SELECT_MAX entries; slots past the current count are hidden.
        /// </summary>
        [SerializeField] SelectedItem[] materials_ = null;
        /// <summary>
        /// maxValue is the scaled cost of the next unreached level and value is the leftover
        /// experience toward it, both set by nextLvBar.
        /// </summary>
        [SerializeField] Slider nextLv_ = null;
        /// <summary>
        /// Points still missing to the next level, or null when the previewed level reaches the
        /// maximum.
        /// </summary>
        [SerializeField] Root nextLvPts_ = null;
        /// <summary>
        /// Combined quality of base and materials, capped at qualityMax in expBar.
        /// </summary>
        [SerializeField] CountUpFx totalQualityPts_ = null;
        /// <summary>
        /// Number of selected materials, or null when none are chosen.
        /// </summary>
        [SerializeField] Root materialListNum_ = null;
        [SerializeField] Root materialListMax_ = null;
        [SerializeField] Common.UI.TabButton.Root tab_ = null;
        [SerializeField] ArmamentTop.SubPages.ArmamentList.ArmaBlockHandler armaHandler_ = null;
        [SerializeField] RectTransform armaBlocksRoot_ = null;
        [SerializeField] UIButtonEx sortButton_ = null;
        [SerializeField] UITextEx sortType_ = null;
        [SerializeField] UITextEx sortAscDsc_ = null;
        [SerializeField] Capacity.Handler capacityHandler_ = null;
        [SerializeField] RectTransform capacityRoot_ = null;
        [SerializeField] UIButtonEx baseChangeBtn_ = null;
        [SerializeField] UIButtonEx submitBaseBtn_ = null;
        [SerializeField] UIButtonEx submitBtn_ = null;
        [SerializeField] UIButtonEx autoBtn_ = null;
        [SerializeField] UITextEx selectBaseMsg_ = null;
        [SerializeField] UITextEx selectMaterialMsg_ = null;
        /// <summary>
        /// selectBase_ and selectMaterial_ are the prompts for the two modes; exactly one is active
        /// at a time in every code path that switches mode.
        /// </summary>
        [SerializeField] GameObject selectBase_ = null;
        [SerializeField] GameObject selectMaterial_ = null;

        /// <summary>
        /// Instantiated under WindowRoot once the inheritance response arrives, and destroyed when
        /// its sequence emits the new item.
        /// </summary>
        [SerializeField] global::Common.LvUpUpgWindow.Effect.Inheritance effectPrefab_ = null;
        /// <summary>
        /// Faded in at the end of setup and faded out before the page is allowed to go back.
        /// </summary>
        [SerializeField] BlurFade blur_ = null;

        /// <summary>
        /// Status panel for the current base candidate: icon, name, level and the number of levels
        /// it would gain. setParam(null) clears every field.
        /// </summary>
        [Serializable]
        class ArmStatusAccessor
        {
            [SerializeField] global::Common.CatalogIcon.AutoHandler icon_ = null;
            [SerializeField] UITextEx name_ = null;
            [SerializeField] UITextEx level_ = null;
            [SerializeField] UITextEx upLevel_ = null;

            /// <summary>
            /// Names longer than LONG_NAME characters are drawn at FONT_SIZE_SMALL scale. For
            /// example, a 10-character name uses 0.675 and a 6-character name uses 0.875.
            /// </summary>
            private const int LONG_NAME = 8;
            private const float FONT_SIZE_SMALL = 0.675f;
            private const float FONT_SIZE_NORMAL = 0.875f;

            /// <summary>
            /// Must run before setParam so the icon has its texture manager for load.
            /// </summary>
            public void setup(TexClusterForImage.ManagerRoot texManager)
            {
                icon_.setup(texManager);
            }

            /// <summary>
            /// upLv is the level gain computed by nextLvBar; 0 leaves the up-level label empty.
            /// </summary>
            public void setParam(UserData.Arma data, int upLv = 0)
            {
                if(null == data)
                {
                    icon_.release();
                    name_.text = string.Empty;
                    level_.text = string.Empty;
                    upLevel_.text = string.Empty;
                }
                else
                {
                    CatalogTableAccessor ct = Singleton<CatalogTableAccessor>.InstanceOrNull;
                    MessageTableAccessor mt = Singleton<MessageTableAccessor>.InstanceOrNull;

                    icon_.load(data);

                    // Resolves the display name through the catalog entry's name key and the
                    // message table.
                    this.name_.text = mt.getMessage(ct.get(data.Id).getName());

                    if (this.name_.text.Length > LONG_NAME)
                    {
                        this.name_.rectTransform.localScale = new Vector3(FONT_SIZE_SMALL, FONT_SIZE_SMALL, 1f);
                    }
                    else
                    {
                        this.name_.rectTransform.localScale = new Vector3(FONT_SIZE_NORMAL, FONT_SIZE_NORMAL, 1f);
                    }
                    
                    this.level_.text = string.Format(mt.getMessage("P_LAB_MSG_LV"), data.LvData.Lv);
                    this.upLevel_.text = 0 != upLv ? string.Format(mt.getMessage("P_LAB_MSG_UP_LV"), upLv) : string.Empty;
                }
            }
        }
        #endregion

        #region params
        /// <summary>
        /// Candidate tapped in Base mode; it keeps the check mark until another candidate is
        /// tapped, the base is confirmed or inheritance completes.
        /// </summary>
        ElemInfo lastSelectedElemInfo_;

        /// <summary>
        /// Materials in tap order; selectItem never lets the count exceed SELECT_MAX.
        /// </summary>
        List<ElemInfo> selectedArmamentElemInfo_;
        public List<ElemInfo> SelectedArmamentElemInfo { get { return selectedArmamentElemInfo_; } }
        /// <summary>
        /// Already set while tapping in Base mode so the preview uses it. Confirming keeps it, and
        /// the base-change dialog moves it back into lastSelectedElemInfo_.
        /// </summary>
        ElemInfo selectedBaseElemInfo_;
        public ElemInfo SelectedBaseElemInfo { get { return selectedBaseElemInfo_; } }

        public enum SelectMode
        {
            Base,
            Material,
        }
        /// <summary>
        /// Starts as Base, the enum's first value, and only the submit, base-confirm and
        /// base-change handlers change it.
        /// </summary>
        SelectMode selectMode_;

        /// <summary>
        /// Set to WeaponL in setup and afterwards by the tab callback; setSortInteractable checks
        /// it.
        /// </summary>
        CatalogTableAccessor.Category curTab_;
        public CatalogTableAccessor.Category CurTab { get { return curTab_; } }

        public SelectMode GearSelectMode { get { return selectMode_; } }

        #endregion

        #region event
        /// <summary>
        /// CRC32 ids of the sound effect names, computed once in setup and passed to playSE.
        /// </summary>
        uint sePositive_;
        uint seNegative_;
        /// <summary>
        /// Subscription to the inheritance request chain; disposed when the result arrives or in
        /// OnDestroy.
        /// </summary>
        IDisposable apiHandle_;
        /// <summary>
        /// Per-frame experience animation; expBar disposes any running one first, so at most one
        /// runs.
        /// </summary>
        IDisposable rxHandle_;
        #endregion

        #region runtime param
        /// <summary>
        /// Upper bound on materials, enforced in selectItem and shown through materialListMax_.
        /// </summary>
        const int SELECT_MAX = 10;
        #endregion

        /// <summary>
        /// Sets the initial empty state, then wires the submit, base-confirm, list-tap, tab, sort
        /// and base-change handlers. showOtherPage is invoked only after the inheritance result
        /// window finishes.
        /// </summary>
        public void setup(TexClusterForImage.ManagerRoot texManager, global::Common.Fx.Body blur, Action showOtherPage)
		{
            UserStatus us = UserStatus.Instance;
            MessageTableAccessor mt = Singleton<MessageTableAccessor>.InstanceOrNull;

            sePositive_ = CRC32.compute("button_positive");
            seNegative_ = CRC32.compute("button_negative");

            // The accessor's icon needs the texture manager before setParam(null) clears the
            // panel.
            armStatusAccessor_.setup(texManager);
            armStatusAccessor_.setParam(null);

            selectedArmamentElemInfo_ = new List<ElemInfo>();
            nextLv_.maxValue = 0;
            nextLvPts_.setValue(0);
            // Null is the same value expBar uses when no quality is to be shown.
            totalQualityPts_.setTargetValue(null);
            foreach (SelectedItem item in materials_)
            {
                // Tapping a filled slot routes to onTappedSelectedItem, which removes that
                // material.
                item.setup(texManager, onTappedSelectedItem);
            }
            materialListNum_.setValue(null);
            materialListMax_.setValue(SELECT_MAX);

            // Hidden until a base is confirmed; submitBaseBtn_ is the visible submit control in
            // Base mode.
            submitBtn_.gameObject.SetActive(false);
            submitBtn_.onClick.AddListener(() =>
            {
                // Acts only after a base is confirmed and at least one material is chosen.
                if (selectMode_ == SelectMode.Material && selectedArmamentElemInfo_.Count > 0)
                {
                    // Looks up the base's display name, opens the final confirmation window and
                    // sends the request when the user confirms there.
                    Action inheritance = () =>
                    {
                        string baseName = string.Empty;
                        // The name table depends on the base's runtime type. Any type other than
                        // weapon or equipment stops with an error and sends nothing.
                        if (selectedBaseElemInfo_.data is UserData.Wep)
                        {
                            baseName = mt.getMessage(Singleton<Weapon_BaseTableAccessor>.InstanceOrNull.getName(selectedBaseElemInfo_.CatId));
                        }
                        else if (selectedBaseElemInfo_.data is UserData.Equip)
                        {
                            baseName = mt.getMessage(Singleton<Equipment_BaseTableAccessor>.InstanceOrNull.getName(selectedBaseElemInfo_.CatId));
                        }
                        else
                        {
                            Diagnostics.Error.stop("ベースとしておかしい");
                            return;
                        }

                        // The callback gets the confirmation window as body, which stays open
                        // until the effect sequence emits.
                        InheritanceFinalWin.Body.create(baseName, selectedArmamentElemInfo_, body =>
                        {
                            UserData.Arma base_ = (UserData.Arma)selectedBaseElemInfo_.data;
                            List<long> wepList = new List<long>();
                            List<long> equipList = new List<long>();
                            CatalogTableAccessor ct = Singleton<CatalogTableAccessor>.InstanceOrNull;
                            // Splits material unique ids by catalog category into the weapon and
                            // equipment arrays of the request. Items in other categories are only
                            // warned about and left out.
                            foreach (ElemInfo info in selectedArmamentElemInfo_)
                            {
                                CatalogTableAccessor.Category cat = ct.get(info.id).category;

                                if (cat == CatalogTableAccessor.Category.WeaponL || cat == CatalogTableAccessor.Category.WeaponS)
                                {
                                    wepList.Add(info.wepData.UniqueId);
                                }
                                else if (cat == CatalogTableAccessor.Category.EquipL || cat == CatalogTableAccessor.Category.EquipA)
                                {
                                    equipList.Add(info.equipData.UniqueId);
                                }
                                else
                                {
                                    Diagnostics.Error.warn("変なの混ざっとる");
                                }
                            }

                            Common.LvUpUpgWindow.Effect.Inheritance efc = null;

                            // The connecting indicator stays up until the response reaches
                            // SelectMany.
                            Common.LoadingEffect.Handle handle = Common.LoadingEffect.play(Common.LoadingEffect.Type.Connecting);
                            // The base id goes into the weapon field or the equipment field
                            // depending on its type, and the other field is sent as 0.
                            apiHandle_ = WebApi.Caller.api_armament_inheritance(
                                new Dictionary<string, object>()
                                {
                                    { "base_weapon_number", base_ is UserData.Wep ? base_.UniqueId : 0 },
                                    { "base_equipment_number", base_ is UserData.Wep ? 0 : base_.UniqueId },
                                    { "weapon_numbers", wepList.ToArray() },
                                    { "equipment_numbers", equipList.ToArray() },
                                })
                                .SelectMany(res =>
                                {
                                    handle.Dispose();

                                    // Consumed materials are removed from the list display and
                                    // from the user's weapon or equipment lists before the base is
                                    // replaced.
                                    lastSelectedElemInfo_ = null;
                                    selectedBaseElemInfo_ = null;
                                    foreach (ElemInfo info in selectedArmamentElemInfo_)
                                    {
                                        armaHandler_.remove((UserData.Arma)info.data);
                                        CatalogTableAccessor.Category cat = ct.get(info.id).category;

                                        if (cat == CatalogTableAccessor.Category.WeaponL || cat == CatalogTableAccessor.Category.WeaponS)
                                        {
                                            UserStatus.Instance.weaponList.remove(info.wepData.UniqueId);
                                        }
                                        else if (cat == CatalogTableAccessor.Category.EquipL || cat == CatalogTableAccessor.Category.EquipA)
                                        {
                                            UserStatus.Instance.equipmentList.remove(info.equipData.UniqueId);
                                        }
                                        else
                                        {
                                            Diagnostics.Error.warn("なんか混ざってるし");
                                        }
                                    }
                                    // Cleared only after the loop, because the loop iterates this
                                    // list.
                                    selectedArmamentElemInfo_.Clear();

                                    // The old base entry is removed and a new object built from
                                    // the response is added under the same list.
                                    UserData.Arma createArma = null;
                                    if (base_ is UserData.Wep)
                                    {
                                        // old data remove
                                        UserStatus.Instance.weaponList.remove(base_.UniqueId);
                                        createArma = new UserData.Wep(res.Result.After.Weapon);
                                        UserStatus.Instance.weaponList.add((UserData.Wep)createArma);

                                        // If a character has the upgraded item equipped, its slot
                                        // is pointed at the new object. FirstOrDefault yields a
                                        // default pair with key 0 when no character holds it,
                                        // hence the zero check.
                                        CatalogTableAccessor.Category cat = ct.get(createArma.Id).category;
                                        if(cat == CatalogTableAccessor.Category.WeaponL)
                                        {
                                            uint targetCharaId = us.characterList.FirstOrDefault(x => x.Value.WepLong.UniqueId == createArma.UniqueId).Key;
                                            if(targetCharaId != 0)
                                            {
                                                us.characterList[targetCharaId].setWepLong((UserData.Wep)createArma);
                                            }
                                        }
                                        else
                                        {
                                            uint targetCharaId = us.characterList.FirstOrDefault(x => x.Value.WepShort.UniqueId == createArma.UniqueId).Key;
                                            if(targetCharaId != 0)
                                            {
                                                us.characterList[targetCharaId].setWepShort((UserData.Wep)createArma);
                                            }
                                        }
                                    }
                                    else if (base_ is UserData.Equip)
                                    {
                                        // old data remove
                                        UserStatus.Instance.equipmentList.remove(base_.UniqueId);
                                        createArma = new UserData.Equip(res.Result.After.Equipment);
                                        UserStatus.Instance.equipmentList.add((UserData.Equip)createArma);

                                        CatalogTableAccessor.Category cat = ct.get(createArma.Id).category;
                                        if(cat == CatalogTableAccessor.Category.EquipA)
                                        {
                                            uint targetCharaId = us.characterList.FirstOrDefault(x => x.Value.ArmEquip.UniqueId == createArma.UniqueId).Key;

                                            if(targetCharaId != 0)
                                            {
                                                us.characterList[targetCharaId].setArmEquip((UserData.Equip)createArma);
                                            }
                                        }
                                        else
                                        {
                                            uint targetCharaId = us.characterList.FirstOrDefault(x => x.Value.LegEquip.UniqueId == createArma.UniqueId).Key;
                                            if(targetCharaId != 0)
                                            {
                                                us.characterList[targetCharaId].setLegEquip((UserData.Equip)createArma);
                                            }
                                        }
                                    }

                                    // Refreshes the list handler's cached gear after the user
                                    // lists changed.
                                    armaHandler_.updateGearCash();

                                    efc = GameObject.Instantiate<global::Common.LvUpUpgWindow.Effect.Inheritance>(effectPrefab_, FramePageController.WindowRoot);

                                    // The flags say whether level and quality rose. For example, a
                                    // base going from Lv 5 to Lv 7 with unchanged quality passes
                                    // true, false.
                                    return efc.create(texManager, createArma, createArma.LvData.Lv - base_.LvData.Lv > 0, createArma.LvData.Quality - base_.LvData.Quality > 0);

                                })
                                .Subscribe(arma =>
                                {
                                    // ApiHandle削除
                                    apiHandle_.Dispose();
                                    apiHandle_ = null;

                                    // The effect has finished once it emits, so it is removed
                                    // before the result window opens.
                                    GameObject.Destroy(efc.gameObject);
                                    efc = null;

                                    body.close(null, false);

                                    Sound.Player.playSE("jgl_lv_up");
                                    // The old level and quality are passed so the result window
                                    // can show the change. When it finishes, the parent is set to
                                    // return to the inheritance page.
                                    global::Common.LvUpUpgWindow.LvUpResultWin.create(
                                        texManager,
                                        arma,
                                        0,
                                        base_.LvData.Lv,
                                        base_.LvData.Quality,
                                        arma.LvData.PsvSkills,
                                        FramePageController.WindowRoot,
                                        "P_LAB_MSG_INHERITANCE_DONE",
                                        finishCallback: () =>
                                        {
                                            ((SubPageRoot)parent_).setBack(SubPageRoot.FirstPageType.Inheritance);
                                            showOtherPage?.Invoke();
                                        });

                                    // Resets the screen to Base mode: empty status panel and
                                    // slots, re-sorted list, base-confirm button visible, base
                                    // change disabled.
                                    armStatusAccessor_.setParam(null);
                                    refreshItems();
                                    selectMode_ = SelectMode.Base;
                                    showArmaList();
                                    setSortInteractable();

                                    refreshCapacityText();

                                    selectMaterial_.SetActive(false);
                                    selectBase_.SetActive(true);
                                    submitBtn_.gameObject.SetActive(false);
                                    submitBaseBtn_.gameObject.SetActive(true);
                                    baseChangeBtn_.interactable = false;
                                });
                        });
                    };

                    // A base already at max level gets a yes/no warning first. Only the first
                    // callback runs inheritance; the other two just close the dialog.
                    if (selectedBaseElemInfo_.data.LvData.Lv >= selectedBaseElemInfo_.data.LvData.MaxLv)
                    {
                        Sub.UI.SimpleWindow.SimpleDialog.createYesNo(FramePageController.WindowRoot, string.Empty,
                        mt.getMessage("P_LAB_MSG_INHERITANCE_WARN_LVMAX"),
                        _dialog =>
                        {
                            inheritance();
                            return true;
                        },
                        _dialog => true,
                        _dialog => true
                        );
                    }
                    else
                    {
                        inheritance();
                    }
                }
            });

            // Stays disabled until a tapped candidate can still gain level or quality.
            submitBaseBtn_.interactable = false;
            submitBaseBtn_.onClick.AddListener(() => {

                // Confirms the candidate: switches to Material mode, swaps the two submit buttons
                // and re-sorts the list so marks match the new mode.
                if (selectMode_ == SelectMode.Base && lastSelectedElemInfo_ != null)
                {
                    selectMode_ = SelectMode.Material;
                    submitBaseBtn_.gameObject.SetActive(false);
                    submitBtn_.gameObject.SetActive(true);
                    // Materials may survive a base change, so the submit button can be enabled
                    // right away.
                    submitBtn_.interactable = selectedArmamentElemInfo_.Count > 0;
                    selectedBaseElemInfo_ = lastSelectedElemInfo_;
                    lastSelectedElemInfo_ = null;

                    selectBase_.SetActive(false);
                    selectMaterial_.SetActive(true);
                    baseChangeBtn_.interactable = true;
                    showArmaList();
                }
            });

            // The first tab shown is the long-weapon category.
            curTab_ = CatalogTableAccessor.Category.WeaponL;

            // List tap callback. In Base mode it replaces the candidate; in Material mode it
            // toggles a material through selectItem. isSilent suppresses the tap sound.
            armaHandler_.setup(texManager, this, armaBlocksRoot_,
                (info,isSilent) =>
                {
                    if (null == info) return;

                    if (selectMode_ == SelectMode.Base)
                    {
                        ElemInfo _info = info as ElemInfo;

                        // An item already chosen as a material cannot become the base; the tap is
                        // dropped without a sound.
                        ElemInfo findResult = selectedArmamentElemInfo_.Find(x => x.isEqual(_info));

                        if (findResult != null)
                        {
                            return;
                        }

                        armStatusAccessor_.setParam((UserData.Arma)info.data);
                        if(lastSelectedElemInfo_ != null)
                        {
                            // Only one candidate carries a check mark; the previous one is erased
                            // and deselected first.
                            this.armaHandler_.eraseCheckMark(lastSelectedElemInfo_);
                            lastSelectedElemInfo_.unSelect();
                            lastSelectedElemInfo_ = null;
                        }

                        _info.setSelect(selectMode_);
                        lastSelectedElemInfo_ = _info;
                        selectedBaseElemInfo_ = lastSelectedElemInfo_;
                        // Passing the current material experience makes preTotalExp equal totalExp
                        // inside refreshItems, so the bar jumps straight to its value with no
                        // animation.
                        refreshItems(calcTotalExp());
                        // Enabled if the candidate can still gain either level or quality. For
                        // example, a max-level item with quality below qualityMax is still
                        // accepted.
                        submitBaseBtn_.interactable = lastSelectedElemInfo_.data.LvData.Lv < lastSelectedElemInfo_.data.LvData.MaxLv ||
                                                      lastSelectedElemInfo_.data.LvData.Quality < Singleton<DefinesTableAccessor>.Instance.qualityMax;
                    }
                    else
                    {
                        selectItem(info);
                    }

                    if (!isSilent) { Sound.Player.playSE(sePositive_); }
                });

            {
                // Hides the list in the direction of travel, waits one frame, then switches
                // curTab_ and shows the next category. fadeDir is true when moving to a higher tab
                // index.
                System.Action<int, int> onTabChanged;

                onTabChanged = (src, dst) =>
                {
                    bool fadeDir = src < dst;

                    Observable
                        .ReturnUnit()
                        .Do(_ => armaHandler_.hide(fadeDir))
                        .DelayFrame(1)
                        .Subscribe(_ =>
                        {
                            curTab_ = GearTabTable.getTabType(dst);
                            armaHandler_.showNext(fadeDir);
                            setSortInteractable();
                            setSortLabel();

                        })
                        .AddTo(gameObject)
                        ;
                };

                tab_.onChanged = onTabChanged;

                capacityHandler_.setup(capacityRoot_);
                refreshCapacityText();

                if (lastSelectedElemInfo_ != null)
                {
                    // Clears the new mark for the candidate's catalog id when a candidate exists
                    // at this point.
                    UserStatus.Instance.newMarkData.setOld(lastSelectedElemInfo_.CatId);
                }

                setSortInteractable();
                setSortLabel();

                // setSortLabel is passed as the callback so the labels follow the sort chosen in
                // the sort window.
                sortButton_.onClick.AddListener(() => armaHandler_.onSortTapped(texManager, setSortLabel));

                selectBaseMsg_.text = string.Format(
                    mt.getMessage("P_LAB_MSG_SELECT_FORMAT"),
                    mt.getMessage("P_LAB_MSG_SELECT_BASE"));
                selectMaterialMsg_.text = string.Format(
                    mt.getMessage("P_LAB_MSG_SELECT_FORMAT"),
                    mt.getMessage("P_LAB_MSG_SELECT_MATERIAL"));

                selectBase_.SetActive(true);
                selectMaterial_.SetActive(false);
                baseChangeBtn_.interactable = false;
                // Only in Material mode, and after confirmation, the confirmed base becomes the
                // candidate again and the screen returns to Base mode; chosen materials are kept.
                baseChangeBtn_.onClick.AddListener(() =>
                {
                    if(selectMode_ == SelectMode.Material)
                    {
                        Sub.UI.SimpleWindow.SimpleDialog.createYesNo(FramePageController.WindowRoot, string.Empty,
                            mt.getMessage("P_LAB_MSG_BASE_CHANGE"),
                            _dialog =>
                            {
                                baseChangeBtn_.interactable = false;
                                selectMode_ = SelectMode.Base;
                                lastSelectedElemInfo_ = selectedBaseElemInfo_;
                                selectedBaseElemInfo_ = null;
                                showArmaList();
                                submitBtn_.gameObject.SetActive(false);
                                submitBaseBtn_.gameObject.SetActive(true);

                                selectBase_.SetActive(true);
                                selectMaterial_.SetActive(false);

                                refreshItems();

                                return true;
                            },
                            _dialog => true,
                            _dialog => true
                        );
                    }
                });

                blur_.setup(blur);
                blur_.blurIn(FadeInTimeLength);
            }
        }
        /// <summary>
        /// Releases selection references and disposes both subscriptions if they are still active.
        /// </summary>
        void OnDestroy()
        {
            this.lastSelectedElemInfo_ = null;
            this.selectedArmamentElemInfo_.Clear();
            this.selectedArmamentElemInfo_ = null;
            this.selectedBaseElemInfo_ = null;

            if (null != this.apiHandle_)
            {
                this.apiHandle_.Dispose();
            }
            this.apiHandle_ = null;

            if (null != this.rxHandle_)
            {
                this.rxHandle_.Dispose();
            }
            this.rxHandle_ = null;
        }

        /// <summary>
        /// The handler supplies the label text for the active sort and direction.
        /// </summary>
        void setSortLabel()
        {
            string sortType, ascDsc;
            armaHandler_.setSortLabel(out sortType, out ascDsc);

            sortType_.text = sortType;
            sortAscDsc_.text = ascDsc;
        }

        /// <summary>
        /// The sort button is enabled only if the user owns at least one item with a non-zero
        /// unique id in the current tab's category. Categories outside these four leave it
        /// unchanged.
        /// </summary>
        void setSortInteractable()
        {
            CatalogTableAccessor ct = Singleton<CatalogTableAccessor>.Instance;
            if (curTab_ == CatalogTableAccessor.Category.WeaponL || curTab_ == CatalogTableAccessor.Category.WeaponS)
            {
                sortButton_.interactable = (
                    0 != UserStatus.Instance.weaponList.findAll(x =>
                    {
                        CatalogTableAccessor.Category tgtCharaTab = ct.get(x.Value.Id).category;
                        return tgtCharaTab == curTab_ && x.Value.UniqueId != 0;
                    }).Length
                );
            }
            else if (curTab_ == CatalogTableAccessor.Category.EquipA || curTab_ == CatalogTableAccessor.Category.EquipL)
            {
                sortButton_.interactable = (
                    0 != UserStatus.Instance.equipmentList.findAll(x =>
                    {
                        CatalogTableAccessor.Category tgtCharaTab = ct.get(x.Value.Id).category;
                        return tgtCharaTab == curTab_ && x.Value.UniqueId != 0;
                    }).Length
                );
            }
        }

        void refreshCapacityText()
        {
            capacityHandler_.refresh();
        }

        /// <summary>
        /// isBack_ marks a started fade-out, and isBackFadeDone_ marks a finished one.
        /// </summary>
        bool isBack_ = false;
        bool isBackFadeDone_ = false;
        /// <summary>
        /// The first accepted tap starts the blur fade-out and refuses the back. When the fade
        /// ends, onTappedBackBtn runs again and this returns true. Taps during the fade, or while
        /// the blur is still running, are refused.
        /// </summary>
        protected override bool onTappedBackBtnCore()
        {
            global::Common.BackKeyChecker.tellBackKeyProcIsDone();

            if (isBackFadeDone_)
            {
                return true;
            }

            if (isBack_)
            {
                return false;
            }

            if(blur_.isNowBlur)
            {
                return false;
            }

            isBack_ = true;

            blur_.blurOut(() =>
            {
                isBackFadeDone_ = true;
                // Skipped while a page transition runs.
                if (!FramePageController.IsTrans)
                {
                    onTappedBackBtn();
                }
            });

            return false;
        }

        /// <summary>
        /// Toggles one material and returns true only when it was newly added. Invalid icons, the
        /// base itself, and additions beyond SELECT_MAX return false with no change.
        /// </summary>
        bool selectItem(global::Common.CatalogHolder.ElemInfo info)
        {
            if (!((ElemInfo)info).IsValidIcon)
            {
                return false;
            }

            if( selectedBaseElemInfo_ != null && selectedBaseElemInfo_.isEqual((ElemInfo)info))
            {
                return false;
            }

            // Captured before the change so expBar animates from the old material total to the new
            // one.
            long preTotalExp = calcTotalExp();

            bool ret = false;
            int findIx = selectedArmamentElemInfo_.FindIndex(x => x.isEqual((ElemInfo)info));
            ElemInfo _info = info as ElemInfo;

            if (findIx >= 0)
            {
                this.selectedArmamentElemInfo_.RemoveAt(findIx);
                _info.unSelect();
            }
            else
            {
                if (selectedArmamentElemInfo_.Count < SELECT_MAX)
                {
                    _info.setSelect(SelectMode.Material);
                    this.selectedArmamentElemInfo_.Add(_info);
                    ret = true;
                }
            }

            refreshItems(preTotalExp);

            submitBtn_.interactable = selectedArmamentElemInfo_.Count > 0;

            return ret;
        }

        /// <summary>
        /// For each material: its table material experience, plus the cost of every level below its
        /// current level and its current experience, scaled by materialExpRate and floored. For
        /// example, Lv 3, costs 100 and 150, Exp 20, rate 0.5 and material exp 30 give floor(270 ×
        /// 0.5) + 30 = 165.
        /// </summary>
        long calcTotalExp()
        {
            long totalExp = 0;

            CatalogTableAccessor catalogTable = Singleton<CatalogTableAccessor>.InstanceOrNull;
            DefinesTableAccessor definesTable = Singleton<DefinesTableAccessor>.InstanceOrNull;

            Weapon_BaseTableAccessor wepTable = Singleton<Weapon_BaseTableAccessor>.InstanceOrNull;
            Equipment_BaseTableAccessor equipTable = Singleton<Equipment_BaseTableAccessor>.InstanceOrNull;
            Weapon_CostTableAccessor wepCostTable = Singleton<Weapon_CostTableAccessor>.Instance;
            Equipment_CostTableAccessor equipCostTable = Singleton<Equipment_CostTableAccessor>.Instance;

            Func<uint, ushort> getMaterialExp = null;
            Func<int, int, int> getCost = null;

            // Only these four categories have entries; a material of any other category makes the
            // lookup throw KeyNotFoundException.
            Dictionary<int, Func<uint, ushort>> matExpFuncDic = new Dictionary<int, Func<uint, ushort>>()
            {
                { (int)CatalogTableAccessor.Category.WeaponL, wepTable.getMaterialExp },
                { (int)CatalogTableAccessor.Category.WeaponS, wepTable.getMaterialExp },
                { (int)CatalogTableAccessor.Category.EquipL, equipTable.getMaterialExp },
                { (int)CatalogTableAccessor.Category.EquipA, equipTable.getMaterialExp }
            };

            Dictionary<int, Func<int, int, int>> costFuncDic = new Dictionary<int, Func<int, int, int>>()
            {
                { (int)CatalogTableAccessor.Category.WeaponL, wepCostTable.getCost },
                { (int)CatalogTableAccessor.Category.WeaponS, wepCostTable.getCost },
                { (int)CatalogTableAccessor.Category.EquipL, equipCostTable.getCost },
                { (int)CatalogTableAccessor.Category.EquipA, equipCostTable.getCost },
            };

            for (int index = 0; index < this.selectedArmamentElemInfo_.Count; index++)
            {
                short lv = this.selectedArmamentElemInfo_[index].data.LvData.Lv;
                byte raritySum = this.selectedArmamentElemInfo_[index].rarity;
                long cost = 0;
                uint catId = this.selectedArmamentElemInfo_[index].id;
                CatalogTableAccessor.Category cat = catalogTable.get(catId).category;

                getMaterialExp = matExpFuncDic[(int)cat];
                getCost = costFuncDic[(int)cat];

                totalExp += getMaterialExp(catId);

                // Starts at level 1, so a Lv 1 material adds only its current experience to cost.
                for (int expIndex = 1; expIndex < lv; expIndex++)
                {
                    cost += getCost(raritySum, expIndex);
                }

                cost += this.selectedArmamentElemInfo_[index].data.LvData.Exp;
                totalExp += Mathf.FloorToInt(cost * definesTable.materialExpRate);
            }
            
            return totalExp;
        }

        /// <summary>
        /// Re-sorts the active tab with its saved sort and filter settings, which refreshes the
        /// displayed items.
        /// </summary>
        void showArmaList()
        {
            global::Common.SortFilterWin.SaveData currentTabSaveData = armaHandler_.getActiveSortSaveData();
            armaHandler_.sort(currentTabSaveData.sortSetting, currentTabSaveData.filterSetting);
        }

        /// <summary>
        /// Both totals include the base's own experience, so the bar animates from preTotalExp plus
        /// base exp to base exp plus all material exp. With no base, only material exp is used.
        /// </summary>
        void refreshItems(long preTotalExp = 0)
        {
            for (int count = 0; count < this.materials_.Length; count++ )
            {
                this.materials_[count].setActive(false);
            }
            long totalExp = 0;
            if(selectedBaseElemInfo_ != null)
            {
                totalExp = selectedBaseElemInfo_.data.LvData.Exp;
                preTotalExp += selectedBaseElemInfo_.data.LvData.Exp;
            }
            int materialTotalQuality = 0;
            for (int index = 0; index < this.selectedArmamentElemInfo_.Count; index++)
            {
                // Slot order matches selection order, and material qualities are summed for the
                // quality preview.
                this.materials_[index].setData(this.selectedArmamentElemInfo_[index]);
                materialTotalQuality += selectedArmamentElemInfo_[index].data.LvData.Quality;
            }
            totalExp += calcTotalExp();

            if (selectedArmamentElemInfo_.Count == 0)
            {
                materialListNum_.setValue(null);
            }
            else
            {
                materialListNum_.setValue(selectedArmamentElemInfo_.Count);
            }
            if(selectedBaseElemInfo_ != null)
            {
                expBar(selectedBaseElemInfo_, preTotalExp, totalExp, materialTotalQuality);
            }
            else
            {
                // With no confirmed base, the tentative candidate is previewed, or nothing if it
                // is null too.
                expBar(lastSelectedElemInfo_, preTotalExp, totalExp, materialTotalQuality);
            }
        }

        /// <summary>
        /// Restarts the preview. It sets the capped combined quality, then interpolates experience
        /// from preTotalExp to totalExp over one accumulated fixedDeltaT unit, calling nextLvBar
        /// each frame.
        /// </summary>
        void expBar(ElemInfo elemInfo, long preTotalExp, long totalExp, int materialQuality)
        {
            if(rxHandle_ != null)
            {
                rxHandle_.Dispose();
                rxHandle_ = null;
            }

            // A combined quality of exactly 0 shows null. A null elemInfo also ends in null,
            // because finalQuality below is then null.
            if ((elemInfo?.data.LvData.Quality + materialQuality ?? 0) == 0 && (elemInfo?.data.LvData.Quality + materialQuality) != null)
            {
                totalQualityPts_.setTargetValue(null);
            }
            else
            {
                DefinesTableAccessor dtTable = Singleton<DefinesTableAccessor>.InstanceOrNull;

                CountUpFx tmp = totalQualityPts_;

                int? finalQuality = elemInfo?.data.LvData.Quality + materialQuality;
                // For example, base 80 plus materials 40 with qualityMax 100 shows 100.
                if (finalQuality != null && finalQuality > dtTable.qualityMax)
                {
                    finalQuality = dtTable.qualityMax;
                }
                tmp.setTargetValue((long?)finalQuality);

            }

            long exp = preTotalExp;
            // For example, pre 100 and total 300 at time 0.5 pass 200 to nextLvBar.
            float expDiff = totalExp - preTotalExp;
            float time = 0;

            rxHandle_ = Observable.EveryUpdate().Subscribe(_ =>
            {
                time += Timer.Statics.fixedDeltaT();
                if (time < 1)
                {
                    // A base already at its max level is fed 0 experience, so the bar stays full
                    // and no gain is shown.
                    int lv = nextLvBar(
                        elemInfo,
                        (elemInfo?.data.LvData.Lv ?? 0) < (elemInfo?.data.LvData.MaxLv ?? 0) ? ((exp + expDiff * time) / 1f) : 0,
                        materialQuality);

                    armStatusAccessor_.setParam((UserData.Arma)elemInfo?.data, lv);
                }
                else
                {
                    int lv = nextLvBar(
                        elemInfo,
                        (elemInfo?.data.LvData.Lv ?? 0) < (elemInfo?.data.LvData.MaxLv ?? 0) ? totalExp : 0,
                        materialQuality);

                    armStatusAccessor_.setParam((UserData.Arma)elemInfo?.data, lv);

                    // At the end of the interval the exact total is applied once and the animation
                    // stops itself.
                    rxHandle_.Dispose();
                    rxHandle_ = null;
                }
            }).AddTo(gameObject);
        }

        /// <summary>
        /// Spends totalExp on successive levels starting at the current level. Each level's cost is
        /// scaled by the item's enhance cost scale and rounded, and the walk stops at the first
        /// unaffordable level or at the max. It sets the slider and remaining points, then returns
        /// the levels gained.
        /// </summary>
        int nextLvBar(ElemInfo info, float totalExp, int materialQuality)
        {
            if (null == info)
            {
                nextLv_.value = 0;
                nextLvPts_.setValue(0);

                return 0;
            }

            Weapon_BaseTableAccessor wepTable = Singleton<Weapon_BaseTableAccessor>.Instance;
            Equipment_BaseTableAccessor eqTable = Singleton<Equipment_BaseTableAccessor>.Instance;
            Weapon_CostTableAccessor wepCost = Singleton<Weapon_CostTableAccessor>.Instance;
            Equipment_CostTableAccessor eqCost = Singleton<Equipment_CostTableAccessor>.Instance;

            UserData.BaseWithLvData data = info.data;

            float lvCostScale = 1;
            if (data is UserData.Wep)
            {
                lvCostScale = wepTable.getEnhanceCostScale(info.id);
            }
            else
            {
                lvCostScale = eqTable.getEnhanceCostScale(info.id);
            }

            int startLv = info.data.LvData.Lv;
            int limitLv = startLv;

            // For example, Lv 5 with scaled costs 100, 120 and 140 and 250 exp: it pays 100, then
            // 120, and stops at 140 with 30 left. limitLv is 7, the slider shows 30 of 140, 110
            // points remain, and it returns 2.
            for (int lv = 0; info.data.LvData.Lv + lv <= info.data.LvData.MaxLv; lv++)
            {
                limitLv = startLv + lv;
                int lvCost = 0;

                if (data is UserData.Wep)
                {
                    lvCost = Mathf.RoundToInt(wepCost.getCost(info.rarity, limitLv) * lvCostScale);
                }
                else
                {
                    lvCost = Mathf.RoundToInt(eqCost.getCost(info.rarity, limitLv) * lvCostScale);
                }

                if (totalExp >= lvCost)
                {
                    totalExp -= lvCost;
                }
                else
                {
                    break;
                }
            }

            // At max level the slider max is 0 and its value equals that max, so the bar reads as
            // full.
            nextLv_.maxValue =
                (limitLv >= info.data.LvData.MaxLv) ? 0 :
                (data is UserData.Wep ?
                 wepCost.getCost(info.rarity, limitLv) * lvCostScale :
                 eqCost.getCost(info.rarity, limitLv) * lvCostScale);

            nextLv_.value =
                (limitLv >= info.data.LvData.MaxLv) ? nextLv_.maxValue :
                totalExp;

            // No remaining-points label when the base already is, or would become, max level.
            if (info.data.LvData.Lv >= info.data.LvData.MaxLv || limitLv >= info.data.LvData.MaxLv)
            {
                this.nextLvPts_.setValue(null);
            }
            else if( nextLv_.maxValue  > totalExp)
            {
                this.nextLvPts_.setValue(nextLv_.maxValue  - totalExp);
            }
            else
            {
                this.nextLvPts_.setValue(null);
            }

            return limitLv - info.data.LvData.Lv;
        }

        /// <summary>
        /// Handles a tap on a filled material slot. The item is already selected, so selectItem
        /// removes it and returns false. It is then deselected, the negative sound plays and its
        /// list check mark is erased.
        /// </summary>
        void onTappedSelectedItem(global::Common.CatalogHolder.ElemInfo info_)
        {
            ElemInfo info = (ElemInfo)info_;
            bool isSelect = info.IsSelected;
            bool select = selectItem(info);
            if(select)
            {
                // Reached only when the tapped item was not yet selected and was added.
                info.setSelect(info.SelectMode);
            }
            else
            {
                info.unSelect();
            }
            
            if (!select)
            {
                if (isSelect)
                {
                    Sound.Player.playSE(seNegative_);
                    this.armaHandler_.eraseCheckMark(info);
                }
            }
        }

        /// <summary>
        /// Static page data: the prefab name, no background or BGM override, and the title from the
        /// LAB_INHERITANCE key.
        /// </summary>
        public class StaticParameters : StaticParametersBase
        {
            public override string PrefabName { get { return "LaboratorySubPageInheritance"; } }
            public override string BgPrefabName { get { return null; } }
            public override string BgmName { get { return null; } }

            public override string Title { get { return nmlTitle("LAB_INHERITANCE"); } }
        }
    }
}
