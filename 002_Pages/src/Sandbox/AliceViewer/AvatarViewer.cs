//-----------------------------------------------------------------------------
//    @brief    アバター確認シーン用スクリプト
//
//=============================================================================

using UnityEngine;
using System.Collections.Generic;
using Common.Avatar;
using Configs;
using System;
using UniRx;
using System.Text.RegularExpressions;
using System.IO;
using System.Linq;

namespace Sandbox.AliceViewer
{
    /// <summary>
    /// アバター確認シーン用スクリプト
    /// </summary>
    sealed class AvatarViewer : MonoBehaviour, ViewerElem
    {

        public GUICollider GUICollider { get { return this.guiCollider_; } }
        public GameObject Root { get { return this.root_; } }

        [SerializeField]
        private Vector3 motionCameraDefPos_ = new Vector3(0f, 1.0f, 2.5f);

        [SerializeField]
        private Vector3 faceCameraDefPos_ = new Vector3(0f, 1.3f, 0.5f);

        [SerializeField]
        private GUICollider guiCollider_;
        //アバターシーンではMode切替可能にする
        private CustomElem<AliceAvatar.ModelMode>[] avatarModeElems_ = new CustomElem<AliceAvatar.ModelMode>[] {
            new CustomElem<AliceAvatar.ModelMode>("ホーム用", AliceAvatar.ModelMode.Home),
            new CustomElem<AliceAvatar.ModelMode>("バトル用", AliceAvatar.ModelMode.Battle),
            new CustomElem<AliceAvatar.ModelMode>("編成用", AliceAvatar.ModelMode.Organization),
        };

        /// <summary>
        /// Screen-space pixel rectangles for the IMGUI layout, as x, y, width, height. Most of them
        /// are also registered with guiCollider_ in setup by name. spPlayerRect_ and
        /// homePersonalRect_ share a position because the SP skill window is drawn only in Battle
        /// mode and the home personal window only in home modes.
        /// </summary>
        private Rect bodyRect_ = new Rect(10f, 95f, 180f, 200f);
        private Rect armRect_ = new Rect(10f, 305f, 180f, 200f);
        private Rect legRect_ = new Rect(10f, 515f, 180f, 200f);
        private Rect modeRect_ = new Rect(200f, 10f, 140f, 200f);
        private Rect cameraRect_ = new Rect(200f, 210f, 140f, 20f);
        /// <summary>
        /// Only the x, width and height of legAttachEnableRect_ are used. onGUIMotion recomputes
        /// its y below the arm trigger menu every frame.
        /// </summary>
        private Rect armAttachEnableRect_ = new Rect(200f, 250f, 140f, 20f);
        private Rect legAttachEnableRect_ = new Rect(200f, 250f, 140f, 20f);
        private Rect vernierEnableRect_ = new Rect(200f, 230f, 140f, 20f);
        private Rect shortWeaponRect_ = new Rect(350f, 10f, 140f, 200f);
        private Rect shortWeaponEnableRect_ = new Rect(350f, 210f, 140f, 20f);
        private Rect longWeaponRect_ = new Rect(500f, 10f, 140f, 200f);
        private Rect longWeaponEnableRect_ = new Rect(500f, 210f, 140f, 20f);
        private Rect accessoryRect_  = new Rect(650f, 10f, 140f, 200f);
        private Rect accessoryEnableRect_ = new Rect(650f, 210f, 140f, 20f);
        private Rect accessoryAllClearRect_ = new Rect(650f, 230f, 140f, 20f);
        private Rect spSkillRect_ = new Rect(800f, 10f, 140f, 200f);
        private Rect spSkillEnableRect_ = new Rect(800f, 210f, 140f, 20f);
        private Rect animationRect_ = new Rect(950f, 10f, 140f, 500f);
        private Rect animParamRect_ = new Rect(1100f, 10f, 140f, 90f);
        private Rect spPlayerRect_ = new Rect(950f, 530f, 140f, 80f);
        private Rect homePersonalRect_ = new Rect(950f, 530f, 140f, 50f);
        private Rect lookAtRect_ = new Rect(950f, 590f, 140f, 20f);
        private Rect physRect_ = new Rect(950f, 620f, 140f, 20f);
        private Rect faceCheekRect_ = new Rect(800f, 260f, 140f, 40f);
        private Rect faceAnimBtnRect_ = new Rect(800f, 310f, 140, 20f);
        private Rect faceAnimationRect_ = new Rect(800f, 330f, 140f, 280f);
        private Rect shadowRect_ = new Rect(190f, 470f, 140f, 75f);
        private Rect shadwoEnableRect_ = new Rect(190f, 545f, 140f, 20f);
        private Rect logRect_ = new Rect(1100f, 120f, 140f, 390f);
        private Rect animFrameButtonRect_ = new Rect(190f, 610f, 150, 20f);
        private Vector2 animFrameGUIBasePos_ = new Vector2(380f, 610f);
        private Vector2 faceAnimFrameGUIBasePos_ = new Vector2(380f, 690f);

        /// <summary>
        /// These placeholders are replaced in setupGUI with button and toggle styles copied from
        /// the active GUI skin.
        /// </summary>
        private GUIStyle defStyle_ = GUIStyle.none;
        private GUIStyle itemButtonStyle_ = GUIStyle.none;
        private GUIStyle toggleStyle_ = GUIStyle.none;

        /// <summary>
        /// Each OnNext asks the load pipeline to rebuild the avatar with the current selections.
        /// setup fires it once so that CombineLatest has a value from this source, and
        /// HomePersonalWindow fires it after a personal id change.
        /// </summary>
        private Subject<Unit> homePersonalObs_ = new Subject<Unit>();
        /// <summary>
        /// The extra collision toggle feeds the load pipeline directly, so flipping it rebuilds the
        /// avatar with or without added physics colliders.
        /// </summary>
        private ReactiveProperty<bool> addPhysObs_ = new ReactiveProperty<bool>(false);

        /// <summary>
        /// Selectable entries read from the CSV tables in setup. The list views are built from
        /// arrays of these same NamedElem objects, so changing IsViewName on an entry changes its
        /// label in the view.
        /// </summary>
        private List<NamedElem> bodyPartsElems_ = new List<NamedElem>();
        private List<NamedElem> armPartsElems_ = new List<NamedElem>();
        private List<NamedElem> legPartsElems_ = new List<NamedElem>();
        private List<NamedElem> shortWeaponElems_ = new List<NamedElem>();
        private List<NamedElem> longWeaponElems_ = new List<NamedElem>();
        private List<NamedElem> accessoryElems_ = new List<NamedElem>();
        private List<NamedElem> spSkillElems_ = new List<NamedElem>();

        /// <summary>
        /// Holds the subscription of the most recent builder load. Assigning a new one disposes the
        /// previous subscription, so an older load that is still running no longer reaches the
        /// completion callback.
        /// </summary>
        private SerialDisposable loadDisposable_ = new SerialDisposable();
        /// <summary>
        /// Starts true, so the part toggles, the facial GUI and animation selection stay blocked
        /// until the first load completes. The load pipeline sets it true again for each rebuild
        /// and clears it in its finally block.
        /// </summary>
        private bool loading_ = true;

        /// <summary>
        /// Set back to true at the start of every load. The shadow button toggles it and pushes the
        /// new value to the provider.
        /// </summary>
        private bool enableShadow_ = true;

        /// <summary>
        /// Visibility per PartsType, indexed by the enum value and sized from its member count. The
        /// flags persist across loads and are reapplied to newly built weapons, accessories and SP
        /// parts in the load callback.
        /// </summary>
        private bool[] showPartsFlags_ = new bool[Enum.GetNames(typeof(PartsType)).Length];
        /// <summary>
        /// Open or closed state of the on/off trigger submenus, indexed by PartsType. Only
        /// ArmAttach and LegAttach are read.
        /// </summary>
        private bool[] showAnimMenu_ = new bool[Enum.GetNames(typeof(PartsType)).Length];

        /// <summary>
        /// Display names for face animation numbers 1 to 15. getFaceStateDesc falls back to "なし"
        /// for any number not listed here.
        /// </summary>
        private static readonly Dictionary<int, string> faceAnimName_g = new Dictionary<int, string>
        {
            { 1, "一度だけニコッとする" },
            { 2, "困り眉で目がうるうる" },
            { 3, "目を閉じる" },
            { 4, "悲しい" },
            { 5, "キリッ" },
            { 6, "ちょっとはにかむ" },
            { 7, "笑顔" },
            { 8, "驚き" },
            { 9, "憂い顔" },
            { 10, "怒る" },
            { 11, "強い動揺" },
            { 12, "あくび" },
            { 13, "考え込む" },
            { 14, "疲れた" },
            { 15, "うたた寝" },
        };

        private AliceViewer parent_;
        private AliceViewer.GUIMode guiMode_;
        /// <summary>
        /// Stays Invalid until the mode view reports a selection. The mode then decides the FPS,
        /// the animation list, the extra windows and which skill triggers the on/off buttons call.
        /// </summary>
        private AliceAvatar.ModelMode currentMode_ = AliceAvatar.ModelMode.Invalid;
        /// <summary>
        /// Name of the body state last chosen in the animation view. It is replayed after every
        /// rebuild and used by the frame-stepping callback.
        /// </summary>
        private string currentAnimStateName_ = string.Empty;
        private string currentFaceAnimStateName_ = string.Empty;
        /// <summary>
        /// Defaults to Motion as the first enum member. Space toggles it through chnageMode.
        /// </summary>
        private ViewMode viewMode_;

        private GUISelectScrollWindow<NamedElem, string> bodyListView_;
        private GUISelectScrollWindow<NamedElem, string> armListView_;
        private GUISelectScrollWindow<NamedElem, string> legListView_;

        private GUISelectScrollWindow<NamedElem, string> shortWeaponListView_;
        private GUISelectScrollWindow<NamedElem, string> longWeaponListView_;
        private GUIMultiSelectScrollWindow<NamedElem, string> accessoryListView_;
        private GUISelectScrollWindow<NamedElem, string> spSkillListView_;
        /// <summary>
        /// Mode selector whose change stream drives both the model rebuild and changeAnimationList.
        /// </summary>
        private GUISelectScrollWindow<CustomElem<AliceAvatar.ModelMode>, AliceAvatar.ModelMode> avatarModeView_;
        /// <summary>
        /// animView_ and faceAnimView_ are created by changeAnimationList, not by setup. They are
        /// rebuilt on every mode change, so they stay null until a mode has been chosen.
        /// </summary>
        private GUISelectScrollWindow<NamedElem, string> animView_;
        private GUISelectScrollWindow<NamedElem, string> faceAnimView_;
        private GUIScrollWindow logView_;
        private GUISelectScrollWindow<NormalElem, string> shadowView_;

        /// <summary>
        /// Text and duration passed to playLipSyncTimer from the facial GUI. lipSyncDisp_ keeps
        /// only the latest lip-sync subscription.
        /// </summary>
        private string lipSyncMsg_ = "text";
        private float lipSyncTime_ = 1f;
        private SerialDisposable lipSyncDisp_ = new SerialDisposable();

        /// <summary>
        /// Frame-stepping controls whose callbacks receive a rate. animFrameGUI_ steps the body
        /// animator and faceAnimFrameGUI_ steps the face animation.
        /// </summary>
        private AnimatorFramePlayerGUI animFrameGUI_;
        private AnimatorFramePlayerGUI faceAnimFrameGUI_;

        /// <summary>
        /// When true, Time.captureFramerate is fixed and the frame-step controls are shown and
        /// hit-tested.
        /// </summary>
        private bool isAnimFramePlaying_;

        private SPSkillPlayer spSkillPlayer_;
        private HomePersonalWindow homePersonal_;
        private LookAtWindow lookAtWnd_;
        private PhysicsWindow physWnd_;
        private AnimParamWindow animParamWnd_;

        /// <summary>
        /// Points at one of the per-mode lists below; it is never a copy. Its state ids are what
        /// the load pipeline passes to the builder, and its first entry becomes the default
        /// animation.
        /// </summary>
        private List<NamedElem> dispAnimStates_;
        private List<NamedElem> homeAnimStates_;
        private List<NamedElem> battleAnimStates_;
        private List<NamedElem> orgAnimStates_;
        private List<NamedElem> customHomeAnimStates_;
        private List<NamedElem> faceAnimStates_;

        //--------------------- for model builder -----------------------
        private AvatarBuilderViewer builder_;
        /// <summary>
        /// Parent object for the built avatar, created in setup under this component's transform.
        /// Camera reset clears its rotation.
        /// </summary>
        private GameObject root_;

        private DynamicAccessoryViewer dynamicAccessory_;
        //---------------------------------------------------------------

        private bool enableFaceAnim_;
        /// <summary>
        /// Shared switch between showing names and showing ids on every list entry. It also chooses
        /// the button style for the animation views.
        /// </summary>
        private bool isNamedMenu_;
        /// <summary>
        /// Home-mode cheek value in the range 0 to 1 from the slider. It is reapplied to every
        /// newly built avatar.
        /// </summary>
        private float cheekValue_;

        /// <summary>
        /// Must run before update, setupGUI or onGUI, since it creates every window those methods
        /// use. The steps are: read the CSV tables, fill the entry lists and the per-mode animation
        /// lists, build the windows, wire the reactive load pipeline and the mode subscription,
        /// register hit areas, then restore the saved selection through loadSetting.
        /// </summary>
        public void setup(AliceViewer parent)
        {
            this.parent_ = parent;

            //新スプレッドシートから情報を取得
            var attachCsvPath = "avatarAttachment";
            var partsCsvPath = "avatarParts";
            var animeCsvPath = "alice_state_list";
            // The CSV folder is resolved relative to Application.dataPath by going up three
            // directories, so these files are read from the working tree rather than from built
            // assets.
            string CSVFolderPath = Application.dataPath + "/../../../sheet/csv/";
            Dictionary<string, object> attachTable = null;
            Dictionary<string, object> attachsTable = null;

            Dictionary<string, object> animStateTable = null;
            // The loaders run in order. If one throws, the tables already read are kept and the
            // remaining nulls are replaced with empty tables, so the rest of setup still runs with
            // fewer or no entries.
            try
            {
                attachTable = loadAvatarAttachmentCSV(CSVFolderPath + attachCsvPath + ".csv");
                attachsTable = loadAvatarPartsCSV(CSVFolderPath + partsCsvPath + ".csv");
                animStateTable = loadAvatarAnimationCSV(CSVFolderPath + animeCsvPath + ".csv");
            }
            catch (Exception e)
            {
                // 失敗しても気にしない
                Debug.LogException(e);
                attachTable = attachTable ?? new Dictionary<string, object>();
                attachsTable = attachsTable ?? new Dictionary<string, object>();
                animStateTable = animStateTable ?? new Dictionary<string, object>();
            }

            // Sorts attachments into the four lists by their category text. Entries whose category
            // is null or any other text are left out of every list.
            foreach(KeyValuePair<string, object> kvPair in attachTable)
            {
                Dictionary<string, object> partsData = kvPair.Value as Dictionary<string, object>;
                // Every entry built by loadAvatarAttachmentCSV stores "category" as a string and
                // "jp_name" as non-empty text, so these lookups rely on that loader's layout.
                string category = partsData["category"] as string;
                string japName = (string)partsData["jp_name"];
                if (category != null) 
                {
                    switch(category)
                    {
                        case "shortWeapon":
                            shortWeaponElems_.Add(new NamedElem(kvPair.Key, japName));
                            break;
                        case "longWeapon":
                            longWeaponElems_.Add(new NamedElem(kvPair.Key, japName));
                            break;
                        case "accessory":
                            accessoryElems_.Add(new NamedElem(kvPair.Key, japName));
                            break;
                        case "spSkill":
                            spSkillElems_.Add(new NamedElem(kvPair.Key, japName));
                            break;
                    } 
                }
            }

            foreach(String kvPair in attachsTable.Keys)
            {
                Dictionary<string, object> partsData = attachsTable[kvPair] as Dictionary<string, object>;
                string id = kvPair;
                // Parts categories are stored as boxed long values by loadAvatarPartsCSV. They
                // must be unboxed as long before narrowing, because casting the boxed value
                // straight to int would throw InvalidCastException.
                int category = (int)(long)partsData["category"];
                string japName = (string)partsData["jp_name"];
                // Category 1 is body, 2 is arm and 3 is leg. Rows with any other category are not
                // listed.
                if (category == 1)
                {
                    this.bodyPartsElems_.Add(new NamedElem(id, japName));
                }
                else if(category == 2)
                {
                    this.armPartsElems_.Add(new NamedElem(id, japName));
                }
                else if(category == 3)
                {
                    this.legPartsElems_.Add(new NamedElem(id, japName));
                }
            }

            // Resolves a state id to its display name. It first looks the id up in the animation
            // CSV table, then uses fixed names for u01, v04 and w04, and otherwise returns an
            // empty string.
            this.getStateDesc = (state) =>
            {
                string retDesc = string.Empty;
                if (animStateTable.ContainsKey(state))
                {
                    Dictionary<string, object> animateData = animStateTable[state] as Dictionary<string, object>;
                    retDesc = (string)animateData["name"];
                }
                else if (string.Compare(state, "u01") == 0)
                {
                    retDesc = "特殊バトル開始モーション";
                }
                else if (string.Compare(state, "v04") == 0)
                {
                    retDesc = "上半身パーツスキル単発ユニーク";
                }
                else if (string.Compare(state, "w04") == 0)
                {
                    retDesc = "下半身パーツスキル単発ユニーク";
                }
                return retDesc;
            };

            // Each per-mode list comes from the named state set of
            // Avatar_State_Set_ListTableAccessor, paired with getStateDesc names. The blend-tree
            // states are then appended, and they do not come from that table.
            this.battleAnimStates_ = ((IEnumerable <string>)Avatar_State_Set_ListTableAccessor.Instance.getStates("battle_viewer"))
            .Select(i => new NamedElem(i, getStateDesc(i))).ToList();
            this.battleAnimStates_.AddRange(blendTreeBattleState_g_);

            this.homeAnimStates_ = ((IEnumerable<string>)Avatar_State_Set_ListTableAccessor.Instance.getStates("home"))
            .Select(i => new NamedElem(i, getStateDesc(i))).ToList();
            // The home list is made of the "home" set, followed by "home_move_viewer", followed by
            // the shared homeMove blend-tree entry.
            this.homeAnimStates_.AddRange(((IEnumerable<string>)Avatar_State_Set_ListTableAccessor.Instance.getStates("home_move_viewer"))
            .Select(i => new NamedElem(i, getStateDesc(i))).ToList());
            this.homeAnimStates_.AddRange(blendTreeHomeState_g_); 

            this.orgAnimStates_ = ((IEnumerable<string>)Avatar_State_Set_ListTableAccessor.Instance.getStates("organization_viewer"))
            .Select(i => new NamedElem(i, getStateDesc(i))).ToList();

            this.customHomeAnimStates_ = ((IEnumerable<string>)Avatar_State_Set_ListTableAccessor.Instance.getStates("custom_home_viewer"))
            .Select(i => new NamedElem(i, getStateDesc(i))).ToList();
            this.customHomeAnimStates_.AddRange(blendTreeHomeState_g_);

            getFaceStateDesc = (index) =>
            {
                return faceAnimName_g.ContainsKey(index) ? faceAnimName_g[index] : "なし";
            };

            // Builds 30 face states named face_001 to face_030. For example, i = 7 gives
            // "face_007" with the name "笑顔", and i = 20 gives "face_020" with "なし".
            faceAnimStates_ = Enumerable.Range(1, 30)
                .Select(i => new NamedElem(string.Format("face_{0:D3}", i), getFaceStateDesc(i))).ToList() ;

            for (int i = 0; i < showPartsFlags_.Length; ++i)
            {
                showPartsFlags_[i] = true;
            }

            // All parts start visible except the SP skill parts.
            showPartsFlags_[(int)PartsType.SpSkill] = false;

            for(int i = 0; i < showAnimMenu_.Length; ++i)
            {
                showAnimMenu_[i] = false;
            }

            // The list views get arrays copied from the lists. The element objects themselves are
            // shared, so label changes made later through the lists still show.
            this.bodyListView_ = new GUISelectScrollWindow<NamedElem, string>(this.bodyRect_, "ボディ", this.bodyPartsElems_.ToArray(), true, true);
            this.armListView_ = new GUISelectScrollWindow<NamedElem, string>(this.armRect_, "上半身", this.armPartsElems_.ToArray(), true, true);
            this.legListView_ = new GUISelectScrollWindow<NamedElem, string>(this.legRect_, "下半身", this.legPartsElems_.ToArray(), true, true);

            this.shortWeaponListView_ = new GUISelectScrollWindow<NamedElem, string>(this.shortWeaponRect_, "近距離武器", this.shortWeaponElems_.ToArray(), true, true);
            this.longWeaponListView_ = new GUISelectScrollWindow<NamedElem, string>(this.longWeaponRect_, "遠距離武器", this.longWeaponElems_.ToArray(), true, true);
            this.accessoryListView_ = new GUIMultiSelectScrollWindow<NamedElem, string>(this.accessoryRect_, "アクセサリー", this.accessoryElems_.ToArray(), true, true);
            this.spSkillListView_ = new GUISelectScrollWindow<NamedElem, string>(this.spSkillRect_, "SPスキル", this.spSkillElems_.ToArray(), true, true);

            this.animFrameGUI_ = new AnimatorFramePlayerGUI(this.animFrameGUIBasePos_, this.playClipSingleFrame);
            this.faceAnimFrameGUI_ = new AnimatorFramePlayerGUI(this.faceAnimFrameGUIBasePos_, this.playFaceAnimeSingleFrame);

            this.spSkillPlayer_ = new SPSkillPlayer(this, this.spPlayerRect_);
            this.homePersonal_ = new HomePersonalWindow(this, this.homePersonalRect_);
            this.lookAtWnd_ = new LookAtWindow(this, this.lookAtRect_);
            this.physWnd_ = new PhysicsWindow(this, this.physRect_);
            this.animParamWnd_ = new AnimParamWindow(this, this.animParamRect_);
            this.logView_ = new GUIScrollWindow(this.logRect_, "ログ");

            this.shadowView_ = new GUISelectScrollWindow<NormalElem, string>(
                this.shadowRect_, "影", new NormalElem[] { new NormalElem("Normal"), new NormalElem("HQ") }, false, false
                );

            this.avatarModeView_ = new GUISelectScrollWindow<CustomElem<AliceAvatar.ModelMode>, AliceAvatar.ModelMode>(
                this.modeRect_,
                "モード",
                this.avatarModeElems_.ToArray(),
                false,
                true
                );


            // The builder places the avatar under root_, and its AvatarProvider is replaced by
            // each load. Code outside the load callback must therefore reach the avatar through
            // builder_.AvatarProvider at the moment of use.
            this.builder_ = new AvatarBuilderViewer();
            this.root_ = new GameObject("root");
            this.root_.transform.SetParent(this.transform, false);

            // CombineLatest emits only after every source has produced at least one value, and
            // then emits again on each change. So the first load needs a selection in every list
            // view, the mode view, the shadow view and homePersonalObs_.
            var partObs = Observable.CombineLatest(this.bodyListView_.onChangedAsObservable(),
                            this.armListView_.onChangedAsObservable(), this.legListView_.onChangedAsObservable());

            var weaponObs = Observable.CombineLatest(this.shortWeaponListView_.onChangedAsObservable(),
            this.longWeaponListView_.onChangedAsObservable(), this.spSkillListView_.onChangedAsObservable());

            // The parts array comes out in body, arm, leg order. Attaches are short weapon, long
            // weapon and SP skill followed by the selected accessories. The load callback depends
            // on these positions when it saves the selection.
            var obs = avatarModeView_.onChangedAsObservable()
                .CombineLatest(partObs, weaponObs, this.accessoryListView_.onChangedAsObservable(),
                (mode, avatarParts, weapons, accessory) 
                    => new {
                        Mode = mode
                        , Parts = avatarParts.ToArray()
                        , Attaches = weapons.ToList().Concat(accessory.ToList()).ToArray()
                    });

            // ThrottleFrame(5) emits only after five frames with no new combination. A burst of
            // selections, such as the several forced selections in loadSetting, therefore ends in
            // a single rebuild.
            obs.CombineLatest(this.homePersonalObs_, this.shadowView_.onChangedAsObservable(),
                this.addPhysObs_, (arg1, arg2, arg3, arg4) => new { arg1.Mode, PartsList = arg1.Parts, AttachList = arg1.Attaches, ShadowQuality = arg3, AddPhys = arg4 })
                .ThrottleFrame(5)
                .Subscribe(info =>
            {
                // Setting loading_ here hides the per-part GUI and blocks animation selection, and
                // the parent viewer is told a load is in progress.
                loading_ = true;

                enableShadow_ = true;
                parent_.Loadging = true;

                if (spSkillPlayer_ != null)
                {
                    spSkillPlayer_.stop();
                }
                // dispAnimStates_ is read when the throttled value arrives. The mode subscription
                // below swaps it synchronously on a mode change, before the throttled emission, so
                // the new mode's states are loaded.
                loadDisposable_.Disposable = 
                this.builder_
                .load(
                            info.PartsList,
                            info.AttachList,
                            dispAnimStates_.Select(i => i.output()).ToArray(),
                            info.Mode,
                            this.root_,
                            info.ShadowQuality == "HQ", //影の有無
                    info.AddPhys
                )
                .Subscribe(a =>
                {
                    try
                    {
                        // Saves the combination just built, using the index layout from the
                        // combine step: parts 0 to 2 are body, arm and leg; attaches 0 to 2 are
                        // melee, shot and SP; and from index 3 onward come accessories.
                        var modelSettingManager = ModelSettingManager.Instance;
                        var modelData = modelSettingManager.Current;
                        modelData.modelMode = info.Mode;
                        modelData.bodyId = info.PartsList[0];
                        modelData.armId = info.PartsList[1];
                        modelData.legId = info.PartsList[2];

                        modelData.meleeWepId = info.AttachList[0];
                        modelData.shotWepId = info.AttachList[1];
                        modelData.spWepId = info.AttachList[2];
                        modelData.accessoryIds = info.AttachList.Skip(3).ToArray();
                        saveSetting();

                        // A newly built avatar starts with default state, so the visibility flags,
                        // the current animation, outline, line color and cheek value are applied
                        // again here.
                        var provider = builder_.AvatarProvider;
                        provider.getShortWeapon().ForEach(
                            wep => {
                                wep.setActive(showPartsFlags_[(int)PartsType.ShortWeapon]);
                        });

                        provider.getLongWeapon().ForEach(
                            wep => {
                                wep.setActive(showPartsFlags_[(int)PartsType.LongWeapon]);
                        });

                        provider.getAccessory().ForEach(
                            acs => {
                                acs.setActive(showPartsFlags_[(int)PartsType.Accessory]);
                        });

                        provider.getAllSpAttack().ForEach(
                            sp => {
                                sp.setActive(showPartsFlags_[(int)PartsType.SpSkill]);
                        });

                        provider.playAnimation(currentAnimStateName_);
                        provider.setAvatarAlpha(1f);
                        provider.setOutLineWidth(1.2f);
                        provider.setLineColor(new Color(54f / 255f
                            , 36f / 255f
                            , 28f / 255f));
                        provider.setsCheekColor(cheekValue_);
                        var dynamicAccessoryCtrl = provider.DynamicAccessoryCtrl;
                        if (dynamicAccessoryCtrl != null)
                        {
                            dynamicAccessoryCtrl.setRoot(this.dynamicAccessory_.Root);
                        }

                        // Look-at is turned off for the new avatar, and the physics button state
                        // is reset to on for home modes and off for others.
                        lookAtWnd_.reset();
                        physWnd_.reset(info.Mode);

                        // Forced because loading_ is still true at this point. Without isForce,
                        // apply would skip the blend-tree parameters until the next slider change.
                        animParamWnd_.apply(true);
                    }
                    catch (Exception e)
                    {

                    }
                    finally
                    {
                        // Runs whether the setup above succeeded or threw, so the GUI is never
                        // left blocked by loading_ after a load emits.
                        loading_ = false;
                        parent_.Loadging = false;
                    }
                });
            });

            // Created after the pipeline is wired. The load callback passes its Root to each new
            // provider's DynamicAccessoryCtrl.
            dynamicAccessory_ = new DynamicAccessoryViewer(this.transform, builder_);

            // Gives CombineLatest its first value from homePersonalObs_. Without it the load
            // pipeline would never emit.
            this.homePersonalObs_.OnNext(Unit.Default);

            // On every mode change, home modes run at 60 FPS and the others at 30, and the
            // animation and face lists are rebuilt for that mode.
            avatarModeView_.onChangedAsObservable().Subscribe(
            mode => {
                this.currentMode_ = mode;
                if (AliceAvatar.checkHomeMode(this.currentMode_))
                {
                    this.parent_.setFPS(60);

                }
                else
                {
                    this.parent_.setFPS(30);
                }
        
                changeAnimationList(this.currentMode_);
            });

            // Registers named hit areas for the on-screen windows. setGUIMode and the
            // face-animation and frame-play toggles switch them on or off by these names.
            this.guiCollider_.add("Body", this.bodyRect_);
            this.guiCollider_.add("Arm", this.armRect_);
            this.guiCollider_.add("Leg", this.legRect_);
            this.guiCollider_.add("Mode", this.modeRect_);
            this.guiCollider_.add("ShortWeapon", this.shortWeaponRect_);
            this.guiCollider_.add("LongWeapon", this.longWeaponRect_);
            this.guiCollider_.add("Accessory", this.accessoryRect_);
            this.guiCollider_.add("SpParts", this.spSkillRect_);
            this.guiCollider_.add("Animation", this.animationRect_);
            this.guiCollider_.add("AnimParam", this.animParamRect_);
            this.guiCollider_.add("FaceCheek", this.faceCheekRect_);
            this.guiCollider_.add("FaceAnimation", this.faceAnimationRect_);
            this.guiCollider_.add("Log", this.logRect_);
            // The box spans both frame-step controls with margins. It starts at (370, 600), is
            // |380 - 380| + 500 + 20 = 520 wide and |690 - 610| + 60 + 20 = 160 high.
            this.guiCollider_.add("AnimFlamePlay", new Rect(animFrameGUIBasePos_.x - 10, animFrameGUIBasePos_.y - 10, 
                Mathf.Abs(faceAnimFrameGUIBasePos_.x - animFrameGUIBasePos_.x) + 500 + 20,
                Mathf.Abs(faceAnimFrameGUIBasePos_.y - animFrameGUIBasePos_.y) + 60 + 20));
            this.guiCollider_.setActive("FaceAnimation", this.enableFaceAnim_);
            this.guiCollider_.setActive("AnimFlamePlay", this.isAnimFramePlaying_);

            // Runs last, after every view and subscription exists, so the forced selections flow
            // through the pipeline into one throttled load.
            loadSetting();
        }

        /// <summary>
        /// Called once per frame by the owner. Space switches between motion and facial view, and
        /// the SP skill player advances its loop timer.
        /// </summary>
        public void update()
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                this.chnageMode();
            }

            spSkillPlayer_.update();
        }

        /// <summary>
        /// GUI.skin may only be used during an OnGUI call, so this must run from the GUI pass. It
        /// also dereferences animView_ and faceAnimView_, which exist only after
        /// changeAnimationList has run for some mode.
        /// </summary>
        public void setupGUI()
        {
            this.defStyle_ = new GUIStyle(GUI.skin.button);

            this.avatarModeView_.setElemStyle(this.defStyle_);
            this.animView_.setElemStyle(this.defStyle_);
            this.faceAnimView_.setElemStyle(this.defStyle_);
            this.shadowView_.setElemStyle(this.defStyle_);

            this.itemButtonStyle_ = new GUIStyle(GUI.skin.button);
            // List entries for parts and weapons are left-aligned buttons. The animation views use
            // this style only while names are shown.
            this.itemButtonStyle_.alignment = TextAnchor.MiddleLeft;

            this.bodyListView_.setElemStyle(this.itemButtonStyle_);
            this.armListView_.setElemStyle(this.itemButtonStyle_);
            this.legListView_.setElemStyle(this.itemButtonStyle_);

            this.shortWeaponListView_.setElemStyle(this.itemButtonStyle_);
            this.longWeaponListView_.setElemStyle(this.itemButtonStyle_);

            this.spSkillListView_.setElemStyle(this.itemButtonStyle_);

            this.toggleStyle_ = new GUIStyle(GUI.skin.toggle);
            this.accessoryListView_.setElemStyle(this.toggleStyle_);
        }

        /// <summary>
        /// Normal mode draws the full motion or facial GUI. Photo mode shows only the frame-step
        /// controls, and only in motion view. Off draws nothing.
        /// </summary>
        public void onGUI()
        {
            switch (this.guiMode_)
            {
                case AliceViewer.GUIMode.Normal:
                    if (this.viewMode_ == ViewMode.Motion)
                    {
                        onGUIMotion();
                    }
                    else
                    {
                        onGUIFacial();
                    }
                    break;
                case AliceViewer.GUIMode.Photo:
                    if (this.viewMode_ == ViewMode.Motion)
                    {
                        onGUIAnimFramePlaying();
                    }
                    break;
            }
            
        }

        /// <summary>
        /// Activating resets the camera preset and the avatar root rotation. Deactivating while in
        /// facial view switches back to motion, so the next activation starts in motion view.
        /// </summary>
        public void setActive(bool active)
        {
            this.gameObject.SetActive(active);
            if (active)
            {
                this.parent_.setCameraParam("Avatar Default");
                if (this.root_ != null)
                {
                    root_.transform.rotation = new Quaternion(0f, 0f, 0f, 0f);
                }
            }
            else
            {
                if (viewMode_ == ViewMode.Facial)
                {
                    chnageMode();
                }
            }
        }

        /// <summary>
        /// Switches the GUI hit areas to match what onGUI draws. Normal enables all, Off disables
        /// all, and Photo enables only the frame-play area while frame stepping is on.
        /// </summary>
        public void setGUIMode(AliceViewer.GUIMode mode)
        {
            this.guiMode_ = mode;
            switch (this.guiMode_)
            {
                case AliceViewer.GUIMode.Normal:
                    this.guiCollider_.setActiveAll(true);
                    break;
                case AliceViewer.GUIMode.Off:
                    this.guiCollider_.setActiveAll(false);
                    break;
                case AliceViewer.GUIMode.Photo:
                    this.guiCollider_.setActiveAll(false);
                    this.guiCollider_.setActive("AnimFlamePlay", isAnimFramePlaying_);
                    break;
            }
        }

        private void onGUIMotion()
        {
            // Flips every entry list between showing names and showing ids, then swaps the
            // animation views' button style to match.
            if (GUI.Button(new Rect(10f, 70f, 100f, 20f), isNamedMenu_ ? "ID表示" : "名前表示"))
            {
                isNamedMenu_ = !isNamedMenu_;

                bodyPartsElems_.ForEach(i => { i.IsViewName = isNamedMenu_; });
                armPartsElems_.ForEach(i => { i.IsViewName = isNamedMenu_; });
                legPartsElems_.ForEach(i => { i.IsViewName = isNamedMenu_; });

                shortWeaponElems_.ForEach(i => { i.IsViewName = isNamedMenu_; });
                longWeaponElems_.ForEach(i => { i.IsViewName = isNamedMenu_; });
                accessoryElems_.ForEach(i => { i.IsViewName = isNamedMenu_; });
                spSkillElems_.ForEach(i => { i.IsViewName = isNamedMenu_; });


                battleAnimStates_.ForEach(i => { i.IsViewName = isNamedMenu_; });
                orgAnimStates_.ForEach(i => { i.IsViewName = isNamedMenu_; });
                homeAnimStates_.ForEach(i => { i.IsViewName = isNamedMenu_; });
                customHomeAnimStates_.ForEach(i => { i.IsViewName = isNamedMenu_; });
                faceAnimStates_.ForEach(i => { i.IsViewName = isNamedMenu_; });

                if (isNamedMenu_)
                {
                    animView_.setElemStyle(this.itemButtonStyle_);
                    faceAnimView_.setElemStyle(this.itemButtonStyle_);

                }
                else
                {
                    animView_.setElemStyle(this.defStyle_);
                    faceAnimView_.setElemStyle(this.defStyle_);


                }
            }

            if (GUI.Button(new Rect(115, 45, 80, 45), "保存データ\nクリア"))
            {
                // Deletes the "default" record, the same key saveSetting writes. The next
                // completed load saves it again.
                ModelSettingManager.Instance.delete("default");
            }

            // The R key works the same as the camera reset button while the motion GUI is drawn.
            if (GUI.Button(this.cameraRect_, "カメラリセット") || Input.GetKeyDown(KeyCode.R))
            {
                this.parent_.setCameraParam("Avatar Default");
                root_.transform.rotation = new Quaternion(0f, 0f, 0f, 0f);
            }

            this.bodyListView_?.onGUI();
            this.armListView_?.onGUI();
            this.legListView_?.onGUI();

            this.shortWeaponListView_?.onGUI();
            this.longWeaponListView_?.onGUI();
            this.accessoryListView_?.onGUI();
            this.spSkillListView_?.onGUI();

            this.avatarModeView_.onGUI();
            this.animView_.onGUI();
            this.animParamWnd_.onGUI();
            this.logView_.onGUI();

            // The shadow quality selector is drawn only in home modes.
            if (AliceAvatar.checkHomeMode(this.currentMode_))
            {
                this.shadowView_?.onGUI();
            }

            // Everything below uses builder_.AvatarProvider, which is being replaced while a load
            // runs, so the rest of the motion GUI is skipped until loading_ clears.
            if (this.loading_)
            {
                return;
            }

            // Each toggle flips its flag in showPartsFlags_ and applies it to the parts on the
            // current avatar. The load callback reapplies the flag to future avatars.
            guiShowWeaponMenu(
                builder_.AvatarProvider.getShortWeapon().Select(i => i),
                this.shortWeaponEnableRect_, "近距離武器", PartsType.ShortWeapon);
            guiShowWeaponMenu(
                builder_.AvatarProvider.getLongWeapon().Select(i => i),
                this.longWeaponEnableRect_, "遠距離武器", PartsType.LongWeapon);

            guiShowAttachMenu(
                builder_.AvatarProvider.getAccessory(),
                this.accessoryEnableRect_, "アクセサリー", PartsType.Accessory);

            guiShowAttachMenu(
                builder_.AvatarProvider.getAllSpAttack(),
                this.spSkillEnableRect_, "SPスキル", PartsType.SpSkill);

            guiShowAttachMenu(
                builder_.AvatarProvider.getVernier(),
                vernierEnableRect_, "バーニア", PartsType.Vernier);

            guiAnimTriggerMenu(
                builder_.AvatarProvider.getArmAttach(),
                this.armAttachEnableRect_, "腕anim", PartsType.ArmAttach);

            //腕animが開いているか閉じていかでレイアウトを変数にしている
            Rect tempLegRect = this.legAttachEnableRect_;
            tempLegRect.y = this.armAttachEnableRect_.y + this.armAttachEnableRect_.height;
            if(showAnimMenu_[(int)PartsType.ArmAttach])
            {
                tempLegRect.y += this.armAttachEnableRect_.height * 2;  
            }
            guiAnimTriggerMenu(
                builder_.AvatarProvider.getLegAttach(),
                tempLegRect, "足anim", PartsType.LegAttach);
            {
                // The collision button goes one row below the leg button, or three rows below when
                // the leg on/off buttons are open. For example, with both menus open it lands at
                // 310 + 60 = 370.
                if (showAnimMenu_[(int)PartsType.LegAttach])
                {
                    tempLegRect.y += (tempLegRect.height * 3);
                }
                else
                {
                    tempLegRect.y += tempLegRect.height;
                }
                if (GUI.Button(tempLegRect, "追加コリジョン: " + (addPhysObs_.Value ? "あり" : "なし")))
                {
                    addPhysObs_.Value = !addPhysObs_.Value;
                }
            }

            // In Normal GUI mode the frame-step controls are drawn here, after the loading check.
            // onGUI calls the same method directly in Photo mode.
            this.onGUIAnimFramePlaying();

            if (GUI.Button(this.accessoryAllClearRect_, "アクセサリー全クリア"))
            {
                // forceSelect with no argument is used as the clear-all action for the accessory
                // multi-select.
                this.accessoryListView_?.forceSelect();
            }

            // The SP skill window appears only in Battle mode. Home modes get the personal,
            // look-at, physics, dynamic accessory, cheek, face animation and shadow controls.
            // Organization mode gets neither group.
            if (this.currentMode_ == AliceAvatar.ModelMode.Battle)
            {
                spSkillPlayer_.onGUI();
            }
            else if(AliceAvatar.checkHomeMode(this.currentMode_))
            {
                this.homePersonal_.onGUI();
                this.lookAtWnd_.onGUI();
                this.physWnd_.onGUI();
                dynamicAccessory_?.onGUI();

                GUI.Box(this.faceCheekRect_, string.Empty);
                GUILayout.BeginArea(this.faceCheekRect_);
                GUILayout.Label("ホーム顔　チーク");
                // The provider's cheek color is updated only when the slider value actually
                // changed this frame.
                float value = cheekValue_;
                cheekValue_ = GUILayout.HorizontalSlider(cheekValue_, 0f, 1f);
                if (value != cheekValue_)
                {
                    builder_.AvatarProvider.setsCheekColor(cheekValue_);
                }
                GUILayout.EndArea();

                // Enabling resumes the last selected face state and enables its hit area.
                // Disabling fades the face animation out over 0.15.
                if (GUI.Button(faceAnimBtnRect_, this.enableFaceAnim_ ? "顔アニメーション無効" : "顔アニメーション有効" ))
                {
                    enableFaceAnim_ = !enableFaceAnim_;
                    guiCollider_.setActive("FaceAnimation", enableFaceAnim_);

                    if (enableFaceAnim_)
                    {
                        builder_.AvatarProvider.playAnimCrossFadeFace(currentFaceAnimStateName_);
                    }
                    else
                    {
                        builder_.AvatarProvider.stopAnimCrossFadeFace(0.15f);
                    }
                }

                if (enableFaceAnim_)
                {
                    faceAnimView_.onGUI();
                }

                if (GUI.Button(shadwoEnableRect_, enableShadow_ ? "影 非表示" : "影 表示" ))
                {
                    enableShadow_ = !enableShadow_;
                    builder_.AvatarProvider.setAvatarShadowEnable(enableShadow_);
                }
            }
        }

        /// <summary>
        /// Turning frame stepping on fixes Time.captureFramerate at Configs.TargetFrameRate, so
        /// game time advances by a fixed step per rendered frame. Setting it to 0 restores
        /// real-time playback.
        /// </summary>
        private void onGUIAnimFramePlaying()
        {
            if (GUI.Button(this.animFrameButtonRect_, "アニメモード: " + (isAnimFramePlaying_ ? "コマ送り" : "通常再生")))
            {
                isAnimFramePlaying_ = !isAnimFramePlaying_;
                Time.captureFramerate = isAnimFramePlaying_ ? (int)Configs.Configs.TargetFrameRate : 0;

                guiCollider_.setActive("AnimFlamePlay", isAnimFramePlaying_);
            }

            if (isAnimFramePlaying_)
            {
                animFrameGUI_.onGUI();
                // The face frame-step control shows only while face animation is enabled in a home
                // mode, matching where playFaceAnimeSingleFrame has any effect.
                if (enableFaceAnim_)
                {
                    if (AliceAvatar.checkHomeMode(this.currentMode_))
                    {
                        faceAnimFrameGUI_.onGUI();
                    }
                }
            }
        }

        /// <summary>
        /// The button label shows the current state. A click flips the flag for the given PartsType
        /// and applies it to every weapon controller passed in.
        /// </summary>
        private void guiShowWeaponMenu(
            IEnumerable<WeaponPartsSyncAnimController> wepMngList, Rect showRect, string title, PartsType type)
        {
            if (GUI.Button(showRect, title + " : " + (!showPartsFlags_[(int)type] ? "非表示" : "表示")))
            {
                showPartsFlags_[(int)type] = !showPartsFlags_[(int)type];
                foreach (WeaponPartsSyncAnimController wep in wepMngList)
                {
                    wep.setActive(showPartsFlags_[(int)type]);
                }
            }
        }

        /// <summary>
        /// Same toggle as guiShowWeaponMenu, but for attachment parts such as accessories, SP skill
        /// parts and verniers.
        /// </summary>
        private void guiShowAttachMenu(IEnumerable<AvatarAssetsCache.AttachmentParts> vernList, Rect showRect, string title, PartsType type)
        {
            if (GUI.Button(showRect, title + " : " + (!showPartsFlags_[(int)type] ? "非表示" : "表示")))
            {
                showPartsFlags_[(int)type] = !showPartsFlags_[(int)type];
                foreach (var item in vernList)
                {
                    item.setActive(showPartsFlags_[(int)type]);
                }
            }
        }

        /// <summary>
        /// The header button opens or closes a submenu. The targets list is not used by the on/off
        /// actions, which call provider skill methods instead.
        /// </summary>
        private void guiAnimTriggerMenu(List<AvatarAssetsCache.AttachmentParts> targets,  Rect showRect, string title, PartsType type)
        {
            if (GUI.Button(showRect, title + ": " + (!showAnimMenu_[(int)type] ? "非表示" : "表示")))
            {
                showAnimMenu_[(int)type] = !showAnimMenu_[(int)type];
            }

            // Battle mode calls the arm or leg skill start and end methods. Organization mode
            // calls the hanger variants. In other modes the on/off buttons do nothing.
            Action<string, Rect, PartsType> act = (name, rect, t) =>
            {
                if (GUI.Button(rect, name))
                {
                    if (this.currentMode_ == AliceAvatar.ModelMode.Battle)
                    {
                        if (t == PartsType.ArmAttach)
                        {
                            if (string.Equals(name, "on"))
                            {
                                builder_.AvatarProvider.armSkillStart(false);
                            }
                            else
                            {
                                builder_.AvatarProvider.armSkillEnd(false);
                            }
                        }
                        else if (t == PartsType.LegAttach)
                        {
                            if (string.Equals(name, "on"))
                            {
                                builder_.AvatarProvider.legSkillStart(false);
                            }
                            else
                            {
                                builder_.AvatarProvider.legSkillEnd(false);
                            }
                        }
                    }
                    else if (this.currentMode_ == AliceAvatar.ModelMode.Organization)
                    {
                        if (t == PartsType.ArmAttach)
                        {
                            if (string.Equals(name, "on"))
                            {
                                builder_.AvatarProvider.hangerArmSkillStart(false);
                            }
                            else
                            {
                                builder_.AvatarProvider.hangerArmSkillEnd(false);
                            }
                        }
                        else if (t == PartsType.LegAttach)
                        {
                            if (string.Equals(name, "on"))
                            {
                                builder_.AvatarProvider.hangerLegSkillStart(false);
                            }
                            else
                            {
                                builder_.AvatarProvider.hangerLegSkillEnd(false);
                            }
                        }

                    }
                }
            };

            // When open, the on and off buttons are two thirds as wide and sit one and two rows
            // below the header. A 140-wide header gives buttons about 93.3 wide.
            if (showAnimMenu_[(int)type])
            {
                showRect.width -= showRect.width / 3;
                showRect.y += showRect.height;
                act("on", showRect, type);

                showRect.y += showRect.height;
                act("off", showRect, type);
            }
        }

        /// <summary>
        /// Facial view only offers a lip-sync test. Like the motion GUI, it draws nothing while a
        /// load is running.
        /// </summary>
        private void onGUIFacial()
        {
            if (this.loading_)
            {
                return;
            }

            GUILayout.BeginArea(new Rect(300f, 10f, 190f, 100f));

            this.lipSyncMsg_ = GUILayout.TextField(this.lipSyncMsg_);

            // float.TryParse writes 0 to its out value on failure, so text that does not parse
            // sets the duration to 0, and the field shows that on the next pass.
            float.TryParse(GUILayout.TextField(this.lipSyncTime_.ToString()), out this.lipSyncTime_);
            if (GUILayout.Button("口パク開始"))
            {
                // Assigning through lipSyncDisp_ disposes the previous lip-sync subscription when
                // a new one starts.
                this.lipSyncDisp_.Disposable = this.builder_.AvatarProvider.playLipSyncTimer(this.lipSyncMsg_, this.lipSyncTime_).Subscribe();
            }

            GUILayout.EndArea();
        }

        private void chnageMode()
        {
            switch (this.viewMode_)
            {
                case ViewMode.Motion:
                    this.viewMode_ = ViewMode.Facial;
                    break;
                case ViewMode.Facial:
                    this.viewMode_ = ViewMode.Motion;
                    break;
            }
        }

        /// <summary>
        /// rate is a position within the clip. In Battle mode it is scaled by the length of the
        /// state currently on layer 0, so a 2-second state at rate 0.25 is played at 0.5 seconds.
        /// Other modes pass rate to Animator.Play as normalized time, with layer -1 letting Unity
        /// pick the layer that holds the state.
        /// </summary>
        private void playClipSingleFrame(float rate)
        {
            if (this.currentMode_ == AliceAvatar.ModelMode.Battle)
            {
                var stateInfo = this.builder_.AvatarProvider.BodyAnimator.GetCurrentAnimatorStateInfo(0);
                float time = stateInfo.length * rate;
                this.builder_.AvatarProvider.playSyncAnimation(this.currentAnimStateName_, 0, null, time);
            }
            else
            {
                this.builder_.AvatarProvider.BodyAnimator.Play(this.currentAnimStateName_, -1, rate);
            }
        }

        /// <summary>
        /// Face frame stepping applies only in home modes; the call is ignored otherwise.
        /// </summary>
        private void playFaceAnimeSingleFrame(float rate)
        {
            if (!AliceAvatar.checkHomeMode(this.currentMode_))
            {
                return;
            }

            this.builder_.AvatarProvider.playAnimFace(this.currentFaceAnimStateName_, rate);
        }

        /// <summary>
        /// Index space for showPartsFlags_ and showAnimMenu_, whose lengths come from this enum's
        /// member count. Reordering members changes which flag each index means.
        /// </summary>
        private enum PartsType
        {
            Body,
            Arm,
            Leg,
            Face,
            Hair,
            ShortWeapon,
            LongWeapon,
            Accessory,
            SpSkill,
            ArmAttach,
            LegAttach,
            Vernier
        }

        private enum ViewMode
        {
            Motion,
            Facial
        }

        /// <summary>
        /// Reads the parts CSV into id-keyed entries holding id, jp_name, category as a long, and
        /// modelName. An empty or unreadable file gives an empty table, and a later row with the
        /// same id replaces an earlier one.
        /// </summary>
        private Dictionary<string, object>  loadAvatarPartsCSV(string path)
        {
            string loadData = SimpleLoader.loadText("file://" + path);
            if (string.IsNullOrEmpty(loadData))
            {
                return new Dictionary<string, object>();
            }
            // Each match is one field: a double-quoted field with "" escapes, a bracketed list, or
            // plain text up to the next comma. The match text is used as it is, so a quoted field
            // keeps its quotes.
            var regex = new Regex(@"(?<=^|,)(""(?:[^""]|"""")*""|\[(?:[^\]])*\]|[^,]*)");

            string[] struc = new string[]
            {
                "id"
                , "jp_name"
                , "name"
                , "desc"
                , "category"
                , "priority"
                , "modelName"
                , "attachID"
                , "partsCategory"
                , "interlockId"
            };

            Dictionary<string, object> retTable = new Dictionary<string, object>();

            using (var sr = new StringReader(loadData))
            {
                while (sr.Peek() > -1)
                {
                    string line = sr.ReadLine();
                    var matches = regex.Matches(line);
                    if (matches == null)
                    {
                        continue;
                    }

                    // Rows whose match count is not exactly one more than the number of column
                    // names are skipped. With these 10 names, a row must produce 11 matches.
                    if (struc.Length != (matches.Count - 1))
                    {
                        continue;
                    }

                    string id = matches[0].ToString();
                    string jpName = matches[1].ToString();
                    // long.Parse throws on non-numeric text. That exception leaves this method and
                    // is handled by the catch in setup.
                    long category = long.Parse(matches[4].ToString());
                    string modelName = matches[6].ToString();

                    // jp_name falls back to "不明" when the column is empty, so setup can cast it to
                    // string without a null check.
                    retTable[id] = new Dictionary<string, object> {
                {"id", id}, 
                {"jp_name", !string.IsNullOrEmpty(jpName) ? jpName : "不明"},
                {"category", category}, 
                {"modelName", modelName}
                };
                }
            }

            return retTable;
        }

        /// <summary>
        /// Same parsing rules as loadAvatarPartsCSV, with 9 columns, so 10 matches are needed. Here
        /// the category comes from the categoryType column and is kept as text.
        /// </summary>
        private Dictionary<string, object> loadAvatarAttachmentCSV(string path)
        {
            string loadData = SimpleLoader.loadText("file://" + path);
            if (string.IsNullOrEmpty(loadData))
            {
                return new Dictionary<string, object>();
            }
            var regex = new Regex(@"(?<=^|,)(""(?:[^""]|"""")*""|\[(?:[^\]])*\]|[^,]*)");

            string[] struc = new string[]
            {
                "id",
                "jp_name",
                "name",
                "desc",
                "animationType",
                "animationType2",
                "categoryType",
                "modelName",
                "shaderChangeFlag"
            };

            Dictionary<string, object> retTable = new Dictionary<string, object>();

            using (var sr = new StringReader(loadData))
            {
                while (sr.Peek() > -1)
                {
                    string line = sr.ReadLine();
                    var matches = regex.Matches(line);
                    if(matches == null)
                    {
                        continue;
                    }
                    
                    if (struc.Length != (matches.Count - 1))
                    {
                        continue;
                    }

                    string id = matches[0].ToString();
                    string jpName = matches[1].ToString();
                    string category = matches[6].ToString();
                    string modelName = matches[7].ToString();

                    retTable[id] = new Dictionary<string, object> {
                {"id", id}, 
                {"jp_name", !string.IsNullOrEmpty(jpName) ? jpName : "不明"},
                {"category", category}, 
                {"modelName", modelName}
                };
                }
            }


            return retTable;
        }

        /// <summary>
        /// Builds the id-to-name table used by getStateDesc from a 7-column layout, so rows need 8
        /// matches. Empty names become "不明".
        /// </summary>
        private Dictionary<string, object> loadAvatarAnimationCSV(string path)
        {
            string loadData = SimpleLoader.loadText("file://" + path);
            if (string.IsNullOrEmpty(loadData))
            {
                return new Dictionary<string, object>();
            }
            var regex = new Regex(@"(?<=^|,)(""(?:[^""]|"""")*""|\[(?:[^\]])*\]|[^,]*)");

            string[] struc = new string[]
            {
                "id",
                "name",
                "categoryId",
                "categoryName",
                "stateId",
                "loopFlag",
                "stateType",
            };

            Dictionary<string, object> retTable = new Dictionary<string, object>();

            using (var sr = new StringReader(loadData))
            {
                while (sr.Peek() > -1)
                {
                    string line = sr.ReadLine();
                    var matches = regex.Matches(line);
                    if (matches == null)
                    {
                        continue;
                    }

                    if (struc.Length != (matches.Count - 1))
                    {
                        continue;
                    }

                    string id = matches[0].ToString();
                    string name = matches[1].ToString();

                    retTable[id] = new Dictionary<string, object> {
                {"id", id}, 
                {"name", !string.IsNullOrEmpty(name) ? name : "不明"}
               
                };

                }
            }

            return retTable;
        }

        /// <summary>
        /// Assigned in setup. The per-mode animation lists and the face list take their display
        /// names from these.
        /// </summary>
        Func<string, string> getStateDesc;
        Func<int, string> getFaceStateDesc;

        /// <summary>
        /// Points dispAnimStates_ at the mode's list. All four custom home modes share one list,
        /// and any other mode keeps the previous list. The chosen list must have at least one
        /// entry, because its first state becomes the current animation.
        /// </summary>
        private void changeAnimationList(AliceAvatar.ModelMode mode)
        {
            switch (mode)
            {
                case AliceAvatar.ModelMode.Battle:
                    dispAnimStates_ = battleAnimStates_;
                    break;
                case AliceAvatar.ModelMode.Home:
                    dispAnimStates_ = homeAnimStates_;
                    break;
                case AliceAvatar.ModelMode.Organization:
                    dispAnimStates_ = orgAnimStates_;
                    break;
                case AliceAvatar.ModelMode.Custom_Home1:
                case AliceAvatar.ModelMode.Custom_Home2:
                case AliceAvatar.ModelMode.Custom_Home3:
                case AliceAvatar.ModelMode.Custom_Home4:
                    dispAnimStates_ = customHomeAnimStates_;
                    break;
            }

            currentAnimStateName_ = dispAnimStates_[0].output();
            // A new view is built per mode, so the new view's selection stream needs its own
            // subscription. The lambda captures the mode as it was when the view was built.
            this.animView_ = new GUISelectScrollWindow<NamedElem, string>(
               this.animationRect_,
               "アニメーション",
               dispAnimStates_.ToArray(),
               false,
               true
               );

            // Selections are ignored during a load. Home mode plays the state through
            // playAnimation, and other modes use a synchronized cross-fade with 0 fade time. Both
            // log "モーション終了" when the motion ends, and any running SP skill loop is stopped.
            this.animView_.onSelectedAsObservable().Subscribe(
                stateName =>
                {
                    if (this.loading_)
                    {
                        return;
                    }

                    currentAnimStateName_ = stateName;
                    if (mode == AliceAvatar.ModelMode.Home)
                    {
                        this.builder_.AvatarProvider.playAnimation(stateName, ()=> { logView_.add("モーション終了"); });
                    }
                    else
                    {
                        this.builder_.AvatarProvider.playSyncCrossFadeAnimation(stateName, 0f, ()=> { logView_.add("モーション終了"); });
                    }
                    this.spSkillPlayer_.stop();
                });

            this.faceAnimView_ = new GUISelectScrollWindow<NamedElem, string>(
                this.faceAnimationRect_,
                "フェイスアニメーション",
                faceAnimStates_.ToArray(),
                false,
                true
                );

            // A face selection is always remembered. It is played only when the view's mode is a
            // home mode, so switching face animation on later resumes it.
            this.faceAnimView_.onSelectedAsObservable().Subscribe(
            stateName =>
            {
                if (this.loading_)
                {
                    return;
                }

                currentFaceAnimStateName_ = stateName;

                if (AliceAvatar.checkHomeMode(mode))
                {
                    this.builder_.AvatarProvider.playAnimCrossFadeFace(stateName);
                }

            });

            // New views start with no style, so the current name/id style is reapplied.
            if (isNamedMenu_)
            {
                this.animView_.setElemStyle(this.itemButtonStyle_);
                this.faceAnimView_.setElemStyle(this.itemButtonStyle_);

            }
            else
            {
                this.animView_.setElemStyle(this.defStyle_);
                this.faceAnimView_.setElemStyle(this.defStyle_);


            }
        
        }
        
        /// <summary>
        /// Blend-tree states appended to the battle list. Each is a fixed id and label and has no
        /// table lookup.
        /// </summary>
        private static readonly NamedElem[] blendTreeBattleState_g_ = {
            new NamedElem("combatMove", "近接武器構え"),
            new NamedElem("shootingMove", "射撃武器構え"),
            new NamedElem("movingShot", "射撃"),
            new NamedElem("movingFinish", "射撃フィニッシュ"),
            new NamedElem("interlockCombat", "連動近接"),
            new NamedElem("spCombo", "SP近接切替 武器構え"),
            new NamedElem("spShootingMove", "SP射撃切替 武器構え"),
            new NamedElem("spMovingShot", "SP射撃切替 射撃"),
            new NamedElem("spMovingFinish", "SP射撃切替 射撃フィニッシュ")
        };
        /// <summary>
        /// The same homeMove element instance is appended to both the home list and the custom home
        /// list.
        /// </summary>
        private static readonly NamedElem[] blendTreeHomeState_g_ = {
            new NamedElem("homeMove", "汎用移動"),
        };

        /// <summary>
        /// Does nothing unless a saved record loads. Otherwise each view is forced to the saved
        /// selection. The resulting change notifications go through the throttled pipeline and end
        /// in one rebuild.
        /// </summary>
        private void loadSetting()
        {
            var modelSettingManager = ModelSettingManager.Instance;
            if (!modelSettingManager.loadFirst())
            {
                return;
            }

            var modelData = modelSettingManager.Current;

            //Mode
            this.avatarModeView_?.forceSelect(modelData.modelMode);

            //Body
            this.bodyListView_?.forceSelect(modelData.bodyId);
            this.armListView_?.forceSelect(modelData.armId);
            this.legListView_?.forceSelect(modelData.legId);

            //Weapon
            this.longWeaponListView_?.forceSelect(modelData.shotWepId);
            this.shortWeaponListView_?.forceSelect(modelData.meleeWepId);
            this.spSkillListView_?.forceSelect(modelData.spWepId);

            //Accessory
            this.accessoryListView_?.forceSelect(modelData.accessoryIds);
        }

        private void saveSetting()
        {
            ModelSettingManager.Instance.save("default");
        }

        /// <summary>
        /// Plays an SP skill and holds it in a loop for a set time. A click starts the skill and
        /// waits for the selected enter state to exit on layer 0. update then counts loopTime_
        /// seconds before ending the skill and jumping to the matching exit state.
        /// </summary>
        private class SPSkillPlayer
        {
            /// <summary>
            /// Enter and exit state hashes are paired by index. Index 2, for example, waits for
            /// "e07" to exit and finishes by playing "e09". Both tables have 9 entries, so valid
            /// indices are 0 to 8.
            /// </summary>
            private static readonly int[] spEnterStataHash_g = {
                Animator.StringToHash("e01"),
                Animator.StringToHash("e04"),
                Animator.StringToHash("e07"),
                Animator.StringToHash("e10"),
                Animator.StringToHash("e13"),
                Animator.StringToHash("e16"),
                Animator.StringToHash("e19"),
                Animator.StringToHash("e22"),
                Animator.StringToHash("e25"),
            };

            private static readonly int[] spExitStateHash_g = {
                Animator.StringToHash("e03"),
                Animator.StringToHash("e06"),
                Animator.StringToHash("e09"),
                Animator.StringToHash("e12"),
                Animator.StringToHash("e15"),
                Animator.StringToHash("e18"),
                Animator.StringToHash("e21"),
                Animator.StringToHash("e24"),
                Animator.StringToHash("e27")
            };

            public SPSkillPlayer(AvatarViewer parent, Rect rect)
            {
                this.parent_ = parent;
                this.rect_ = rect;             
                this.drawRect_ = new Rect(this.rect_.x + 2f, rect.y + 2f, this.rect_.width - 4f, this.rect_.height - 4f);
            }

            /// <summary>
            /// Clears the playing flag and drops the state-exit subscriptions, so update stops
            /// counting. The viewer calls this before each rebuild and on every new animation
            /// selection.
            /// </summary>
            public void stop()
            {
                this.isPlaying_ = false;
                obsInMotion_.Clear();
            }

            public void onGUI()
            {
                GUI.Box(this.rect_, string.Empty);
                GUILayout.BeginArea(this.drawRect_);
                GUILayout.BeginVertical();

                if (GUILayout.Button("SPスキル"))
                {
                    this.isPlaying_ = true;
                    this.isPlayingInMotion_ = true;
                    this.timeCnt_ = 0f;

                    // Subscriptions from an earlier run are disposed before new ones are added, so
                    // only this run's triggers can end the motion phase.
                    this.obsInMotion_.Clear();

                    this.parent_.builder_.AvatarProvider.startSpSkill(this.spIndex_);

                    // Every state machine trigger on the avatar is watched. The first layer-0 exit
                    // from the selected enter state ends the waiting phase.
                    foreach (var smTrigger in this.parent_.builder_.AvatarProvider.Avatar.StateMachineTrigger)
                    {
                        var obs = smTrigger.OnStateExitAsObservable().Where(
                                i => i.LayerIndex == 0 && i.StateInfo.shortNameHash == spEnterStataHash_g[this.spIndex_]
                            );

                        this.obsInMotion_.Add(obs.Subscribe(_ => {
                            this.isPlayingInMotion_ = false;
                        }));
                    }
                }

                GUILayout.BeginHorizontal();

                GUILayout.BeginVertical();
                GUILayout.Label("SP index");

                this.spIndexText_ = GUILayout.TextField(this.spIndexText_);
                // Only text that parses to a valid table index changes spIndex_. Anything else
                // keeps the previous index.
                int index = 0;
                if (int.TryParse(this.spIndexText_, out index) && index >= 0 && index < spEnterStataHash_g.Length)
                {
                    this.spIndex_ = index;
                }
                GUILayout.EndHorizontal();

                GUILayout.BeginVertical();
                GUILayout.Label("Loop Time");

                this.loopTimeText_ = GUILayout.TextField(this.loopTimeText_);
                // A failed parse sets loopTime_ to 0, which ends the loop on the first update
                // after the motion phase.
                float.TryParse(this.loopTimeText_, out this.loopTime_);

                GUILayout.EndVertical();

                GUILayout.EndHorizontal();

                GUILayout.EndVertical();
                GUILayout.EndArea();
            }

            /// <summary>
            /// Runs every frame. It waits while nothing is playing or the enter motion is still
            /// running, then accumulates Time.deltaTime. With loopTime_ 1.0 the skill ends about
            /// one second after the enter state exits.
            /// </summary>
            public void update()
            {
                if (!this.isPlaying_)
                {
                    return;
                }

                if (this.isPlayingInMotion_)
                {
                    return;
                }
                this.timeCnt_ += Time.deltaTime;
                if (this.timeCnt_ >= this.loopTime_)
                {
                    this.parent_.builder_.AvatarProvider.endSpSkill();

                    // Plays the exit state directly on layer 0 from normalized time 0 rather than
                    // waiting for an animator transition.
                    this.parent_.builder_.AvatarProvider.Avatar.Anim.Play(
                        spExitStateHash_g[this.spIndex_], 0, 0.0f);

                    this.isPlaying_ = false;
                }
            }

            private Rect rect_ = Rect.zero;
            private Rect drawRect_ = Rect.zero;

            private AvatarViewer parent_;
            private bool isPlaying_;
            private bool isPlayingInMotion_;
            private float timeCnt_;
            private float loopTime_ = 1f;
            private string loopTimeText_ = "1.0";
            private int spIndex_;
            private string spIndexText_ = "0";
            private CompositeDisposable obsInMotion_ = new CompositeDisposable();


        }

        /// <summary>
        /// Edits the home personal id and triggers a rebuild with it.
        /// </summary>
        private class HomePersonalWindow
        {
            private Rect rect_ = Rect.zero;
            private Rect drawRect_ = Rect.zero;
            private AvatarViewer parent_;

            private string personal_ = "001";

            public HomePersonalWindow(AvatarViewer parent, Rect rect)
            {
                this.parent_ = parent;
                this.rect_ = rect;
                drawRect_ = new Rect(this.rect_.x + 2f, rect.y + 2f, this.rect_.width - 4f, this.rect_.height - 4f);
            }

            public void onGUI()
            {
                GUI.Box(this.rect_, string.Empty);
                GUILayout.BeginArea(this.drawRect_);
                GUILayout.Label("ホームアニメーション");
                GUILayout.BeginHorizontal();
                this.personal_ = GUILayout.TextField(personal_);
                if (GUILayout.Button("リロード"))
                {
                    try
                    {
                        // Accepts "id" or "id_state" and pads them with zeros. "12" becomes "012",
                        // and "7_3" becomes "007_03". Three or more parts, or any non-number,
                        // falls into the catch.
                        var idStrs = this.personal_.Split('_');
                        if (idStrs.Length >= 3)
                        {
                            throw new Exception();
                        }
                        
                        var id = int.Parse(idStrs[0]);
                        var state = idStrs.Length == 2 ? int.Parse(idStrs[1]) : -1;
                        var personalStr = idStrs.Length == 2 ?
                            string.Format("{0:D3}_{1:D2}", id, state) : string.Format("{0:D3}", id);

                        // The formatted id is stored in the shared animation settings before the
                        // rebuild is requested, so the new load can pick it up.
                        ModelSettingManager.Instance.Anim.personalId = personalStr;
                        this.personal_ = personalStr;

                        this.parent_.homePersonalObs_.OnNext(Unit.Default);
                    }
                    catch
                    {
                        // On bad input the field is restored to the id currently stored in the
                        // settings.
                        this.personal_ = ModelSettingManager.Instance.Anim.personalId;
                    }
                }

                GUILayout.EndHorizontal();
                GUILayout.EndArea();
            }
        }

        /// <summary>
        /// Turns head look-at toward the viewer camera on or off. reset only clears the flag,
        /// because each rebuilt avatar starts without look-at.
        /// </summary>
        private class LookAtWindow
        {
            private AvatarViewer parent_;
            private Rect rect_ = Rect.zero;
            private bool enableLookAt_;

            public LookAtWindow(AvatarViewer parent, Rect rect)
            {
                this.parent_ = parent;
                this.rect_ = rect;
            }

            public void reset()
            {
                this.enableLookAt_ = false;
            }

            public void onGUI()
            {
                if (GUI.Button(this.rect_, "LookAt : " + this.enableLookAt_))
                {
                    this.enableLookAt_ = ! this.enableLookAt_;
                    if (this.enableLookAt_)
                    {
                        this.parent_.builder_.AvatarProvider
                            .setLookAt(true, this.parent_.parent_.Camera.gameObject);
                        // The two weights passed when look-at turns on are 1 and 0.5.
                        this.parent_.builder_.AvatarProvider
                            .setLookAtWeight(1f, 0.5f);
                    }
                    else
                    {
                        this.parent_.builder_.AvatarProvider.setLookAt(false, null);
                    }
                }
            }
        }
        /// <summary>
        /// Toggles the builder's spring physics. After each load the button state is reset to on
        /// for home modes and off for other modes.
        /// </summary>
        private class PhysicsWindow
        {
            private AvatarViewer parent_;
            private Rect rect_ = Rect.zero;
            private bool enablePhys_;

            public PhysicsWindow(AvatarViewer parent, Rect rect)
            {
                this.parent_ = parent;
                this.rect_ = rect;
            }

            public void reset(AliceAvatar.ModelMode mode)
            {
                this.enablePhys_ = AliceAvatar.checkHomeMode(mode);
            }

            public void onGUI()
            {
                if (GUI.Button(this.rect_, "Physics : " + this.enablePhys_))
                {
                    this.enablePhys_ = !this.enablePhys_;
                    parent_.builder_.setSpringManagerActive(this.enablePhys_);
                }
            }
        }
        /// <summary>
        /// Two sliders from -1 to 1 that feed the blend-tree direction parameters of the current
        /// avatar.
        /// </summary>
        private class AnimParamWindow
        {
            private AvatarViewer parent_;
            private Rect rect_ = Rect.zero;
            private Rect drawRect_ = Rect.zero;
            private ReactiveProperty<float> x_ = new ReactiveProperty<float>(0f);
            private ReactiveProperty<float> y_ = new ReactiveProperty<float>(0f);

            public AnimParamWindow(AvatarViewer parent, Rect rect)
            {
                this.parent_ = parent;
                this.rect_ = rect;
                this.drawRect_ = new Rect(this.rect_.x + 4f, rect.y + 2f, this.rect_.width - 8f, this.rect_.height - 4f);
                // UniRx ReactiveProperty sends its current value on subscribe, so apply runs once
                // here. Because loading_ starts true, nothing is sent until a load finishes. After
                // that, each slider change is applied at once.
                this.x_.Subscribe(_ => { this.apply(); });
                this.y_.Subscribe(_ => { this.apply(); });
            }

            /// <summary>
            /// Skipped while a load is running unless forced. The load callback forces it so a new
            /// avatar gets the current slider values.
            /// </summary>
            public void apply(bool isForce = false)
            {
                if (!parent_.loading_ || isForce)
                {
                    parent_.builder_?.AvatarProvider.setBlendTreeParameter(x_.Value, y_.Value);
                }
            }

            public void onGUI()
            {
                GUI.Box(this.rect_, string.Empty);
                GUILayout.BeginArea(this.drawRect_);

                GUILayout.Label(string.Format("DirectionX : {0:0.##}", this.x_.Value));
                this.x_.Value = GUILayout.HorizontalSlider(this.x_.Value, -1f, 1f);

                GUILayout.Label(string.Format("DirectionY : {0:0.##}", this.y_.Value));
                this.y_.Value = GUILayout.HorizontalSlider(this.y_.Value, -1f, 1f);

                GUILayout.EndArea();
            }
        }
    }
}
