// The host's part for the home page beyond a blank placeholder: the home stage (its plain home script, the stage prefab),
// the dress header and the category selector's lists within the depth a blank prefab is filled to, the analyze window's
// order slots, their reward icons and waits, the config menu's title list and the bingo window's card (WindowPrefab gives the
// windows' bodies). The tests of the home page provide it
// the same way.
using System.Linq;
using UnityEngine;
using Analyze = Pages.Frame.HomeTop.AnalyzeWin;

namespace Host
{
    public static class HomeTopPrefab
    {
        public static void Provide()
        {
            Stage();
            Selector();
            // The analyze window (HomePrefab gives it as a UI object): its four order slots (its reward chain runs through four),
            // each's reward wait, a reward icon for each.
            var win = ((RectTransform)Resources.Load("pages/AnalyzeWindow", typeof(RectTransform))).GetComponent<Analyze.AnalyzeWindow>();
            var slots = Enumerable.Range(0, 4);
            HomePrefab.set(win, "dealer_", slots.Select(i => HomePrefab.part<Analyze.DealerInfo>(win.gameObject, "AnalyzeWindow/dealer" + i)).ToArray());
            HomePrefab.set(win, "bufImage_", slots.Select(i => HomePrefab.part<Common.CatalogIcon.AutoHandler>(win.gameObject, "AnalyzeWindow/bufImage" + i)).ToArray());
            HomePrefab.set(win, "WAIT_REWARD_FADE_OUT", slots.Select(i => 1f).ToArray());
            AssetBundle.Provide("AnalyzeWindow", win.gameObject);
            Follow();
            Title();
            Bingo();
        }

        /// <summary>The bingo window among the app's bundles: its card's list (400 wide and high) and cell (100 wide and high, hidden as
        /// the list's copies are shown), the cell's icon with one sprite (parts: a blank window holds none).</summary>
        public static void Bingo()
        {
            const string name = "BingoWindow";
            var win = ((RectTransform)Resources.Load("pages/" + name, typeof(RectTransform))).GetComponent<Pages.Frame.HomeTop.BingoWin.Body>();
            var holder = HomePrefab.part<Pages.Frame.HomeTop.BingoWin.Holder.ScrollHolder>(win.gameObject, name + "/holder_");
            var cell = HomePrefab.part<Pages.Frame.HomeTop.BingoWin.Holder.Elem>(holder.gameObject, name + "/holder_/elementPrefab_");
            ((RectTransform)holder.transform).sizeDelta = new Vector2(400f, 400f);
            ((RectTransform)cell.transform).sizeDelta = new Vector2(100f, 100f);
            cell.gameObject.SetActive(false);
            var icon = HomePrefab.part<Pages.Frame.HomeTop.BingoWin.BingoIcon.Handler>(cell.gameObject, name + "/holder_/elementPrefab_/icon_");
            var body = HomePrefab.part<Pages.Frame.HomeTop.BingoWin.BingoIcon.Body>(icon.gameObject, name + "/holder_/elementPrefab_/icon_/prefab_");
            HomePrefab.set(body, "icons_", new Sprite[1]);
            HomePrefab.set(icon, "prefab_", body);
            HomePrefab.set(cell, "icon_", icon);
            HomePrefab.set(holder, "elementPrefab_", cell);
            HomePrefab.set(win, "holder_", holder);
            HomePrefab.AppBundles(name);
            AssetBundle.Provide(name, win.gameObject);
        }

        /// <summary>The config menu's title window: its list of the account's titles (400 wide and high) and its row (100 high, hidden as the
        /// list's copies are shown; parts: a blank window holds none), the list's body the window.</summary>
        public static void Title()
        {
            var win = ((RectTransform)Resources.Load("pages/Config_TopMenu_SelTtlWin", typeof(RectTransform))).GetComponent<Pages.Frame.HomeTop.CfgMenu.SelectTitleWin.Body>();
            var holder = HomePrefab.part<Pages.Frame.HomeTop.CfgMenu.SelectTitleWin.Holder.ScrollHolder>(win.gameObject, "Config_TopMenu_SelTtlWin/holder_");
            var row = HomePrefab.part<Pages.Frame.HomeTop.CfgMenu.SelectTitleWin.Holder.Elem>(holder.gameObject, "Config_TopMenu_SelTtlWin/holder_/elementPrefab_");
            ((RectTransform)holder.transform).sizeDelta = new Vector2(400f, 400f);
            ((RectTransform)row.transform).sizeDelta = new Vector2(400f, 100f);
            row.gameObject.SetActive(false);
            HomePrefab.set(holder, "elementPrefab_", row);
            HomePrefab.set(holder, "body_", win);
            HomePrefab.set(win, "holder_", holder);
        }

        /// <summary>The follow rows' marks, one a follow state, and their two attack attribute icons with their bodies' icons, in the
        /// follow window's two lists and the add window's (parts: a blank row holds none).</summary>
        public static void Follow()
        {
            var add = ((RectTransform)Resources.Load("pages/AddFollowWindow", typeof(RectTransform))).GetComponent<Common.FollowWin.AddFollowWindow>();
            HomePrefab.set(add, "holder_", rows(add.gameObject, "AddFollowWindow/holder_"));
            var body = ((RectTransform)Resources.Load("pages/FollowFullWindow", typeof(RectTransform))).GetComponent<Common.FollowWin.Body>();
            foreach (var field in new[] { "followMng_", "followerMng_" })
            {
                var mng = HomePrefab.part<Common.FollowWin.SequentialHolderManager>(body.gameObject, "FollowFullWindow/" + field);
                HomePrefab.set(mng, "holder_", rows(mng.gameObject, "FollowFullWindow/" + field + "/holder_"));
                HomePrefab.set(body, field, mng);
            }
        }

        static Common.FollowWin.ScrollHolder rows(GameObject parent, string name)
        {
            var holder = HomePrefab.part<Common.FollowWin.ScrollHolder>(parent, name);
            var elem = HomePrefab.part<Common.FollowWin.Elem>(holder.gameObject, name + "/elemPrefab_");
            HomePrefab.set(elem, "followStateSprites_", new Sprite[4]);
            ConfigPrefab.AttrIcons(elem, elem.gameObject, name + "/elemPrefab_");
            HomePrefab.set(holder, "elemPrefab_", elem);
            return holder;
        }

        /// <summary>
        /// The home stage: the home page plays its home script (a plain one, as a local build reads it); the stage it makes holds
        /// one node with its camera, where the script places the account's first party character and focuses on it.
        /// </summary>
        public static void Stage()
        {
            var page = ((GameObject)Resources.Load("pages/" + Pages.Frame.HomeTop.MainPage.PrefabName, typeof(GameObject))).GetComponent<Pages.Frame.HomeTop.MainPage>();
            // The dress header's love point view (with its title button) lies deeper than a blank prefab is filled: the header is a part.
            var menu = ((GameObject)Resources.Load("pages/menuRoot", typeof(GameObject))).GetComponent<Pages.Frame.HomeTop.Menu.Root>();
            HomePrefab.set(menu, "dressHeader_", HomePrefab.part<Pages.Frame.HomeTop.Menu.DressHeader.Root>(menu.gameObject, "dressHeader_"));
            HomePrefab.set(page, "homeScriptName_", Script);
            var dir = System.IO.Path.Combine(Application.dataPath, "..", "..", "..");
            const string p = Script;
            StoryPrefab.script(dir, Script, StoryPrefab.call(p, "homeMainInit") + StoryPrefab.call(p, "createStage", "<string>" + GameServer.Home.Stage + "</string>")
                + StoryPrefab.call(p, "addNodeInfo", "<string>chara0</string><string>collider0</string><integer>0</integer><integer>0</integer><string>" + Node + "</string>")
                + StoryPrefab.call(p, "addHomeAvatarAnimState", "<string>idle</string>") + StoryPrefab.call(p, "setupHomeAvatar", "<integer>0</integer><integer>0</integer><integer>0</integer>") + StoryPrefab.call(p, "waitAsync")
                + StoryPrefab.call(p, "focusNodeInfo", "<integer>0</integer>")
                + StoryPrefab.call(p, "setPageEventEnabled", "<boolean>true</boolean>")
                + "<label id=\"" + p + ":wait\"/>" + StoryPrefab.call(p, "getEvent") + "<goto><string>wait</string></goto>");
            StoryPrefab.script(dir, GameServer.Home.SubScript, StoryPrefab.call(GameServer.Home.SubScript, "waitParentReady"));
            var stage = new GameObject(GameServer.Home.Stage);
            stage.transform.SetParent(((GameObject)Resources.Load("prefabs", typeof(GameObject))).transform, false);
            var theater = stage.AddComponent<PageCommon.TheaterStage>();
            var node = new GameObject(Node);
            node.transform.SetParent(stage.transform, false);
            var cam = new GameObject("camera");
            cam.transform.SetParent(stage.transform, false);
            cam.AddComponent<Camera>();
            HomePrefab.set(theater, "nodeList_", new[] { node });
            var ctrl = cam.AddComponent<Pages.Frame.HomeTop.CameraCtrl.Base>();
            var lookat = new GameObject("lookat");
            lookat.transform.SetParent(node.transform, false);
            HomePrefab.set(ctrl, "lookatObj_", lookat);
            HomePrefab.set(theater, "cameraCtrlList_", new PageCommon.TheaterStageCameraCtrl[] { ctrl });
            // Its banner board: shown once the home top's banner is picked (BannerManager), with the banner's image.
            stage.AddComponent<Scenario.Home.BannerManager>();
            var banner = new GameObject("banner");
            banner.transform.SetParent(stage.transform, false);
            banner.AddComponent<MeshRenderer>();
            banner.AddComponent<Scenario.Home.Banner>();
            banner.SetActive(false);
            AssetBundle.Provide(GameServer.Home.Stage, stage);
        }

        const string Script = "home_main", Node = "node0";

        // The home menu's category selector (HomePrefab gives its body) lays out its lists from a prefab of its own, whose copy
        // is filled from the top (as a part of the body, its lists' scroll holders lay deeper than a blank prefab is filled).
        static void Selector()
        {
            var body = ((GameObject)Resources.Load("pages/prefab_", typeof(GameObject))).GetComponent<Common.UI.BtmCatHolder.Root>();
            // Its lists lay their rows out on the canvas that Game sits on.
            ((RectTransform)Resources.Load("scenes/Game", typeof(RectTransform))).GetComponent<Canvas>();
            var area = ((RectTransform)Resources.Load("pages/BtmCatHolder/holderPrefab_", typeof(RectTransform))).GetComponent<Common.UI.BtmCatHolder.HolderArea>();
            // Its lists of rows (simple and detailed; the characters' also by actress folder: 400 wide and high, rows of 100) take
            // taps in their area.
            foreach (var name in new[] { "holderNml_", "holderFld_" })
            {
                var lists = HomePrefab.part<Common.CatalogHolder.ScrollHoldersRootHandler>(area.gameObject, "BtmCatHolder/" + name);
                HomePrefab.set(lists, "ptrInChkr_", lists.gameObject.AddComponent<UI.UIGraphicPointerInsideChecker>());
                foreach (var (field, type, size) in new[] { ("smpl_", typeof(Common.CatalogHolder.ScrollHolderSmpl), 400f), ("dtl_", typeof(Common.CatalogHolder.ScrollHolderDtl), 400f),
                    ("fld_", typeof(Common.CatalogHolder.ScrollHolderFld), 400f), ("smplPrefab_", typeof(Common.CatalogHolder.ElemSmpl), 100f),
                    ("dtlPrefab_", typeof(Common.CatalogHolder.ElemDtl), 100f), ("fldPrefab_", typeof(Common.CatalogHolder.ElemFld), 100f) })
                {
                    var go = (GameObject)Resources.Load("pages/BtmCatHolder/" + name + "/" + field, typeof(GameObject));
                    go.AddComponent<RectTransform>().sizeDelta = new Vector2(size, size);
                    go.transform.SetParent(lists.transform, false);
                    HomePrefab.set(lists, field, go.GetComponent(type));
                }
                // An actress's folder opens her rows in a list of its own.
                var folders = HomePrefab.part<Common.CatalogHolder.FoldersHolder>(lists.gameObject, "BtmCatHolder/" + name + "/folders_");
                HomePrefab.set(folders, "holderPIC_", folders.gameObject.AddComponent<UI.UIGraphicPointerInsideChecker>());
                var rows = HomePrefab.part<Common.CatalogHolder.ScrollHolderSmpl>(folders.gameObject, "BtmCatHolder/" + name + "/folders_/holder_");
                ((RectTransform)rows.transform).sizeDelta = new Vector2(400f, 400f);
                HomePrefab.set(folders, "holder_", rows);
                HomePrefab.set(lists, "folders_", folders);
                HomePrefab.set(area, name, lists);
            }
            HomePrefab.set(body, "holderPrefab_", area);
        }
    }
}
