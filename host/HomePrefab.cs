// The host's prefab data beyond a blank placeholder: the home page's top menu line, without which the home page shows no
// section buttons (TopMenu.setup reads one entry a button), and its category holder's background lists. The tests of the
// page tree provide it the same way.
using System;
using System.Reflection;
using UnityEngine;
using Menu = Pages.Frame.HomeTop.Menu;

namespace Host
{
    public static class HomePrefab
    {
        // The menu's top line of six buttons, in the order of Menu.Root.setup (story, multi, party, analyze, gacha, config);
        // the rest of the page is filled as any placeholder is.
        public static void Provide()
        {
            var prefab = (GameObject)Resources.Load("pages/" + Pages.Frame.HomeTop.MainPage.PrefabName, typeof(GameObject));
            var root = part<Menu.Root>(prefab, "menuRoot");
            var top = part<Menu.TopMenu>(root.gameObject, "topMenu");
            var resType = typeof(Menu.TopMenu).GetNestedType("BtnRes", BindingFlags.NonPublic);
            var names = new[] { "story", "multi", "party", "analyze", "gacha", "config" };
            var res = Array.CreateInstance(resType, names.Length);
            for (int i = 0; i < names.Length; i++)
            {
                var r = Activator.CreateInstance(resType);
                resType.GetField("name").SetValue(r, names[i]);
                res.SetValue(r, i);
            }
            set(top, "btnRes_", res);
            set(root, "topMenu_", top);
            // The category holder's background lists, one a background mode (Home, Hanger), empty (setBGMode reads one a mode).
            var cat = part<Common.UI.BtmCatHolder.Handler>(root.gameObject, "catSelecter_");
            var body = part<Common.UI.BtmCatHolder.Root>(cat.gameObject, "prefab_");
            var visType = typeof(Common.UI.BtmCatHolder.Root).GetNestedType("BGVisObjs", BindingFlags.NonPublic);
            var vis = Array.CreateInstance(visType, 2);
            for (int i = 0; i < vis.Length; i++)
            {
                var v = Activator.CreateInstance(visType);
                visType.GetField("list").SetValue(v, Array.CreateInstance(typeof(Common.UI.BtmCatHolder.Root).GetNestedType("BGVisObj", BindingFlags.NonPublic), 0));
                vis.SetValue(v, i);
            }
            set(body, "bgVisList_", vis);
            set(cat, "prefab_", body);
            set(root, "catSelecter_", cat);
            set(prefab.GetComponent<Pages.Frame.HomeTop.MainPage>(), "menuRoot_", root);
            AssetBundle.Provide(Pages.Frame.HomeTop.MainPage.PrefabName, prefab);
            // The full-screen window frame that the menu's config opens in is laid out on the canvas (RootFrame.create).
            AssetBundle.Provide("FullscreenWindowFrame", ((RectTransform)Resources.Load("pages/FullscreenWindowFrame", typeof(RectTransform))).gameObject);
            // So is the analyze window's body (its set-up looks for the stage result from its rect's root).
            AssetBundle.Provide("AnalyzeWindow", ((RectTransform)Resources.Load("pages/AnalyzeWindow", typeof(RectTransform))).gameObject);
            // The gacha header's rank gauge and the party editor's scroll holder lie deeper than a blank prefab is filled:
            // one part given on the page brings them within it.
            withPart<Pages.Frame.GachaTop.MainPage, Pages.Frame.GachaTop.SubPageRoot>("Pages_Frame_GachaTop_MainPage", "subPageRoot_");
            withPart<Pages.Frame.PartyTop.SubPages.Top.Main, Pages.Frame.PartyTop.PartyEditModule>("PartySubPageTop", "partyEditModulePrefab_");
        }

        static void withPart<TPage, TPart>(string prefabName, string field) where TPage : Component where TPart : Component
        {
            var prefab = (GameObject)Resources.Load("pages/" + prefabName, typeof(GameObject));
            set(prefab.GetComponent<TPage>(), field, part<TPart>(prefab, field));
            AssetBundle.Provide(prefabName, prefab);
        }

        public static T part<T>(GameObject parent, string name) where T : Component
        {
            var go = (GameObject)Resources.Load("pages/" + name, typeof(GameObject));
            go.AddComponent<RectTransform>();
            go.transform.SetParent(parent.transform, false);
            return go.GetComponent<T>();
        }

        /// <summary>Window bundles the app holds among its streaming assets and loads by name: blank.</summary>
        public static void AppBundles(params string[] names)
        {
            foreach (var name in names)
                System.IO.File.WriteAllBytes(System.IO.Path.Combine(Application.streamingAssetsPath, name + ".unity3d"), new byte[0]);
        }

        public static void set(object o, string field, object value)
        {
            FieldInfo f = null;
            for (var t = o.GetType(); f == null; t = t.BaseType) f = t.GetField(field, BindingFlags.NonPublic | BindingFlags.Instance);
            f.SetValue(o, value);
        }
    }
}
