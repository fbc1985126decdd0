/*
 * Runs the parts page of the viewer. setup reads two CSV tables into per-category id lists and an
 * id-to-name map, and builds one scroll window per category. Every selection from those windows
 * goes through a single reactive id, which starts a load through builder_. When a load emits, the
 * animation list is rebuilt from the state tables below, keeping only states the loaded model has,
 * and a toggle list of builder_.PartsKeys is built to switch sub-parts on and off. onGUI draws in
 * Normal mode only, and hides the toggle list while loading_ is set. setup must run before
 * setupGUI and onGUI, because both use the windows it creates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

namespace Sandbox.AliceViewer {
    sealed class PartsViewer : MonoBehaviourEx, ViewerElem {
        /// <summary>
        /// Records which list the last selection came from. changeAnimationList has state tables
        /// only for Arm, Leg and SpSkill, so any other value gets the single placeholder entry.
        /// </summary>
        enum PartsType {
            None,
            Arm,
            Leg,
            ShortWeapon,
            LongWeapon,
            Accessory,
            SpSkill,
            ArmAttach,
            LegAttach,
            Vernier,
        }

        public GUICollider GUICollider { get { return guiCollider_; } }
        public UnityEngine.GameObject Root { get { return root_; } }

        //
        // フィールド
        //
        [SerializeField] PartsBuilder builder_;
        /// <summary>
        /// Gets each window's rect under a name in setup, and setGUIMode switches all of them on or
        /// off together.
        /// </summary>
        [SerializeField] GUICollider guiCollider_;
        [SerializeField] Vector3 cameraDefPos_ = Vector3.zero;
        /// <summary>
        /// Screen-space GUI rects given as (x, y, width, height). setup passes each window rect
        /// both to guiCollider_ and to the matching window, so editing one here moves the drawn
        /// window and its registered area together.
        /// </summary>
        Rect currentBoxRect_ = new Rect(10f, 100f, 180f, 50f);
        Rect currentSelectRect_ = new Rect(12f, 120f, 176f, 30f);
        Rect armRect_ = new Rect(10f, 260f, 180f, 200f);
        Rect legRect_ = new Rect(10f, 480f, 180f, 200f);
        Rect cameraRect_ = new Rect(10f, 160f, 140f, 20f);
        Rect vernierEnableRect_ = new Rect(10f, 180f, 140, 20f);
        Rect animationRect_ = new Rect(950, 10f, 140f, 500f);
        Rect shortWeaponRect_ = new Rect(350f, 10f, 140, 200f);
        Rect longWeaponRect_ = new Rect(500f, 10f, 140, 200f);
        Rect accessoryRect_ = new Rect(650f, 10f, 140, 200f);
        Rect spSkillRect_ = new Rect(800f, 10f, 140, 200f);
        Rect partsActiveRect_ = new Rect(200f, 10f, 140, 200f);

        /// <summary>
        /// Backing lists for the windows. The name/id toggle in onGUI writes IsViewName into each
        /// of them except partsActiveElems_, whose entries use the key as both id and name.
        /// </summary>
        List<NamedElem> armPartsElems_ = new List<NamedElem>();
        List<NamedElem> legPartsElems_ = new List<NamedElem>();
        List<NamedElem> animStateElms_ = new List<NamedElem>();
        List<NamedElem> shortWeaponElems_ = new List<NamedElem>();
        List<NamedElem> longWeaponElems_ = new List<NamedElem>();
        List<NamedElem> accessoryElems_ = new List<NamedElem>();
        List<NamedElem> spSkillElems_ = new List<NamedElem>();
        List<NamedElem> partsActiveElems_ = new List<NamedElem>();
        /// <summary>
        /// Candidate arm animation state ids, each with a display label. changeAnimationList keeps
        /// only the ids for which builder_.hasAnimState reports true for the loaded model.
        /// </summary>
        static Dictionary<string, string> armPartsAnimStates_g_ = new Dictionary<string, string>() {
            { "k000", "状態0へ遷移" },
            { "k01", "格納中" },
            { "k02", "展開" },
            { "k03", "展開中" },
            { "k04", "格納" },
            { "k91", "バトル格納中" },
            { "k92", "バトル展開"},
            { "k93", "バトル展開中"},
            { "k94", "バトル格納"},
            { "k100", "状態1へ遷移" },
            { "k101", "状態1格納中" },
            { "k102", "状態1展開" },
            { "k103", "状態1展開中" },
            { "k104", "状態1格納" },
            { "k200", "状態2へ遷移" },
            { "k201", "状態2格納中" },
            { "k202", "状態2展開" },
            { "k203", "状態2展開中" },
            { "k204", "状態2格納" },
            { "k300", "状態3へ遷移" },
            { "k301", "状態3格納中" },
            { "k302", "状態3展開" },
            { "k303", "状態3展開中" },
            { "k304", "状態3格納" },
        };
        /// <summary>
        /// Same role as the arm table, used when the selection came from the leg list.
        /// </summary>
        static Dictionary<string, string> legPartsAnimStates_g_ = new Dictionary<string, string>() {
            { "l000", "状態0へ遷移" },
            { "l01", "格納中" },
            { "l02", "展開" },
            { "l03", "展開中" },
            { "l04", "格納" },
            { "l91", "バトル格納中" },
            { "l92", "バトル展開"},
            { "l93", "バトル展開中"},
            { "l94", "バトル格納"},
            { "l100", "状態1へ遷移" },
            { "l101", "状態1格納中" },
            { "l102", "状態1展開" },
            { "l103", "状態1展開中" },
            { "l104", "状態1格納" },
            { "l200", "状態2へ遷移" },
            { "l201", "状態2格納中" },
            { "l202", "状態2展開" },
            { "l203", "状態2展開中" },
            { "l204", "状態2格納" },
            { "l300", "状態3へ遷移" },
            { "l301", "状態3格納中" },
            { "l302", "状態3展開" },
            { "l303", "状態3展開中" },
            { "l304", "状態3格納" },
        };
        /// <summary>
        /// Used when the selection came from the SP skill list.
        /// </summary>
        static Dictionary<string, string> spPartsAnimStates_g_ = new Dictionary<string, string>() {
            { "h01", "SP1-IN" },
            { "h02", "SP1-LOOP" },
            { "h03", "SP1-OUT" },
            { "h04", "SP2-IN" },
            { "h05", "SP2-LOOP" },
            { "h06", "SP2-OUT" },
            { "h07", "SP3-IN" },
            { "h08", "SP3-LOOP" },
            { "h09", "SP3-OUT" },
            { "h10", "SP4-IN" },
            { "h11", "SP4-LOOP" },
            { "h12", "SP4-OUt" },
        };

        //
        // GUIステータス
        //
        GUIStyle defButtonStyle_ = GUIStyle.none;
        GUIStyle currentSelectStyle_ = GUIStyle.none;
        GUIStyle itemButtonStyle_ = GUIStyle.none;
        GUIStyle toggleStyle_ = GUIStyle.none;
        /// <summary>
        /// Created in setup as a child of this object, and passed to builder_.load as the target
        /// transform. The camera reset also resets its rotation.
        /// </summary>
        UnityEngine.GameObject root_;
        /// <summary>
        /// Starts as None, the enum's zero value, until a list selection sets it.
        /// </summary>
        PartsType currentType_;

        //
        // 状態
        // 
        AliceViewer parent_;
        AliceViewer.GUIMode guiMode_;
        /// <summary>
        /// Holds the subscription to the pending load. Assigning a new one disposes the previous
        /// one, so only the latest selection's load can clear loading_ and rebuild the lists.
        /// </summary>
        SerialDisposable loadDisposable_ = new SerialDisposable();
        string currentId_ = string.Empty;
        string currentName_ = string.Empty;
        /// <summary>
        /// Filled from both CSV tables in setup. The selection handler looks up the chosen id here
        /// to get the label text.
        /// </summary>
        Dictionary<string, string> idNameMap_ = new Dictionary<string, string>();
        /// <summary>
        /// Scratch map rebuilt on each toggle change: every known key is set to false, then the
        /// selected keys are set to true.
        /// </summary>
        Dictionary<string, bool> partsActiveFlags_ = new Dictionary<string, bool>();
        /// <summary>
        /// Starts true, so the active-setting list stays hidden until the first load emits.
        /// </summary>
        bool loading_ = true;
        bool isNamedMenu_;

        //
        // GUIview
        //
        GUISelectScrollWindow<NamedElem, string> armListView_;
        GUISelectScrollWindow<NamedElem, string> legListView_;
        GUISelectScrollWindow<NamedElem, string> animView_;
        GUISelectScrollWindow<NamedElem, string> shortWeaponListView_;
        GUISelectScrollWindow<NamedElem, string> longWeaponListView_;
        GUISelectScrollWindow<NamedElem, string> accessoryListView_;
        GUISelectScrollWindow<NamedElem, string> spSkillListView_;
        GUIMultiSelectScrollWindow<NamedElem, string> partsActiveListView_;


        //
        // メソッド
        //

        // 初期化
        public void setup(AliceViewer parent) {
            // Order matters. The tables are read before the windows are built from the element
            // lists. The window subscriptions exist before selectedData's handler is attached.
            parent_ = parent;
            root_ = new UnityEngine.GameObject("root");
            root_.transform.SetParent(transform, false);

            guiCollider_.add("Arm", armRect_);
            guiCollider_.add("Leg", legRect_);
            guiCollider_.add("ActiveSetting", partsActiveRect_);
            guiCollider_.add("ShortWeapon", shortWeaponRect_);
            guiCollider_.add("LongWeapon", longWeaponRect_);
            guiCollider_.add("Accessory", accessoryRect_);
            guiCollider_.add("SpParts", spSkillRect_);
            guiCollider_.add("Animation", animationRect_);

            // CSVからパーツ情報読み込む
            var avatarAttachmentPath = "avatarAttachment";
            var avatarPartsPath = "avatarParts";

            // Both tables are read from a directory three levels above Application.dataPath. The
            // loaders return an empty table when the text comes back empty.
            var csvDirPath = Application.dataPath + "/../../../sheet/csv/";

            Dictionary<string, object> avatarAttachmentCSV = null;
            Dictionary<string, object> avatarPartsCSV = null;
            try {
                avatarAttachmentCSV = loadAvatarAttachmentCSV(csvDirPath + avatarAttachmentPath + ".csv");
                avatarPartsCSV = loadAvatarPartsCSV(csvDirPath + avatarPartsPath + ".csv");
            } catch (Exception ) {
                // 仮対応
            }
            // Attachment rows carry a string category. The four known values each pick a list.
            // Every row, matched or not, also goes into idNameMap_.
            foreach (var pair in avatarAttachmentCSV) {
                var att = pair.Value as Dictionary<string, object>;
                string type = att["category"] as string;
                string name = (string)att["jp_name"];
                if (type != null) {
                    switch (type) {
                        case "shortWeapon":
                            shortWeaponElems_.Add(new NamedElem(pair.Key, name));
                            break;
                        case "longWeapon":
                            longWeaponElems_.Add(new NamedElem(pair.Key, name));
                            break;
                        case "accessory":
                            accessoryElems_.Add(new NamedElem(pair.Key, name));
                            break;
                        case "spSkill":
                            spSkillElems_.Add(new NamedElem(pair.Key, name));
                            break;
                    }
                }
                idNameMap_.Add(pair.Key, name);
            }

            // Parts rows carry the category as a boxed long from loadAvatarPartsCSV, hence the
            // double cast. Category 2 goes to the arm list, 3 to the leg list, and any other value
            // only to idNameMap_.
            foreach (var key in avatarPartsCSV.Keys) {
                var parts = avatarPartsCSV[key] as Dictionary<string, object>;
                string id = key;
                int type = (int)(long)parts["category"];
                string name = (string)parts["jp_name"];
                if (type == 2) {
                    armPartsElems_.Add(new NamedElem(id, name));
                } else if (type == 3) {
                    legPartsElems_.Add(new NamedElem(id, name));
                }
                idNameMap_.Add(id, name);
            }

            // GUI構築
            armListView_ = new GUISelectScrollWindow<NamedElem, string>(armRect_, "上半身", armPartsElems_.ToArray(), true, false);
            legListView_ = new GUISelectScrollWindow<NamedElem, string>(legRect_, "下半身", legPartsElems_.ToArray(), true, false);
            shortWeaponListView_ = new GUISelectScrollWindow<NamedElem, string>(shortWeaponRect_, "近距離武器", shortWeaponElems_.ToArray(), true, true);
            longWeaponListView_ = new GUISelectScrollWindow<NamedElem, string>(longWeaponRect_, "遠距離武器", longWeaponElems_.ToArray(), true, true);
            accessoryListView_ = new GUISelectScrollWindow<NamedElem, string>(accessoryRect_, "アクセサリー", accessoryElems_.ToArray(), true, true);
            spSkillListView_ = new GUISelectScrollWindow<NamedElem, string>(spSkillRect_, "SPスキル", spSkillElems_.ToArray(), true, true);

            // パーツをえらんだとき
            var selectedData = new ReactiveProperty<string>();
            armListView_.onChangedAsObservable().Subscribe(i => {
                selectedData.Value = i;
                // currentType_ is written after the id is pushed. It is read later, inside
                // changeAnimationList, when the load observable emits.
                if (currentType_ != PartsType.Arm) {
                    currentType_ = PartsType.Arm;
                }
            });
            legListView_.onChangedAsObservable().Subscribe(i => {
                selectedData.Value = i;
                if (currentType_ != PartsType.Leg) {
                    currentType_ = PartsType.Leg;
                }
            });
            shortWeaponListView_.onChangedAsObservable().Subscribe(i => {
                selectedData.Value = i;
                if (currentType_ != PartsType.ShortWeapon) {
                    currentType_ = PartsType.ShortWeapon;
                }
            });
            longWeaponListView_.onChangedAsObservable().Subscribe(i => {
                selectedData.Value = i;
                if (currentType_ != PartsType.LongWeapon) {
                    currentType_ = PartsType.LongWeapon;
                }
            });
            accessoryListView_.onChangedAsObservable().Subscribe(i => {
                selectedData.Value = i;
                if (currentType_ != PartsType.Accessory) {
                    currentType_ = PartsType.Accessory;
                }
            });
            spSkillListView_.onChangedAsObservable().Subscribe(i => {
                selectedData.Value = i;
                if (currentType_ != PartsType.SpSkill) {
                    currentType_ = PartsType.SpSkill;
                }
            });
            // Set to empty before the handler below is attached. UniRx's ReactiveProperty passes
            // its current value to a new subscriber, so the handler's first call gets the empty id
            // and returns without loading. It also ignores assignments equal to the current value,
            // so choosing the already selected id does not start a second load.
            selectedData.Value = string.Empty;
            builder_.setup();

            selectedData.Subscribe(id => {
                currentId_ = id;
                // When the id is missing, TryGetValue sets currentName_ to null, so it is reset to
                // empty for the label.
                if (!idNameMap_.TryGetValue(id, out currentName_)) {
                    currentName_ = string.Empty;
                }
                if (string.IsNullOrEmpty(id)) {
                    return;
                }
                // Both flags go up before the load starts and come down only in the load's
                // callback. parent_.Loadging mirrors loading_ for the parent viewer.
                loading_ = true;
                parent_.Loadging = true;
                loadDisposable_.Disposable = builder_.load(id, root_.transform)
                .Subscribe(go => {
                    loading_ = false;
                    parent_.Loadging = false;
                    // Each finished load rebuilds the animation window for the recorded category,
                    // and the toggle window from the builder's current part keys. The previous
                    // windows are replaced.
                    changeAnimationList(currentType_);
                    createPartsElemActiveList(builder_.PartsKeys);
                });
            });
        }

        public void update() {
        }

        // 全体のGUISetup
        public void setupGUI() {

            // GUI.skin can only be read during an OnGUI pass, so this method must be called from
            // one. The six category windows must already exist. The animation and toggle windows
            // may not exist yet, and they apply their own styles when created.
            defButtonStyle_ = new GUIStyle(GUI.skin.button);
            currentSelectStyle_ = new GUIStyle(GUI.skin.label) { alignment = TextAnchor.MiddleCenter };
            itemButtonStyle_ = new GUIStyle(GUI.skin.button);
            toggleStyle_ = new GUIStyle(GUI.skin.toggle);

            // Category list items are left-aligned, while the animation list keeps the default
            // button alignment.
            itemButtonStyle_.alignment = TextAnchor.MiddleLeft;

            armListView_.setElemStyle(itemButtonStyle_);
            legListView_.setElemStyle(itemButtonStyle_);
            shortWeaponListView_.setElemStyle(itemButtonStyle_);
            longWeaponListView_.setElemStyle(itemButtonStyle_);
            accessoryListView_.setElemStyle(itemButtonStyle_);
            spSkillListView_.setElemStyle(itemButtonStyle_);
            if(animView_ != null)
                animView_.setElemStyle(defButtonStyle_);
            if (partsActiveListView_ != null)
                partsActiveListView_.setElemStyle(toggleStyle_);
        }

        // このビューがアクティブなときのGUIまわり
        public void onGUI() {

            // Nothing is drawn outside Normal mode, and setGUIMode disables the collider areas in
            // that case too.
            if (guiMode_ != AliceViewer.GUIMode.Normal) {
                return;
            }

            if (armListView_ != null)
                armListView_.onGUI();
            if (legListView_ != null)
                legListView_.onGUI();
            if (animView_ != null)
                animView_.onGUI();
            if (shortWeaponListView_ != null)
                shortWeaponListView_.onGUI();
            if (longWeaponListView_ != null)
                longWeaponListView_.onGUI();
            if (accessoryListView_ != null)
                accessoryListView_.onGUI();
            if (spSkillListView_ != null)
                spSkillListView_.onGUI();

            // Switches between showing ids and names. The button text names the mode a click
            // switches to, and the new flag is written to every element list except the toggle
            // list.
            if (GUI.Button(new Rect(10f, 70f, 100f, 20f), isNamedMenu_ ? "ID表示" : "名前表示")) {
                isNamedMenu_ = !isNamedMenu_;
                foreach (var elem in armPartsElems_) {
                    elem.IsViewName = isNamedMenu_;
                }
                foreach (var elem in legPartsElems_) {
                    elem.IsViewName = isNamedMenu_;
                }
                foreach (var elem in animStateElms_) {
                    elem.IsViewName = isNamedMenu_;
                }
                foreach (var elem in shortWeaponElems_) {
                    elem.IsViewName = isNamedMenu_;
                }
                foreach (var elem in longWeaponElems_) {
                    elem.IsViewName = isNamedMenu_;
                }
                foreach (var elem in accessoryElems_) {
                    elem.IsViewName = isNamedMenu_;
                }
                foreach (var elem in spSkillElems_) {
                    elem.IsViewName = isNamedMenu_;
                }
            }

            GUI.Box(currentBoxRect_, "選択中");
            // Shows currentName_ in name mode and currentId_ otherwise. Before any selection, both
            // are empty.
            GUI.Label(currentSelectRect_, isNamedMenu_ ? currentName_ : currentId_, currentSelectStyle_);
            // Clicking the button or pressing R applies the parent's "Parts Default" camera
            // setting and resets root_'s rotation. This runs even while a load is pending, because
            // the loading_ check comes after it.
            if (GUI.Button(cameraRect_, "カメラリセット") || Input.GetKeyDown(KeyCode.R)) {
                parent_.setCameraParam("Parts Default");
                root_.transform.rotation = new Quaternion(0f, 0f, 0f, 0);
            }
            // The toggle list is built from the loaded model's keys, so it is skipped until the
            // current load finishes.
            if (loading_) {
                return;
            }
            if (partsActiveListView_ != null)
                partsActiveListView_.onGUI();
        }

        /// <summary>
        /// On activation, applies the same camera setting and rotation reset as the reset button.
        /// root_ is null-checked because it exists only after setup.
        /// </summary>
        public void setActive(bool active) {
            gameObject.SetActive(active);
            if (active) {
                parent_.setCameraParam("Parts Default");
                if (root_ != null)
                    root_.transform.rotation = new Quaternion(0f, 0f, 0f, 0);
            }
        }

        /// <summary>
        /// Collider areas are enabled only in Normal mode, matching onGUI, which draws only in that
        /// mode.
        /// </summary>
        public void setGUIMode(AliceViewer.GUIMode mode) {
            guiMode_ = mode;
            guiCollider_.setActiveAll(guiMode_ == AliceViewer.GUIMode.Normal);
        }

        /// <summary>
        /// Called after each finished load. Types other than Arm, Leg and SpSkill keep the empty
        /// dictionary, so the list ends up holding only the "none" entry.
        /// </summary>
        void changeAnimationList(PartsType type) {
            Dictionary<string, string> animStates = new Dictionary<string, string>();

            switch (type) {
                case PartsType.Arm:
                    animStates = armPartsAnimStates_g_;
                    break;
                case PartsType.Leg:
                    animStates = legPartsAnimStates_g_;
                    break;
                case PartsType.SpSkill:
                    animStates = spPartsAnimStates_g_;
                    break;
            }

            animStateElms_.Clear();
            // Example: if hasAnimState reports only k01 and k02 for the loaded arm, the list holds
            // just those two entries, with their labels taken from the table.
            foreach (var animState in animStates) {
                // リストに登録されている、装着していないパーツ用のアニメーションステートはスキップする
                if (!builder_.hasAnimState(0, animState.Key))
                    continue;
                animStateElms_.Add(new NamedElem(animState.Key, animState.Value));
            }

            // すべてがスキップされた場合でも選択項目をなしにする
            if (!animStateElms_.Any()) {
                animStateElms_.Add(new NamedElem("none", "none"));
            }

            // Each call builds a new window. Selecting an entry passes that state id to
            // builder_.playAnimAttach, including "none" when that is the only entry.
            animView_ = new GUISelectScrollWindow<NamedElem, string>(animationRect_, "アニメーション", animStateElms_.ToArray(), false, true);
            animView_.onSelectedAsObservable().Subscribe(stateName => {
                if (loading_) {
                    // ロード中に実行されると死ぬ
                    return;
                }
                builder_.playAnimAttach(stateName);
            });
            animView_.setElemStyle(defButtonStyle_);
        }

        /// <summary>
        /// keys is enumerated twice, once to build the elements and once for forceSelect, so every
        /// part starts selected. Example: for keys {a, b, c}, a change leaving {a, c} selected
        /// calls setActiveParts with a true, b false and c true.
        /// </summary>
        void createPartsElemActiveList(IEnumerable<string> keys) {
            partsActiveElems_.Clear();
            foreach (var key in keys) {
                partsActiveElems_.Add(new NamedElem(key, key));
            }
            partsActiveListView_ = new GUIMultiSelectScrollWindow<NamedElem, string>(partsActiveRect_, "アクティブ設定", partsActiveElems_.ToArray(), false, false);
            partsActiveListView_.forceSelect(keys.ToArray());
            partsActiveListView_.onChangedAsObservable().Subscribe(ret => {
                partsActiveFlags_.Clear();
                foreach (var elem in partsActiveElems_) {
                    partsActiveFlags_.Add(elem.output(), false);
                }
                foreach (var retKey in ret) {
                    partsActiveFlags_[retKey] = true;
                }

                foreach (var flag in partsActiveFlags_) {
                    builder_.setActiveParts(flag.Key, flag.Value);
                }
            });
            partsActiveListView_.setElemStyle(toggleStyle_);
        }

        Dictionary<string, object> loadAvatarPartsCSV(string path) {
            var text = SimpleLoader.loadText("file://" + path);
            if (string.IsNullOrEmpty(text)) {
                // エラー
                return new Dictionary<string, object>();
            }
            System.Text.RegularExpressions.Regex regex_csv;
            // Each match is one field: a double-quoted text with doubled quotes allowed, a
            // bracketed group, or a run of non-commas. The lookbehind starts fields at line start
            // or after a comma, and quotes and brackets stay in the matched text. Example:
            // a,,"b,c" gives three matches: a, an empty field, and "b,c" with its quotes.
            regex_csv = new System.Text.RegularExpressions.Regex(
                  "(?<=^|,)(\"(?:[^\"]|\"\")*\"|\\[(?:[^\\]])*\\]|[^,]*)");

            var header = new string[] { "id", "jp_name", "name", "desc", "category", "priority", "modelName", "attachID", "partsCategory", "interlockId" };
            var result = new Dictionary<string, object>();

            using (var reader = new System.IO.StringReader(text)) {
                while (reader.Peek() > -1) {
                    var line = reader.ReadLine();
                    var m = regex_csv.Matches(line);
                    if (m == null) {
                        continue;
                    }
                    // Keeps only lines with exactly one more field than the header has names,
                    // which is 11 fields here. A blank line gives one empty match and is skipped.
                    if (header.Length != m.Count - 1) {
                        continue;
                    }
                    var id = m[0].ToString();
                    var jp_name = m[1].ToString();
                    var category = long.Parse(m[4].ToString());
                    var modelName = m[6].ToString();
                    // A later row with the same id overwrites an earlier one. An empty jp_name is
                    // replaced by the fixed fallback label.
                    result[id] = new Dictionary<string, object> {
                        { "id", id },
                        { "jp_name", !string.IsNullOrEmpty(jp_name) ? jp_name : "不明" },
                        { "category", category },
                        { "modelName", modelName }
                    };
                }
            }
            return result;
        }

        /// <summary>
        /// Same parsing as loadAvatarPartsCSV, applied to the attachment table. Kept lines must
        /// have 10 fields, and the category is stored as the string from the categoryType column.
        /// </summary>
        Dictionary<string, object> loadAvatarAttachmentCSV(string path) {
            var text = SimpleLoader.loadText("file://" + path);
            if (string.IsNullOrEmpty(text)) {
                // エラー
                return new Dictionary<string, object>();
            }
            System.Text.RegularExpressions.Regex regex_csv;
            regex_csv = new System.Text.RegularExpressions.Regex(
                  "(?<=^|,)(\"(?:[^\"]|\"\")*\"|\\[(?:[^\\]])*\\]|[^,]*)");

            var header = new string[] { "id", "jp_name", "name", "desc", "animationType", "animationType2", "categoryType", "modelName", "shaderChangeFlag" };
            var result = new Dictionary<string, object>();

            using (var reader = new System.IO.StringReader(text)) {
                while (reader.Peek() > -1) {
                    var line = reader.ReadLine();
                    var m = regex_csv.Matches(line);
                    if (m == null) {
                        continue;
                    }
                    if (header.Length != m.Count - 1) {
                        continue;
                    }
                    var id = m[0].ToString();
                    var jp_name = m[1].ToString();
                    var category = m[6].ToString();
                    var modelName = m[7].ToString();
                    result[id] = new Dictionary<string, object> {
                        { "id", id },
                        { "jp_name", !string.IsNullOrEmpty(jp_name) ? jp_name : "不明" },
                        { "category", category },
                        { "modelName", modelName }
                    };
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the lhs items that have no equalFunc match in rhs, in lhs order and keeping
        /// duplicates. The || operator stops calling equalFunc for an item after its first match.
        /// Example: lhs {1, 2, 3, 2} with rhs {2} gives {1, 3}; an empty rhs returns all of lhs.
        /// </summary>
        static IEnumerable<T> getDifference<T>(IEnumerable<T> lhs, IEnumerable<T> rhs, Func<T, T, bool> equalFunc) {
            var ret = new List<T>();
            foreach (var l in lhs) {
                bool flag = false;
                foreach (var r in rhs) {
                    flag = flag || equalFunc(l, r);
                }
                if (!flag) {
                    ret.Add(l);
                }
            }
            return ret;
        }
    }
}
