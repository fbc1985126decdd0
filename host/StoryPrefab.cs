// The host's part for the story: the app runs as a local build, which reads its scripts as plain files from
// dataPath/../../../scripts/src (the scripts of the game server stand-in's story, the host's own); and the prefab data for
// the story's sub-pages beyond a blank placeholder: the chapter and section lists take taps in their area, one row an
// element (a blank list is as small as its rows and shows none of them). The tests of the story chain provide it the same way.
using System;
using System.IO;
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
            Action local = null;
            EngineLoop.Updated += local = () =>
            {
                if (!Configs.IsInitialized) return;
                Configs.setLoadTargets(Configs.AssetLoadTarget, Configs.TableLoadTarget, Configs.LoadTarget.Local);
                EngineLoop.Updated -= local;
            };
            Lists();
        }

        /// <summary>The story's scripts as plain files in dir/scripts/src, where a local build whose data folder lies two levels below dir reads them.</summary>
        public static void Scripts(string dir)
        {
            // The story's scenario, a 0.2 s wait (its lines would come from the ciphered message tables); the battle's
            // area, a 60 s time limit that clears it, and its wave battle.
            script(dir, GameServer.Tables.StoryScript, call(GameServer.Tables.StoryScript, "waitSecOrTap", "<number>0.2</number>"));
            var area = GameServer.Tables.AreaScript;
            script(dir, area, call(area, "setAreaTimeLimit", "<boolean>true</boolean><number>60</number>") + call(area, "startWaveBattle")
                + call(area, "waitEndWaveBattle") + call(area, "setClearArea") + call(area, "setEndArea"));
        }

        /// <summary>The chapter and section lists' prefab data.</summary>
        public static void Lists()
        {
            list<QuestTop.StoryChapList.Main, QuestTop.StoryChapList.ScrollHolder, QuestTop.StoryChapList.Elem>("QuestSubPageStoryChapList", "elementPrefab_");
            var sections = list<QuestTop.StorySecList.Main, QuestTop.StorySecList.Holder.ScrollHolder, QuestTop.StorySecList.Holder.Elem>("QuestSubPageStorySecList", "elementPrefab_");
            // The section list's objects shown for one difficulty: none.
            HomePrefab.set(sections, "onlyDfcObj_", Array.CreateInstance(typeof(QuestTop.StorySecList.Main).GetNestedType("ToggleVisObj", BindingFlags.NonPublic), 0));
        }

        // A script as Kite's token tree, in the folders its name gives (bt_host: bt/bt_host.xml).
        static void script(string dir, string name, string body)
        {
            var folder = Path.Combine(dir, "scripts", "src", name.Substring(0, name.LastIndexOf('_')).Replace('_', '/'));
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, name + ".xml"), "<root scriptSpecVersion=\"100\"><" + name + ">" + body + "</" + name + "></root>");
        }

        static string call(string prefix, string id, string args = "")
        {
            return "<call id=\"" + id + "\" prefix=\"" + prefix + "\">" + (args.Length > 0 ? "<value_list>" + args + "</value_list>" : "") + "</call>";
        }

        // A sub-page whose list (holder_) is 400 wide and high with rows of 100, given as its prefab (its parts are named
        // under the page: the same name loads the same part).
        public static TPage list<TPage, THolder, TElem>(string prefabName, string elemField) where TPage : Component where THolder : Component where TElem : Component
        {
            var prefab = (GameObject)Resources.Load("pages/" + prefabName, typeof(GameObject));
            var page = prefab.GetComponent<TPage>();
            var holder = HomePrefab.part<THolder>(prefab, prefabName + "/holder_");
            holder.gameObject.AddComponent<UI.UIGraphicPointerInsideChecker>();
            ((RectTransform)holder.transform).sizeDelta = new Vector2(400f, 400f);
            var elem = HomePrefab.part<TElem>(holder.gameObject, prefabName + "/" + elemField);
            ((RectTransform)elem.transform).sizeDelta = new Vector2(400f, 100f);
            HomePrefab.set(holder, elemField, elem);
            HomePrefab.set(page, "holder_", holder);
            AssetBundle.Provide(prefabName, prefab);
            return page;
        }
    }
}
