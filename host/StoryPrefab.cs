// The host's part for the story: the app runs as a local build, which reads its scripts as plain files from
// dataPath/../../../scripts/src (the scripts of the game server stand-in's story, the host's own); and the prefab data for
// the story's sub-pages beyond a blank placeholder: the chapter and section lists take taps in their area, one row an
// element (a blank list is as small as its rows and shows none of them), the briefing's area icons, the dialog's texts'
// font, and the battle scene's prefabs. The tests of the story chain provide it the same way.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using QuestTop = Pages.Frame.QuestTop.SubPages;

namespace Host
{
    public static class StoryPrefab
    {
        /// <summary>Before the app's files are put in place: its data folder moves two levels down, so that the scripts lie in the
        /// data folder given; scripts load locally once the game has set up its configuration.</summary>
        public static void Provide()
        {
            var dir = Environment.GetEnvironmentVariable("UNITY_DATA_DIR");
            Environment.SetEnvironmentVariable("UNITY_DATA_DIR", Path.Combine(dir, "app", "build"));
            Scripts(dir);
            LocalScripts();
            // A line when Game's scenario players (and the script viewer's) start or end a scenario, and when a battle begins or ends.
            bool playing = false, battle = false;
            EngineLoop.Updated += () =>
            {
                var players = new Scenario.ScenarioPlayerBase[] { ServiceLocator<Scenario.ScenarioPlayerQuest>.InstanceOrNull, ServiceLocator<Scenario.ScenarioPlayer>.InstanceOrNull, ServiceLocator<Scenario.ScenarioPlayerDebug>.InstanceOrNull };
                var now = players.Any(p => p != null && p.IsPlaying);
                if (now != playing) Console.WriteLine("=== scenario " + ((playing = now) ? "playing" : "ended") + " (frame " + Time.frameCount + ")");
                if ((global::Battle.Instance != null) != battle) Console.WriteLine("=== battle " + ((battle = !battle) ? "begun" : "ended") + " (frame " + Time.frameCount + ")");
            };
            // The device's store review after a review stage (AppCoreInfo.showReviewDialog): a line when asked; it shows no dialog (false).
            AndroidDevice.AddClass("net.inc.pyramid.appinfo.AppReview").SetMethod("openReviewDialogIfMeetsConditions", a =>
            {
                Console.WriteLine("=== review requested (frame " + Time.frameCount + ")");
                return false;
            });
            Prefabs();
        }

        /// <summary>Scripts load locally, set once the first scene's objects are awake (GameInitializer made the configuration)
        /// and before any start: a scenario player takes the load target when it starts (the script viewer's, in its scene's
        /// first frame).</summary>
        public static void LocalScripts()
        {
            Action<UnityEngine.SceneManagement.Scene, UnityEngine.SceneManagement.LoadSceneMode> local = null;
            UnityEngine.SceneManagement.SceneManager.sceneLoaded += local = (scene, mode) =>
            {
                if (!Configs.IsInitialized) return;
                Configs.setLoadTargets(Configs.AssetLoadTarget, Configs.TableLoadTarget, Configs.LoadTarget.Local);
                UnityEngine.SceneManagement.SceneManager.sceneLoaded -= local;
            };
        }

        /// <summary>The story's scripts as plain files in dir/scripts/src, where a local build whose data folder lies two levels below dir reads them.</summary>
        public static void Scripts(string dir)
        {
            // The story's scenario, the scene before its battle, the festival's episode, the starter's character scenario and the tutorial's, a 0.2 s wait each (their lines would come from the ciphered message tables); the battle's
            // area: the units' sync on (a retry turns it off), a 10 s time limit that clears it, and its wave battle; the multi stage's
            // area the same, but its time limit is a game over.
            foreach (var name in new[] { GameServer.Tables.StoryScript, GameServer.Tables.BeforeBattleScript, GameServer.Festa.ScenarioScript, GameServer.Tables.UnitScenarioScript }.Concat(GameServer.Tables.TutorialScripts))
                script(dir, name, call(name, "waitSecOrTap", "<number>0.2</number>"));
            foreach (var area in new[] { GameServer.Tables.AreaScript, GameServer.Multi.AreaScript })
                script(dir, area, call(area, "setDisableSyncUnit", "<boolean>false</boolean>") + call(area, "setAreaTimeLimit", "<boolean>" + (area == GameServer.Tables.AreaScript ? "true" : "false") + "</boolean><number>10</number>")
                    + call(area, "setEnemyAllDestroyCondition", "<boolean>true</boolean>") + call(area, "setPlayerEnableCtrl", "<boolean>true</boolean>") + call(area, "setPlayerEnableInput", "<boolean>true</boolean>") + call(area, "startWaveBattle")
                    + call(area, "waitEndWaveBattle") + call(area, "setClearArea") + call(area, "setEndArea"));
            ScenarioGamePrefab.Scripts(dir);
        }

        /// <summary>The story sub-pages' prefab data, and the battle's.</summary>
        public static void Prefabs()
        {
            FrontierPrefab.Prefabs();
            list<QuestTop.StoryChapList.Main, QuestTop.StoryChapList.ScrollHolder, QuestTop.StoryChapList.Elem>("QuestSubPageStoryChapList", "elementPrefab_");
            list<QuestTop.FestaScenaList.Main, QuestTop.FestaScenaList.Holder.ScrollHolder, QuestTop.FestaScenaList.Holder.Elem>("QuestSubPageFestaScenaList", "elementPrefab_");
            // The festival's chapter list (its elements show no category headers), the event's chapter and section lists.
            list<QuestTop.FestaChapList.Main, QuestTop.FestaChapList.Holder.ScrollHolder, QuestTop.FestaChapList.Holder.Elem>("QuestSubPageFestaChapList", "elementPrefab_");
            HomePrefab.set(((GameObject)Resources.Load("pages/QuestSubPageFestaChapList/elementPrefab_", typeof(GameObject))).GetComponent<QuestTop.FestaChapList.Holder.Elem>(), "headerObj_", new GameObject[0]);
            list<QuestTop.EventChapList.Main, QuestTop.StoryChapList.ScrollHolder, QuestTop.StoryChapList.Elem>("QuestSubPageEventChapList", "elementPrefab_");
            list<QuestTop.EventSecList.Main, QuestTop.StorySecList.Holder.ScrollHolder, QuestTop.StorySecList.Holder.Elem>("QuestSubPageEventSecList", "elementPrefab_");
            var sections = list<QuestTop.StorySecList.Main, QuestTop.StorySecList.Holder.ScrollHolder, QuestTop.StorySecList.Holder.Elem>("QuestSubPageStorySecList", "elementPrefab_");
            ((RectTransform)((GameObject)Resources.Load("pages/QuestSubPageStorySecList/holder_", typeof(GameObject))).transform).sizeDelta = new Vector2(400f, 900f);   // its nine sections
            // The story's and the event's sections' and the story's chapters' play status marks.
            foreach (var list in new[] { "QuestSubPageStorySecList", "QuestSubPageEventSecList" })
                HomePrefab.set(((GameObject)Resources.Load("pages/" + list + "/elementPrefab_", typeof(GameObject))).GetComponent<QuestTop.StorySecList.Holder.Elem>(), "playStatusRoot_",
                    statusMarks(list + "/elementPrefab_"));
            var chapter = (GameObject)Resources.Load("pages/QuestSubPageStoryChapList/elementPrefab_", typeof(GameObject));
            var body = HomePrefab.part<QuestTop.FestaChapList.Holder.ElemBody>(chapter, "QuestSubPageStoryChapList/elementPrefab_/body_");
            HomePrefab.set(body, "playStatusRoot_", statusMarks("QuestSubPageStoryChapList/elementPrefab_/body_"));
            HomePrefab.set(chapter.GetComponent<QuestTop.StoryChapList.Elem>(), "body_", body);
            // The section list's objects shown for one difficulty: none.
            HomePrefab.set(sections, "onlyDfcObj_", Array.CreateInstance(typeof(QuestTop.StorySecList.Main).GetNestedType("ToggleVisObj", BindingFlags.NonPublic), 0));
            // The briefing's parts that lie deeper than a blank prefab is filled: each area's weak-attribute icon.
            var briefing = (GameObject)Resources.Load("pages/QuestSubPageStoryBriefing", typeof(GameObject));
            chain(briefing.GetComponent<QuestTop.StoryBriefing.Main>(), ("areaHolder_", typeof(QuestTop.StoryBriefing.AreaHolder.ScrollHolder)),
                ("elementPrefab_", typeof(QuestTop.StoryBriefing.AreaHolder.Elem)), ("icon_", typeof(QuestTop.StoryBriefing.AreaHolder.OneIcon)));
            AssetBundle.Provide("QuestSubPageStoryBriefing", briefing);
            // The dialog the briefing asks on (the battle-ready check): its title and text measure themselves in their font.
            var dialog = ((RectTransform)Resources.Load("pages/SimpleDialog", typeof(RectTransform))).gameObject.GetComponent<Sub.UI.SimpleWindow.SimpleDialog>();
            WindowPrefab.fonts(dialog, "SimpleDialog", "title_", "desc_");
            AssetBundle.Provide("SimpleDialog", dialog.gameObject);
            // The shooting minigame's stage, a 10 s play.
            AssetBundle.Provide("Shooting", MiniGamePrefab.Shooting(10f));
            AssetBundle.Provide("Defense", MiniGamePrefab.Defense());
            // The party editor window the briefing's party button opens (a bundle the app holds): the party top's editor.
            var partyEdit = ((RectTransform)Resources.Load("pages/PartyEditFullWindow", typeof(RectTransform))).gameObject;
            HomePrefab.set(partyEdit.GetComponent<Common.FullscreenWindow.PartyEditFullWindow>(), "partyEdit_", ConfigPrefab.PartyEdit(partyEdit, "PartyEditFullWindow/"));
            HomePrefab.AppBundles("PartyEditFullWindow");
            AssetBundle.Provide("PartyEditFullWindow", partyEdit);
            Battle();
            ScenarioGamePrefab.Prefabs();
        }

        /// <summary>
        /// The battle scene's prefab as the editor built it: the battle and its managers on one object, the camera under it;
        /// the battle UI's prefab with its skill buttons (special, first, second); the battle's other screens as UI prefabs;
        /// a party unit's body and the account's arm and leg models.
        /// </summary>
        public static void Battle()
        {
            var battle = (GameObject)Resources.Load("scenes/" + typeof(global::Battle).FullName, typeof(GameObject));
            foreach (var t in new[] { typeof(global::Battle), typeof(UnitManager), typeof(ProgressManager), typeof(AreaManager), typeof(WaveManager), typeof(CutDemoManager),
                typeof(CollisionManager), typeof(BulletManager), typeof(EffectManager), typeof(BulletRadarManager), typeof(BattleCameraSwitcher) })
                battle.GetComponent(t);
            var camera = (GameObject)Resources.Load("scenes/" + typeof(BattleCameraCtrl).FullName, typeof(GameObject));
            camera.transform.SetParent(battle.transform);
            camera.AddComponent<Camera>();
            HomePrefab.set(battle.GetComponent<BattleCameraSwitcher>(), "battleCamera_", camera.GetComponent<BattleCameraCtrl>());
            foreach (var f in new[] { "progressManager_", "unitManager_", "bulletManager_", "collisionManager_" })
                HomePrefab.set(battle.GetComponent<global::Battle>(), f, battle.GetComponent(typeof(global::Battle).GetField(f, BindingFlags.NonPublic | BindingFlags.Instance).FieldType));
            HomePrefab.set(battle.GetComponent<ProgressManager>(), "areaManager_", battle.GetComponent<AreaManager>());
            HomePrefab.set(battle.GetComponent<ProgressManager>(), "waveManager_", battle.GetComponent<WaveManager>());
            HomePrefab.set(battle.GetComponent<AreaManager>(), "waveManager_", battle.GetComponent<WaveManager>());
            HomePrefab.set(battle.GetComponent<AreaManager>(), "cutDemoManager_", battle.GetComponent<CutDemoManager>());
            AssetBundle.Provide("battle", battle);

            var ui = ((RectTransform)Resources.Load("scenes/" + typeof(BattleUI.BattleUICtrl).FullName, typeof(RectTransform))).gameObject;
            var buttons = new System.Collections.Generic.List<BattleUI.UISkillButton>();
            for (int i = 0; i < 3; i++) buttons.Add(HomePrefab.part<BattleUI.UISkillButton>(ui, "skill" + i));
            HomePrefab.set(ui.GetComponent<BattleUI.BattleUICtrl>(), "skillButtonList", buttons);
            // The status icons' row: four places.
            var row = chain(ui.GetComponent<BattleUI.BattleUICtrl>(), ("statusIconCtrl_", typeof(BattleUI.UIStatusIconCtrl)), ("root_", typeof(BattleUI.Sprites.Root)));
            HomePrefab.set(row, "images_", Enumerable.Range(0, 4).Select(i => HomePrefab.part<UI.UIImageEx>(row.gameObject, "BattleUICtrl/status" + i)).ToArray());
            AssetBundle.Provide("BattleUICtrl", ui);
            BattlePrefab.Screens();
            // A party unit's body: the unit and its controls on one object, where UnitBase finds them, with its physics body and
            // collision attribute (the enemy's bullets touch its colliders through them); the arm and leg models
            // of the account's character: a skin mesh each, with no avatar of their own (the body's is the avatar).
            AssetBundle.Provide("PlayerBase", built("PlayerBase", typeof(UnitBase), typeof(UnitMainCtrl), typeof(UnitLockCtrl), typeof(UnitLookAtCtrl), typeof(PlayerActionCtrl),
                typeof(UnitChargeCtrl), typeof(UnitMoveCtrl), typeof(UnitSkillCtrl), typeof(UnitAvatarCtrl), typeof(UnitBadStatusCtrl), typeof(Rigidbody), typeof(CollisionAttribute)));
            foreach (var model in GameServer.Tables.LimbModels) AssetBundle.Provide(model, built(model, typeof(Core.Mesh.RelocatedSkinMeshPrefab)));
            BattlePrefab.Enemy();
            FightPrefab.Bullet();
        }

        // A prefab built as it is (no placeholder), kept under an asset so that it wakes only as a copy.
        internal static GameObject built(string name, params Type[] components)
        {
            var go = new GameObject(name);
            go.transform.SetParent(((GameObject)Resources.Load("prefabs", typeof(GameObject))).transform, false);
            foreach (var t in components) go.AddComponent(t);
            return go;
        }

        // Parts one inside the other, each set in the field of the one before (named under it: the same name loads the same part).
        public static Component chain(Component owner, params (string field, Type type)[] links)
        {
            var path = "pages/" + owner.name;
            foreach (var (field, type) in links)
            {
                var go = (GameObject)Resources.Load(path += "/" + field, typeof(GameObject));
                go.AddComponent<RectTransform>();
                go.transform.SetParent(owner.transform, false);
                var part = go.GetComponent(type);
                HomePrefab.set(owner, field, part);
                owner = part;
            }
            return owner;
        }

        // A script as Kite's token tree, in the folders its name gives (bt_host: bt/bt_host.xml).
        public static void script(string dir, string name, string body)
        {
            var folder = Path.Combine(dir, "scripts", "src", name.Substring(0, name.LastIndexOf('_')).Replace('_', '/'));
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, name + ".xml"), "<root scriptSpecVersion=\"100\"><" + name + ">" + body + "</" + name + "></root>");
        }

        public static string call(string prefix, string id, string args = "")
        {
            return "<call id=\"" + id + "\" prefix=\"" + prefix + "\">" + (args.Length > 0 ? "<value_list>" + args + "</value_list>" : "") + "</call>";
        }

        // A sub-page whose list (holder_) is 400 wide and high with rows of 100, given as its prefab (its parts are named
        // under the page: the same name loads the same part).
        public static TPage list<TPage, THolder, TElem>(string prefabName, string elemField) where TPage : Component where THolder : Component where TElem : Component
        {
            var prefab = (GameObject)Resources.Load("pages/" + prefabName, typeof(GameObject));
            var page = prefab.GetComponent<TPage>();
            HomePrefab.set(page, "holder_", holder<THolder, TElem>(prefab, prefabName, elemField));
            AssetBundle.Provide(prefabName, prefab);
            return page;
        }

        // A list element's play status marks (new, played, cleared, complete, not open yet), under the element at that path: a text each,
        // which the screen lists while its status shows.
        static GameObject[] statusMarks(string path)
        {
            var elem = (GameObject)Resources.Load("pages/" + path, typeof(GameObject));
            return new[] { "new_", "played_", "clear_", "complete_", "notice_" }.Select(n => HomePrefab.part<UI.UITextEx>(elem, path + "/" + n).gameObject).ToArray();
        }

        // The list (holder_, or the name given) of a prefab, 400 wide and high with rows of 100.
        public static THolder holder<THolder, TElem>(GameObject prefab, string prefabName, string elemField, string name = "holder_") where THolder : Component where TElem : Component
        {
            var holder = HomePrefab.part<THolder>(prefab, prefabName + "/" + name);
            holder.gameObject.AddComponent<UI.UIGraphicPointerInsideChecker>();
            ((RectTransform)holder.transform).sizeDelta = new Vector2(400f, 400f);
            var elem = HomePrefab.part<TElem>(holder.gameObject, prefabName + "/" + elemField);
            ((RectTransform)elem.transform).sizeDelta = new Vector2(400f, 100f);
            HomePrefab.set(holder, elemField, elem);
            return holder;
        }
    }
}
