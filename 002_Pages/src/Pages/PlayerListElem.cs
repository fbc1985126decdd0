/*
 * Drives one row of a battle-room player list and the vertical scroll list that holds those rows.
 * Each row is reset from an ElemInfo that is a user, an invite slot or a connecting slot. For
 * users, it fills in name, levels, title, character, gear and special-skill visuals. Every frame
 * it re-reads the synchronizer's per-player status to toggle the lobby, chat, ready-check and
 * sleep indicators and the host's kick button. Taps and completed holds on the row's detail,
 * change and kick controls go to callbacks stored on the ScrollHolder, which also keeps rows
 * ordered by slot id and can switch tapping off.
 */
using System;
using System.Linq;
using TexClusterForImage;
using UI;
using UnityEngine;
using UnityEngine.UI;
using Common;

namespace Pages
{
    namespace Frame
    {
        namespace BattleRoom
        {
            namespace PlayerList
            {
                /// <summary>
                /// Pooled scroll row. firstInitialize wires texture managers and button listeners
                /// once, reset binds data for each new ElemInfo, and update runs every frame to
                /// handle input and refresh status indicators from Synchronizer2.
                /// </summary>
                [AddComponentMenu("Pages/Frame/BattleRoom/PlayerList/Elem")]
                public sealed class Elem : Common.PageLayout.BaseHolders.Elem<ElemInfo>
                {
                    /// <summary>
                    /// Binds a group of objects to one SyncStatus value; setup shows them only when
                    /// the given main status equals that value and sleepStatus is 0. Example: with
                    /// the status field compared as int 2, setup(2, 0) shows them and setup(2, 1)
                    /// hides them.
                    /// </summary>
                    [Serializable]
                    private class LobbyStatus
                    {
                        public BattleRoomController.SyncStatus status;
                        public GameObject[] obj_;

                        public void setup(int status, short sleepStatus)
                        {
                            var isActive = ((int)this.status == status);

                            foreach (var o in obj_)
                            {
                                // Null entries in the serialized array are skipped instead of
                                // throwing, so empty inspector slots are tolerated.
                                if (null == o) continue;

                                o.SetActive(isActive && 0 == sleepStatus);
                            }
                        }
                    }

                    /// <summary>
                    /// Same matching as LobbyStatus but against a ChatStatus value, and it
                    /// additionally requires mainStatus to be 0, so chat indicators can only appear
                    /// while the player's main status is zero and they are not sleeping.
                    /// </summary>
                    [Serializable]
                    private class ChatStatus
                    {
                        public BattleRoomController.ChatStatus status;
                        public GameObject[] obj_;

                        public void setup(int status, int mainStatus, short sleepStatus)
                        {
                            var isActive = ((int)this.status == status);

                            foreach (var o in obj_)
                            {
                                if (null == o) continue;

                                o.SetActive(isActive && 0 == mainStatus && 0 == sleepStatus);
                            }
                        }
                    }

                    /// <summary>
                    /// Ready-check indicators depend only on the check value, compared as a byte;
                    /// main status and sleep status have no effect on them.
                    /// </summary>
                    [Serializable]
                    private class CheckStatus
                    {
                        public BattleRoomController.ReadyCheckStatus status;
                        public GameObject[] obj_;

                        public void setup(byte status)
                        {
                            var isActive = ((byte)this.status == status);

                            foreach (var o in obj_)
                            {
                                if (null == o) continue;

                                o.SetActive(isActive);
                            }
                        }
                    }

                    /// <summary>
                    /// Sleep indicators match on the short sleep value, except that a mainStatus of
                    /// 3 hides every object whatever the match.
                    /// </summary>
                    [Serializable]
                    private class SleepStatus
                    {
                        public BattleRoomController.SleepStatus status;
                        public GameObject[]            obj_;

                        public void setup(short status, int mainStatus)
                        {
                            var isActive = ((short)this.status == status);

                            foreach (var o in obj_)
                            {
                                if (null == o) continue;

                                o.SetActive(3 == mainStatus ? false : isActive);
                            }
                        }
                    }

                    /// <summary>
                    /// Shows a weapon's base value and its attribute value. The weapon table entry
                    /// for id chooses the branch: when its second attribute is Nothing, the icon
                    /// index becomes -1 and the attribute text is given null and drawn white;
                    /// otherwise icon, value and battle color all come from attrInfo.
                    /// </summary>
                    [Serializable]
                    private class AttriParam
                    {
                        public UI.NumericText.Root          baseParam;
                        public UI.NumericText.Root      attrParam;
                        public Common.AttrIcon.Handler      attrIcon;

                        public void setup(Common.AttrTextColor.Handler attrTextColor, uint id, int baseValue, Common.Helper.CalcCharacterParameter.AttrParam.Info attrInfo)
                        {
                            baseParam.setValue(baseValue, false);

                            var weaponTable = Singleton<Weapon_BaseTableAccessor>.Instance;
                            if(Common.Attribute.Second.Nothing == weaponTable.get(id).attribute.snd)
                            {
                                attrIcon.setIdx(-1);
                                attrParam.setValue(null, true);
                                attrParam.color = UnityEngine.Color.white;
                            }
                            else
                            {
                                attrIcon.setIdx(attrInfo.index);
                                attrParam.setValue(attrInfo.value, true);
                                attrParam.color = attrTextColor.getBattleColor(attrInfo.index);
                            }
                        }
                    }

                    /// <summary>
                    /// Widgets for one equipment slot: the catalog icon loaded in reset, the
                    /// optional add marker toggled in update, and the pointer checker that gates
                    /// hold-to-detail input for that slot.
                    /// </summary>
                    [Serializable]
                    private class Gear
                    {
                        public Common.CatalogIcon.AutoHandler icon;
                        public GameObject add;
                        public UIGraphicPointerInsideChecker detailBtnPIC;
                    }

                    /// <summary>
                    /// After reset exactly one of these three roots is active, matching
                    /// ElemInfo.type.
                    /// </summary>
                    [SerializeField]
                    private GameObject userBase_;
                    [SerializeField]
                    private GameObject inviteBase_;
                    [SerializeField]
                    private GameObject connectBase_;

                    [SerializeField]
                    private UITextEx memberIndex_;
                    [SerializeField]
                    private UIFlipButton changeBtn_;
                    [SerializeField]
                    private UIGraphicPointerInsideChecker changeBtnPIC_;
                    [SerializeField]
                    private UIFlipButton kickBtn_;
                    [SerializeField]
                    private UIGraphicPointerInsideChecker kickBtnPIC_;
                    [SerializeField]
                    private Common.CatalogIcon.AutoHandler charaIcon_;
                    [SerializeField]
                    private UIGraphicPointerInsideChecker charaDetailBtnPIC_;
                    [SerializeField]
                    private ImageWithTexCluster titleIcon_;
                    [SerializeField]
                    private GameObject charaAdd_;
                    [SerializeField]
                    private ImageWithTexCluster spSkillIcon;
                    [SerializeField]
                    private UITextEx spSkillName;
                    /// <summary>
                    /// reset loads WepLong into shotGear_ and WepShort into closGear_; the detail
                    /// callbacks in update report the same pairing.
                    /// </summary>
                    [SerializeField]
                    private Gear shotGear_;
                    [SerializeField]
                    private Gear closGear_;
                    [SerializeField]
                    private Gear topsGear_;
                    [SerializeField]
                    private Gear btmsGear_;

                    /// <summary>
                    /// Host and guest variants are chosen by comparing slotId with HOST_ID, so
                    /// exactly one of each pair is active on a User row.
                    /// </summary>
                    [SerializeField]
                    private GameObject hostNumBg_;
                    [SerializeField]
                    private GameObject guestNumBg_;
                    [SerializeField]
                    private GameObject hostText_;
                    [SerializeField]
                    private GameObject guestText_;
                    [SerializeField]
                    private GameObject belt_;

                    /// <summary>
                    /// Each array entry owns the objects for one enum value. reset applies zero
                    /// inputs to all of them and update re-applies live values every frame.
                    /// </summary>
                    [SerializeField]
                    private LobbyStatus[] lobbyStatus_;

                    [SerializeField]
                    private ChatStatus[] chatStatus_;

                    [SerializeField]
                    private CheckStatus[] checkStatus_;

                    [SerializeField]
                    private SleepStatus[] sleepStatus_;

                    [SerializeField]
                    private UITextEx name_;
                    [SerializeField]
                    private UITextEx playerLv_;
                    [SerializeField]
                    private UITextEx playerRank_;
                    
                    /// <summary>
                    /// Set up with the row's slotId on every User reset.
                    /// </summary>
                    [SerializeField]
                    private ConnectionStatus.Handler connectingStatus_;

                    /// <summary>
                    /// Cache filled lazily by the Parent property.
                    /// </summary>
                    private ScrollHolder parent_;

                    /// <summary>
                    /// One FingerInput per hold target: the character detail area and the four gear
                    /// detail areas. Each is fed its own pointer-inside flag in update, so a
                    /// completed hold is attributed to the right control.
                    /// </summary>
                    private InputSystem.FingerInput fInput_         = new InputSystem.FingerInput(true);
                    private InputSystem.FingerInput fInputShotGear_ = new InputSystem.FingerInput(true);
                    private InputSystem.FingerInput fInputClosGear_ = new InputSystem.FingerInput(true);
                    private InputSystem.FingerInput fInputTopsGear_ = new InputSystem.FingerInput(true);
                    private InputSystem.FingerInput fInputBtmsGear_ = new InputSystem.FingerInput(true);

                    /// <summary>
                    /// True only for User rows; when false, update halts every frame and skips all
                    /// input handling.
                    /// </summary>
                    private bool         isInput_ = false;
                    /// <summary>
                    /// IsHolded from the previous frame, used to detect the frame on which a hold
                    /// begins.
                    /// </summary>
                    private bool         lastHolded_;
                    /// <summary>
                    /// Recomputed in each reset from the live user id; it blocks row taps in
                    /// onTapped and halts the row's hold every frame.
                    /// </summary>
                    private bool         isSelfUser_;

                    /// <summary>
                    /// Slot id treated as the room host: it selects the host visuals and is the
                    /// slot whose ready-check status gates the kick button.
                    /// </summary>
                    private const int HOST_ID = 1;

                    /// <summary>
                    /// Rebinds this pooled row to a new ElemInfo. Non-User rows stop after toggling
                    /// the three roots, with input off. User rows stop early, leaving the previous
                    /// text and icons in place, if WebSocketServer or Synchronizer2 is missing, or
                    /// after the slot visuals if unit is null. Otherwise the row loads every icon
                    /// and text and applies the zero state to all status indicators, so the
                    /// previous binding's values do not linger until update refreshes them.
                    /// </summary>
                    public override void reset(Sub.UI.FastScrollHolder.HolderBaseT<ElemInfo> parent, ElemInfo elemInfo)
                    {
                        base.reset(parent, elemInfo);

                        // Cleared first so that any early return below leaves input disabled.
                        isInput_ = false;
                        isSelfUser_ = elemInfo.userId == UserStatus.Instance.userData.UserId;

                        userBase_.SetActive(ElemInfo.Type.User == elemInfo.type);
                        inviteBase_.SetActive(ElemInfo.Type.Invite == elemInfo.type);
                        connectBase_.SetActive(ElemInfo.Type.Connect == elemInfo.type);

                        if(ElemInfo.Type.User != elemInfo.type) return;

                        isInput_ = true;

                        var server = WebSocketServer.Instance;
                        if(null == server) return;

                        var syncer = Synchronizer2.Instance;
                        if(null == syncer) return;

                        var slotId = elemInfo_.slotId;

                        memberIndex_.text = elemInfo_.index.ToString();
                        changeBtn_.gameObject.SetActive(elemInfo_.isSelf);
                        // Hidden on every reset; only update on the host shows it again.
                        kickBtn_.gameObject.SetActive(false);

                        hostNumBg_.SetActive(HOST_ID == slotId);
                        guestNumBg_.SetActive(HOST_ID != slotId);
                        hostText_.SetActive(HOST_ID == slotId);
                        guestText_.SetActive(HOST_ID != slotId);

                        belt_.SetActive(elemInfo_.isSelf);

                        connectingStatus_.setup(slotId);

                        // Without a unit the name, icons, level texts, status zeroing and skill
                        // display are all skipped.
                        if(null == elemInfo.unit) return;

                        name_.text         = elemInfo_.playerName;
                        charaIcon_.load(elemInfo_.unit.Character);
                        // A titleId of 0 hides the title icon; any other id is looked up and the
                        // image name is passed as both arguments to load.
                        if (0 == elemInfo_.titleId) {
                            titleIcon_.gameObject.SetActive(false);
                        } else {
                            titleIcon_.gameObject.SetActive(true);
                            var image = Singleton<Title_BaseTableAccessor>.Instance.getImage (elemInfo_.titleId);
                            titleIcon_.load (image, image);
                        }
                        
                        var calcParam = new Common.Helper.CalcCharacterParameter(elemInfo_.unit.Character);
                        shotGear_.icon.load(elemInfo_.unit.Character.WepLong);
                        closGear_.icon.load(elemInfo_.unit.Character.WepShort);
                        topsGear_.icon.load(elemInfo_.unit.Character.ArmEquip);
                        btmsGear_.icon.load(elemInfo_.unit.Character.LegEquip);

                        // Both level strings come from message-table format templates filled with
                        // the numeric levels.
                        playerLv_.text     = string.Format(Configs.getMessageStr("P_QUESTTOP_MSG_MULTI_ROOM_PLAYERLV"), elemInfo_.playerLv);
                        playerRank_.text   = string.Format(Configs.getMessageStr("P_QUESTTOP_MSG_MULTI_ROOM_PLAYERMULTILV"), elemInfo_.playerMultiLv);

                        foreach (var e in lobbyStatus_)
                        {
                            e.setup(0, 0);
                        }

                        foreach (var e in chatStatus_)
                        {
                            e.setup(0, 0, 0);
                        }

                        foreach (var e in checkStatus_)
                        {
                            e.setup(0);
                        }

                        foreach (var e in sleepStatus_)
                        {
                            e.setup(0, 0);
                        }
                        // The special skill id resolves to an icon name and a message key; the
                        // displayed name is that key looked up in the message table.
                        var sklId = elemInfo_.unit.Character.SpSklId;
                                
                        var skillTable = Singleton<SkillactiveTableAccessor>.Instance;
                        var msgTable   = Singleton<MessageTableAccessor>.Instance;
                        string iconName  = skillTable.getIcon(sklId);
                        spSkillIcon.load(iconName, iconName);
                        spSkillName.text = msgTable.getMessage(skillTable.getName(sklId));
                    }

                    /// <summary>
                    /// One-time setup for a pooled row. It binds every icon loader to the shared
                    /// texture manager before reset can call load, and it adds the button listeners
                    /// once. The listeners read elemInfo_ when clicked, so a row reused for another
                    /// player acts on its current binding.
                    /// </summary>
                    public override void firstInitialize(Sub.UI.PlaceableScrollHolder.SlidableDirectionType slidableDirection, ManagerRoot texMngr)
                    {
                        base.firstInitialize(slidableDirection, texMngr);

                        titleIcon_.setup(texMngr);
                        charaIcon_.setup(texMngr);
                        spSkillIcon.setup(texMngr);
                        shotGear_.icon.setup(texMngr);
                        closGear_.icon.setup(texMngr);
                        topsGear_.icon.setup(texMngr);
                        btmsGear_.icon.setup(texMngr);

                        // Callbacks fire only while the parent holder is active and enabled; a
                        // missing parent or an unset callback is skipped through the
                        // null-conditional operators.
                        changeBtn_.onClick.AddListener(() => { if (this.Parent?.isActiveAndEnabled == true) this.Parent?.OnTappedChangeChara?.Invoke(); });
                        kickBtn_.onClick.AddListener(() => { if (this.Parent?.isActiveAndEnabled == true) this.Parent?.OnKick?.Invoke(elemInfo_); });
                    }

                    /// <summary>
                    /// Casts base.Parent to ScrollHolder on first use and caches it. A null result
                    /// is not cached, so the lookup repeats until a parent exists. A parent of any
                    /// other type throws InvalidCastException.
                    /// </summary>
                    private ScrollHolder Parent
                    {
                        get
                        {
                            var self = this;
                            return self.parent_ = self.parent_ ?? (ScrollHolder)base.Parent;
                        }
                    }

                    /// <summary>
                    /// Per-frame work in two halves. The first handles input for User rows. The
                    /// second refreshes status and kick visuals for any row once Synchronizer2 and
                    /// elemInfo_ exist.
                    /// </summary>
                    public override void update(float dt)
                    {
                        base.update(dt);

                        if(isInput_)
                        {
                            // When the holder has tapping disabled, halt() runs every frame
                            // instead of processing input.
                            if (Parent?.IsTapEnabled == true)
                            {
                                // On the local player's own row the hold is halted every frame, so
                                // the row itself cannot be held or selected; its detail inputs
                                // below still update.
                                if (isSelfUser_)
                                {
                                    halt();
                                }

                                fInput_        .update(charaDetailBtnPIC_ .IsPointerInside);
                                fInputShotGear_.update(shotGear_.detailBtnPIC.IsPointerInside);
                                fInputClosGear_.update(closGear_.detailBtnPIC.IsPointerInside);
                                fInputTopsGear_.update(topsGear_.detailBtnPIC.IsPointerInside);
                                fInputBtmsGear_.update(btmsGear_.detailBtnPIC.IsPointerInside);

                                // Edge trigger: only on the frame IsHolded turns true while the
                                // pointer is over one of the buttons does the row stop the
                                // holder's control and its own hold, so pressing a button does not
                                // drag or select. Example: frame 1 not held, frame 2 held over
                                // kick, so halt once; on frame 3 lastHolded_ is already true and
                                // nothing repeats.
                                if (!lastHolded_ &&
                                    (charaDetailBtnPIC_.IsPointerInside ||
                                    changeBtnPIC_.IsPointerInside ||
                                    kickBtnPIC_.IsPointerInside ||
                                    shotGear_.detailBtnPIC.IsPointerInside ||
                                    closGear_.detailBtnPIC.IsPointerInside ||
                                    topsGear_.detailBtnPIC.IsPointerInside ||
                                    btmsGear_.detailBtnPIC.IsPointerInside) &&
                                    IsHolded)
                                {
                                    Parent.haltControl();
                                    halt();
                                }
                                lastHolded_ = IsHolded;

                                // This else-if chain handles at most one completed hold per frame,
                                // checked in the order character, close, shot, tops, bottoms. Each
                                // branch also requires the pointer to still be inside its area,
                                // resets that input, plays the positive sound and invokes the
                                // holder's callback.
                                if (fInput_.IsLastDragged && fInput_.LastDraggedParam.isCompHold)
                                {
                                    if (charaDetailBtnPIC_.IsPointerInside)
                                    {
                                        fInput_.reset();

                                        if (this.Parent?.isActiveAndEnabled == true)
                                        {
                                            Sound.Player.playSE("button_positive");
                                            Parent?.OnTappedDetailChara?.Invoke(elemInfo_);
                                        }
                                    }
                                }
                                else if (fInputClosGear_.IsLastDragged && fInputClosGear_.LastDraggedParam.isCompHold)
                                {
                                    // Close slot reports WepShort, matching the icon loaded into
                                    // closGear_ in reset.
                                    if (closGear_.detailBtnPIC.IsPointerInside)
                                    {
                                        fInputClosGear_.reset();

                                        if (this.Parent?.isActiveAndEnabled == true)
                                        {
                                            Sound.Player.playSE("button_positive");
                                            Parent?.OnTappedDetailArma?.Invoke((UserData.Arma)elemInfo_.unit.Character.WepShort);
                                        }
                                    }
                                }
                                else if (fInputShotGear_.IsLastDragged && fInputShotGear_.LastDraggedParam.isCompHold)
                                {
                                    // Shot slot reports WepLong, matching the icon loaded into
                                    // shotGear_ in reset.
                                    if (shotGear_.detailBtnPIC.IsPointerInside)
                                    {
                                        fInputShotGear_.reset();

                                        if (this.Parent?.isActiveAndEnabled == true)
                                        {
                                            Sound.Player.playSE("button_positive");
                                            Parent?.OnTappedDetailArma?.Invoke((UserData.Arma)elemInfo_.unit.Character.WepLong);
                                        }
                                    }
                                }
                                else if (fInputTopsGear_.IsLastDragged && fInputTopsGear_.LastDraggedParam.isCompHold)
                                {
                                    if (topsGear_.detailBtnPIC.IsPointerInside)
                                    {
                                        fInputTopsGear_.reset();

                                        if (this.Parent?.isActiveAndEnabled == true)
                                        {
                                            Sound.Player.playSE("button_positive");
                                            Parent?.OnTappedDetailArma?.Invoke((UserData.Arma)elemInfo_.unit.Character.ArmEquip);
                                        }
                                    }
                                }
                                else if (fInputBtmsGear_.IsLastDragged && fInputBtmsGear_.LastDraggedParam.isCompHold)
                                {
                                    if (btmsGear_.detailBtnPIC.IsPointerInside)
                                    {
                                        fInputBtmsGear_.reset();

                                        if (this.Parent?.isActiveAndEnabled == true)
                                        {
                                            Sound.Player.playSE("button_positive");
                                            Parent?.OnTappedDetailArma?.Invoke((UserData.Arma)elemInfo_.unit.Character.LegEquip);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Tapping disabled on the holder: the hold is released each frame.
                                halt();
                            }
                        }
                        else
                        {
                            // Non-User rows never take input.
                            halt();
                        }

                        var syncer = Synchronizer2.Instance;
                        if(null == syncer) return;

                        if(null == elemInfo_) return;

                        // A player who is in battle gets fixed values: Battle main status, Nomal
                        // chat, Wait check and Awaken sleep. Otherwise the values come from
                        // getMainStatus, and each field defaults to 0 when no status is available.
                        var battle = syncer.isPlayingBattle(elemInfo_.id);
                        int status = 0;
                        int chat = 0;
                        byte check = 0;
                        short sleep = 0;
                        if(battle)
                        {
                            status = (int) BattleRoomController.SyncStatus.Battle;
                            chat   = (int) BattleRoomController.ChatStatus.Nomal;
                            check  = (byte)BattleRoomController.ReadyCheckStatus.Wait;
                            sleep  = (short) BattleRoomController.SleepStatus.Awaken;
                        }
                        else
                        {
                            var syncStatus = syncer.getMainStatus(elemInfo_.id);
                            status = syncStatus?.mainStatus ?? 0;
                            chat   = syncStatus?.chatStatus ?? 0;
                            check = syncStatus?.checkStatus ?? (byte)0;
                            sleep  = syncStatus?.sleepStatus ?? 0;
                        }

                        // The four groups share the same status, chat, check and sleep values.
                        // Example: with status 2 and sleep 0, lobby entries whose enum value is 2
                        // show, and every chat entry hides because chat needs status 0.
                        foreach (var e in lobbyStatus_)
                        {
                            e.setup(status, sleep);
                        }

                        foreach (var e in chatStatus_)
                        {
                            e.setup(chat, status, sleep);
                        }

                        foreach (var e in checkStatus_)
                        {
                            e.setup(check);
                        }

                        foreach (var e in sleepStatus_)
                        {
                            e.setup(sleep, status);
                        }

                        // Weakness markers compare the holder's tgtWeakAttr with the second
                        // attribute of each weapon. charaAdd_ shows when either weapon matches,
                        // and the tops and bottoms markers are always turned off.
                        if(null != elemInfo_.unit)
                        {
                            var weaponTable = Singleton<Weapon_BaseTableAccessor>.Instance;
                            var weakAttr    = Parent.tgtWeakAttr;
                            Weapon_BaseTableAccessor.Attribute attributeShot = weaponTable.get(elemInfo_.unit.Character.WepShort.Id).attribute;
                            Weapon_BaseTableAccessor.Attribute attributeClos = weaponTable.get(elemInfo_.unit.Character.WepLong.Id).attribute;
                            var isEffectiveShot = weakAttr.equal(attributeShot.snd);
                            var isEffectiveClos = weakAttr.equal(attributeClos.snd);

                            if(null != charaAdd_) charaAdd_.SetActive(
                                isEffectiveShot
                                 ? true
                                 : isEffectiveClos
                            );

                            closGear_.add?.SetActive(isEffectiveShot);
                            shotGear_.add?.SetActive(isEffectiveClos);
                            topsGear_.add?.SetActive(false);
                            btmsGear_.add?.SetActive(false);
                        }

                        // Only the host updates the kick button. It shows for other players marked
                        // kickable and is interactable only while the host slot's ready-check
                        // status is Wait. If the host status is missing, interactable keeps its
                        // previous value. Non-hosts keep the button hidden from reset.
                        if (syncer.IsGameHost)
                        {
                            kickBtn_.gameObject.SetActive(!elemInfo_.isSelf && elemInfo_.isKickable);
                            var hostStatus = syncer.getMainStatus(HOST_ID);
                            if (hostStatus != null)
                            {
                                kickBtn_.interactable = hostStatus.checkStatus == (byte) BattleRoomController.ReadyCheckStatus.Wait;
                            }
                        }
                    }

                    /// <summary>
                    /// Taps on the local player's own row are dropped before base handling.
                    /// </summary>
                    protected override void onTapped(InputSystem.FingerInput.TappedParam param)
                    {
                        if(isSelfUser_) return;

                        base.onTapped(param);
                    }
                }

                /// <summary>
                /// Row data, read-only except isKickable, which setKickEnable rewrites in place.
                /// Each constructor fixes the row type; fields a constructor does not set stay at
                /// their defaults.
                /// </summary>
                public sealed class ElemInfo : Common.PageLayout.BaseHolders.ElemInfo
                {
                    public enum Type
                    {
                        User,
                        Invite,
                        Connect,
                    }

                    public readonly Type type;
                    public readonly string id;
                    public readonly int index;
                    public readonly long userId;
                    public readonly int slotId;
                    public readonly bool isSelf;
                    public readonly string playerName;
                    public readonly UserData.Unit unit;
                    public readonly int playerLv;
                    public readonly int playerMultiLv;
                    public readonly uint titleId;

                    public bool isKickable;

                    /// <summary>
                    /// Invite row with index 4 and slotId 5, so push places it after rows with
                    /// smaller slot ids.
                    /// </summary>
                    public ElemInfo()
                    {
                        type = Type.Invite;
                        index = 4;
                        slotId = 5;
                        isKickable = false;
                    }
                    
                    /// <summary>
                    /// Connecting placeholder at the given index and slot, with no user data.
                    /// </summary>
                    public ElemInfo(int index, int slotId)
                    {
                        type = Type.Connect;
                        this.index = index;
                        this.slotId = slotId;
                        isKickable = false;
                    }
                    
                    /// <summary>
                    /// User row. isSelf is computed once here from the current user id. The short
                    /// levels widen to int.
                    /// </summary>
                    public ElemInfo(int index, string id, int slotId, long userId, UserData.Unit unit, string playerName, short lv, short multiLv, uint titleId, bool isKickable)
                    {
                        type = Type.User;
                        this.index = index;
                        this.id = id;
                        this.slotId = slotId;
                        this.userId = userId;
                        this.isSelf = userId == UserStatus.Instance.userData.UserId;
                        this.unit = unit;
                        this.playerName = playerName;
                        this.playerLv = lv;
                        this.playerMultiLv = multiLv;
                        this.titleId = titleId;
                        this.isKickable = isKickable;
                    }

                    /// <summary>
                    /// Every row reports category id 0.
                    /// </summary>
                    public override uint CatId { get { return 0; } }
                }

                /// <summary>
                /// Vertical single-column list of Elem rows. It holds the callbacks rows invoke,
                /// the target weakness attribute rows compare against, and a tap switch. Rows can
                /// only be inserted through push, which keeps them sorted by slotId.
                /// </summary>
                [AddComponentMenu("Pages/Frame/BattleRoom/PlayerList/ScrollHolder")]
                public class ScrollHolder : Common.PageLayout.BaseHolders.ScrollHolderSingle<ElemInfo>
                {
                    [SerializeField]
                    private Elem elementPrefab_;

                    /// <summary>
                    /// Read by every User row each frame; starts empty until a caller assigns it.
                    /// </summary>
                    public EnemyparameterTableAccessor.WeakAttr tgtWeakAttr = EnemyparameterTableAccessor.WeakAttr.createAsEmpty();

                    private Action                onTappedChangeChara_;
                    private Action<ElemInfo>          onTappedDetailChara_;
                    private Action<UserData.Arma> onTappedDetailArma_;
                    private Action<ElemInfo>  onKick_;

                    private bool canTapAction_ = true;

                    /// <summary>
                    /// Configures the base holder for vertical scrolling, a top pivot, select
                    /// holding mode and sliding in both directions, and passes only onTapped to it.
                    /// The other callbacks are stored here for rows to read through the properties,
                    /// and tapping is re-enabled.
                    /// </summary>
                    public void setup(
                        ManagerRoot texManager,
                        Action<ElemInfo>   onTapped,
                        Action                 onTappedChangeChara,
                        Action<ElemInfo>   onTappedDetailChara,
                        Action<UserData.Arma>  onTappedDetailArma,
                        Action<ElemInfo>   onKick)
                    {
                        setupCore(
                            texManager,
                            elementPrefab_,
                            Sub.UI.FastScrollHolder.HolderBase.ScrollDirectionType.Vertical,
                            Sub.UI.FastScrollHolder.HolderBase.PivotType.Top,
                            Sub.UI.FastScrollHolder.HolderBase.BlanckElementAlignType.BottomXBottomY,
                            1.0f,
                            -1.0f,
                            1,
                            1.0f,
                            1.0f,
                            Sub.UI.PlaceableScrollHolder.HoldingModeType.Select,
                            Sub.UI.PlaceableScrollHolder.SlidableDirectionType.BothUpDown,
                            null,
                            null,
                            onTapped,
                            null,
                            null);

                        canTapAction_         = true;
                         onTappedChangeChara_ = onTappedChangeChara;
                            onTappedDetailChara_ = onTappedDetailChara;
                            onTappedDetailArma_ = onTappedDetailArma;
                            onKick_ = onKick;
                    }

                    /// <summary>
                    /// Walks the linked rows from the first and inserts the new row after the
                    /// predecessor of the first row with a larger slotId. Rows with an equal slotId
                    /// are passed over, so a duplicate goes after the existing ones. Example: with
                    /// slots 1 and 3, pushing 2 stops at 3 and inserts after 1; pushing 6 past an
                    /// invite at 5 reaches the end and appends via base.pushBack.
                    /// </summary>
                    public void push(ElemInfo info)
                    {
                        for (var e = elemDatasFirst_; null != e; e = e.NextElem)
                        {
                            if(info.slotId < e.Info.slotId)
                            {
                                pushAfterCore(e.PrevElem, info);
                                return;
                            }
                            else if(e.Info.slotId < info.slotId)
                            {
                                continue;
                            }
                        }   

                        base.pushBack(info);
                    }

                    /// <summary>
                    /// Read both by onTapped here and by every row's update through IsTapEnabled,
                    /// so turning it off stops row selection and detail holds alike.
                    /// </summary>
                    public void setTapEnabled(bool canTapAction)
                    {
                        canTapAction_ = canTapAction;
                    }

                    /// <summary>
                    /// Marks each row kickable when its userId, as a decimal string, appears in
                    /// kickableList; rows not listed become false. Elem.update reads isKickable
                    /// every frame, so the kick button follows without a reset. Invite and connect
                    /// rows have userId 0 and match only a "0" entry.
                    /// </summary>
                    public void setKickEnable(string[] kickableList)
                    {
                        var elements = Elements.ToArray();
                          for (int i = 0; i < elements.Length; i++) {
                              elements[i].isKickable = kickableList.Contains(elements[i].userId.ToString());
                          }
                      }

                    /// <summary>
                    /// Direct front and back insertion throws, so every row goes through push and
                    /// stays sorted; push itself reaches the list through base.pushBack.
                    /// </summary>
                    override public void pushFront(ElemInfo info) { throw new InvalidOperationException(); }
                    override public void pushBack(ElemInfo info) { throw new InvalidOperationException(); }

                    public Action OnTappedChangeChara { get { return onTappedChangeChara_; } }
                    public Action<ElemInfo> OnTappedDetailChara { get { return onTappedDetailChara_; } }
                    public Action<UserData.Arma> OnTappedDetailArma { get { return onTappedDetailArma_; } }
                    public Action<ElemInfo> OnKick { get { return onKick_; } }

                    public bool IsTapEnabled { get { return canTapAction_; } }

                    /// <summary>
                    /// Drops taps while tapping is disabled or when the row belongs to the local
                    /// player. A null elemData gives a null info, which does not equal true, so it
                    /// is passed on to the base.
                    /// </summary>
                    protected override void onTapped(
                        InputSystem.FingerInput.TappedParam                param,
                        Sub.UI.FastScrollHolder.HolderBaseT<ElemInfo>.InnerElemData elemData)
                    {
                        if (!canTapAction_) return;

                        var info = elemData?.Info;
                        if (info?.isSelf == true) return;

                        base.onTapped(param, elemData);
                    }
                }
            }
        }
    }
}
