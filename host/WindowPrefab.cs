// The host's prefab data for the game's windows beyond a blank placeholder: the window frame's fade, whose animator
// controller plays each fade-in and fade-out state for its length and then its complete state (FadingObject waits for
// it); the game scene's toasts, which end hidden; the body of each window that the code opens by its bundle's name and
// asks for the abstract body type (SimpleWindow.create(parent, name, ...)), as the bundle's prefab holds it: the class its
// caller casts the body to, laid out on the canvas, and the detail windows' rows the data their set-up reads; the title's
// dialog and maintenance window laid out on the canvas, their texts with a font; the config menu's full-screen windows,
// laid out on the canvas, among the app's bundles. The window tests provide it the same way.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Sub.UI.SimpleWindow;

namespace Host
{
    public static class WindowPrefab
    {
        // Each body bundle and the body class its caller expects (the callers of SimpleWindow.create by a bundle name).
        static readonly Dictionary<string, Type> Bodies = new Dictionary<string, Type>
        {
            { "WebViewWindow", typeof(WebView.Manager) },
            { "SimpleDialog", typeof(SimpleDialog) },
            { "KeyBindAlreadyCheckWindow", typeof(BattleUI.KeyBind.Edit.AlreadyCheckWindow) },
            { "KeyBindCodeSelectWindow", typeof(BattleUI.KeyBind.Edit.CodeSelectWindow) },
            { "TaskDetailWindow", typeof(Common.Arbeit.Window.TaskDetailWin.Body) },
            { "BirthdayInputWin", typeof(Common.BirthdayInputWin.Body) },
            { "ArmamentDetailWindow", typeof(Common.DetailWin.Armament.Body) },
            { "CharaDetailWindow", typeof(Common.DetailWin.Chara.Body) },
            { "SkillDetailWindow", typeof(Common.DetailWin.Skill.Body) },
            { "TitleDetailWindow", typeof(Common.DetailWin.Title.Body) },
            { "AddFollowWindow", typeof(Common.FollowWin.AddFollowWindow) },
            { "FollowDetailWindow", typeof(Common.FollowWin.FollowDetailWindow) },
            { "FollowResultWindow", typeof(Common.FollowWin.FollowResultWindow) },
            { "FollowSortWindow", typeof(Common.FollowWin.FollowSortWindow) },
            { "NameSearchWindow", typeof(Common.FollowWin.NameSearchWindow) },
            { "GemShopWindow", typeof(Common.GemShopWin.Body) },
            { "GemShopWindowSeasonal", typeof(Common.GemShopWin.Body) },
            { "BulkWindow", typeof(Common.ItemShop.CatalogList.BulkWin.Body) },
            { "ItemDetailWindow", typeof(Common.ItemWin.ItemDetailWindow) },
            { "MaterialDetailWindow", typeof(Common.ItemWin.MaterialDetailWindow) },
            { "RewardDetailWindow", typeof(Common.ItemWin.RewardItemDetailWindow) },
            { "EventLoginRewardWin", typeof(Common.LoginBonusWin.RewardWin) },
            { "LvUpWindow", typeof(Common.LvUpUpgWindow.LvUpWin) },
            { "RewardWindow", typeof(Common.RewardWin.Body) },
            { "CountDownRewardWindow", typeof(Common.RewardWin.Body) },
            { "MissionRewardWindow", typeof(Common.RewardWin.MissionBody) },
            { "SkillSelectWindow", typeof(Common.SkillSelectWin.Body) },
            { "SortFilterWindow", typeof(Common.SortFilterWin.Body) },
            { "SaleRarityWarnWindow", typeof(Pages.Frame.Laboratory.SubPages.Sale.SaleRarityWarnWin.Body) },
            { "BulkPresentWindow", typeof(Pages.Frame.Hanger.BulkPresentWin.Body) },
            { "MemocaDetailWindow", typeof(Pages.Frame.ArmamentTop.SubPages.ArmamentList.MemocaWindow.DetailWin) },
            { "InviteSortWindow", typeof(Pages.Frame.BattleRoom.InviteWin.SortWindow) },
            { "RoomConfigWin", typeof(Pages.Frame.BattleRoom.RoomConfigWin.Body) },
            { "RoomRefineWin", typeof(Pages.Frame.BattleRoom.RoomRefineWin.Body) },
            { "ActressTitleWindow", typeof(Pages.Frame.HomeTop.ActressTitleWin.Body) },
            { "AnalyzeWindow", typeof(Pages.Frame.HomeTop.AnalyzeWin.AnalyzeWindow) },
            { "CautionSellWindow", typeof(Pages.Frame.HomeTop.AnalyzeWin.CautionSellWindow.Body) },
            { "CubeInfoWindow", typeof(Pages.Frame.HomeTop.AnalyzeWin.CubeInfoWindow) },
            { "AnalyzeResultWindow", typeof(Pages.Frame.HomeTop.AnalyzeWin.ResultWindow.MultiBody) },
            { "AnalyzeTimeShortCutWin", typeof(Pages.Frame.HomeTop.AnalyzeWin.TimeShortCutWindow.Body) },
            { "RewardListWinDow", typeof(Pages.Frame.HomeTop.BingoWin.RewardListWin.Body) },
            { "CaptainBirthdayConfirmWindow", typeof(Pages.Frame.HomeTop.CfgMenu.BirthdayInputWin.CaptainBirthdayConfirmWindow.Body) },
            { "CaptainBirthdayInputWindow", typeof(Pages.Frame.HomeTop.CfgMenu.BirthdayInputWin.CaptainBirthdayInputWindow.Body) },
            { "Config_TopMenu_SelTtlWin", typeof(Pages.Frame.HomeTop.CfgMenu.SelectTitleWin.Body) },
            { "TextEntryNameWindow", typeof(Pages.Frame.HomeTop.CfgMenu.TextEntry.Body) },
            { "TextEntryCommentWindow", typeof(Pages.Frame.HomeTop.CfgMenu.TextEntry.Body) },
            { "InheritanceFinalWindow", typeof(Pages.Frame.Laboratory.SubPages.Inheritance.InheritanceFinalWin.Body) },
            { "AutoSelectConfigWin", typeof(Pages.Frame.Laboratory.SubPages.Sale.AutoSelectConfig.Body) },
            { "MemocaWindow", typeof(Pages.Frame.Laboratory.SubPages.Memoca.MemocaWin.Body) },
            { "SaleFinalWindow", typeof(Pages.Frame.Laboratory.SubPages.Sale.SaleFinalWin.Body) },
            { "RemodelWindow", typeof(Pages.Frame.Laboratory.SubPages.StrengthenRemodel.RemodelWin.Body) },
            { "QuestIDSearchWin", typeof(Pages.Frame.QuestTop.IDSearchWin.Body) },
            { "StageRewardWindow", typeof(Pages.Frame.QuestTop.StageRewardWin.Body) },
            { "BuffDetailWindow", typeof(Pages.Frame.QuestTop.SubPages.FrontierMap.Windows.BuffDetailWin.Body) },
            { "HexSkipRequestWindow", typeof(Pages.Frame.QuestTop.SubPages.FrontierMap.Windows.HexSkipRequestWin.Body) },
            { "HexSkipWindow", typeof(Pages.Frame.QuestTop.SubPages.FrontierMap.Windows.HexSkipWin.Body) },
            { "FrontierMapInfoWindow", typeof(Pages.Frame.QuestTop.SubPages.FrontierMap.Windows.MapInfoWin.Body) },
            { "FrontierPaymentWindow", typeof(Pages.Frame.QuestTop.SubPages.FrontierMap.Windows.PaymentWin.Body) },
            { "QuestGearOverWin", typeof(Pages.Frame.QuestTop.SubPages.GearOverWin.Body) },
            { "FollowWindow", typeof(Pages.Frame.StageResult.SubPages.Reward.FollowWindow) },
            { "ScenarioCharaListWin", typeof(Scenario.SelectWindow.CharaListWin.Body) },
        };

        // Guessed lengths: the fades (the title's own fading window's defaults, ResourcesFadingObject), a toast's showing.
        const float FadeInLength = 0.35f, FadeOutLength = 0.1f, ToastLength = 2f;
        // The detail windows' list and each of its rows (detailRow).
        static readonly Vector2 DetailSize = new Vector2(690f, 719f);
        const float DetailRowHeight = 50f;

        public static void Provide()
        {
            var window = ((RectTransform)Resources.Load("pages/SimpleWindow", typeof(RectTransform))).gameObject.GetComponent<SimpleWindow>();
            var fade = HomePrefab.part<FadingObject>(window.gameObject, "fadingObject_");
            var ctrl = new RuntimeAnimatorController { name = "FadingObject" };
            foreach (var n in Enum.GetNames(typeof(FadingObject.FadeInAnim))) ctrl.AddState("FadeIn_" + n, FadeInLength, "FadeIn_Complete");
            foreach (var n in Enum.GetNames(typeof(FadingObject.FadeOutAnim))) ctrl.AddState("FadeOut_" + n, FadeOutLength, "FadeOut_Complete");
            fade.GetComponent<Animator>().runtimeAnimatorController = ctrl;
            HomePrefab.set(window, "fadingObject_", fade);
            AssetBundle.Provide("SimpleWindow", window.gameObject);
            foreach (var b in Bodies)
            {
                var body = ((RectTransform)Resources.Load("pages/" + b.Key, typeof(RectTransform))).gameObject;
                body.GetComponent(b.Value);
                AssetBundle.Provide(b.Key, body);
            }
            // The detail windows' rows: a character's skill body has its two name scales, a short name's and a long one's (plain), and
            // its description (which it measures) a font; the weapon spec its attribute colours and icons.
            foreach (var name in new[] { "SkillDetailWindow", "CharaDetailWindow" })
            {
                var skill = detailRow<Common.DetailWin.SkillBody>(name, "skillBody_");
                HomePrefab.set(skill, "skillNameRate_", new[] { 1f, 1f });
                fonts(skill, name + "/skillBody_", "skillDesc_");
            }
            var spec = detailRow<Common.DetailWin.WeaponSpec>("ArmamentDetailWindow", "weaponSpec_");
            HomePrefab.set(spec, "attrTextColor_", ConfigPrefab.Colors(spec.gameObject, "ArmamentDetailWindow/weaponSpec_/attrTextColor_"));
            ConfigPrefab.AttrIcons(spec, spec.gameObject, "ArmamentDetailWindow/weaponSpec_");
            // The game scene's toasts: the root lays them out on its rect; each toast's animation begins and ends hidden.
            var toasts = (GameObject)Resources.Load("scenes/Toast", typeof(GameObject));
            toasts.AddComponent<RectTransform>();
            foreach (var field in new[] { "nmlPrefab_", "impPrefab_", "ggsPrefab_" })
            {
                var toast = ((RectTransform)Resources.Load("pages/" + field, typeof(RectTransform))).gameObject.GetComponent<Common.Toast.Body>();
                var anim = HomePrefab.part<Animator>(toast.gameObject, "mainAnim_");
                anim.runtimeAnimatorController = new RuntimeAnimatorController { name = "Toast" };
                anim.runtimeAnimatorController.AddState("Begin", ToastLength, "Hidden");
                HomePrefab.set(toast, "mainAnim_", anim);
                HomePrefab.set(toasts.GetComponent<Common.Toast.Root>(), field, toast);
            }
            // The title's dialog and maintenance window, which it loads from Resources.
            resource<Title.ResourcesSimpleDialog>("Common/ResourcesSimpleDialog", "title_", "desc_");
            resource<Title.MaintenanceWindow>("jp/title/MaintenanceWindow", "addMsgLbl_");
            // The config menu and its full-screen windows (items, inbox, follows, missions) load their bundles from the app's
            // files; their bodies are laid out on the canvas.
            var menus = new[] { "CfgMenuWindow", "ItemWindow", "InboxWindow", "FollowFullWindow", "MissionWindow" };
            HomePrefab.AppBundles(menus);
            foreach (var name in menus) AssetBundle.Provide(name, ((RectTransform)Resources.Load("pages/" + name, typeof(RectTransform))).gameObject);
        }

        // The row of a detail window in that field: the window's holder and its element are parts of their own, and each of the
        // element's rows a prefab of its own (as a blank element's are), filled when a row is made from it. The list lies across
        // the smallest detail window (the skill window's size), each row a plain height (a blank one is 100, and the list showed
        // six of a character's eleven rows).
        static T detailRow<T>(string window, string field) where T : Component
        {
            var body = ((RectTransform)Resources.Load("pages/" + window, typeof(RectTransform))).GetComponent(Bodies[window]);
            var elem = StoryPrefab.chain(body, ("holder_", typeof(Common.DetailWin.ScrollHolder.ScrollHolder)), ("elementPrefab_", typeof(Common.DetailWin.ScrollHolder.Elem)));
            foreach (var f in typeof(Common.DetailWin.ScrollHolder.Elem).GetFields(BindingFlags.NonPublic | BindingFlags.Instance).Where(f => typeof(Common.DetailWin.DetailCompenent).IsAssignableFrom(f.FieldType)))
            {
                var row = (RectTransform)Resources.Load("pages/" + window + "/" + f.Name, typeof(RectTransform));
                row.sizeDelta = new Vector2(DetailSize.x, DetailRowHeight);
                f.SetValue(elem, row.GetComponent(f.FieldType));
            }
            ((RectTransform)elem.transform.parent).sizeDelta = DetailSize;
            return ((RectTransform)Resources.Load("pages/" + window + "/" + field, typeof(RectTransform))).GetComponent<T>();
        }

        // A body that the title loads from Resources, laid out on the canvas, with the texts that measure themselves in their font.
        static void resource<T>(string path, params string[] texts) where T : Component
        {
            var prefab = (GameObject)Resources.Load(path, typeof(GameObject));
            prefab.AddComponent<RectTransform>();
            fonts(prefab.GetComponent<T>(), path, texts);
        }

        // Texts of a body that measure themselves in their font: parts of its own, each with a font.
        public static void fonts(Component body, string path, params string[] texts)
        {
            foreach (var field in texts)
            {
                var text = HomePrefab.part<UI.UITextEx>(body.gameObject, path + "/" + field);
                text.font = new Font();
                HomePrefab.set(body, field, text);
            }
        }
    }
}
