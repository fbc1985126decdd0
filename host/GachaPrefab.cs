// The host's prefab data for the gacha page beyond a blank placeholder: the menu sub-page's banner list is a part of its own,
// as tall as the screen, so that its banner lies on the screen below its header and takes a touch. The gacha tests provide
// it the same way.
using System.Reflection;
using UnityEngine;
using Menu = Pages.Frame.GachaTop.SubPages.Menu;
using Stage = Pages.Frame.GachaTop.Stage;
using View = Pages.Frame.GachaTop.SubPages.GachaView;

namespace Host
{
    public static class GachaPrefab
    {
        public const string Vcr = "gacha_vcr_normal";

        public static void Provide()
        {
            var prefab = (GameObject)Resources.Load("pages/GachaSubPageMenu", typeof(GameObject));
            var holder = HomePrefab.part<Menu.Holder.ScrollHolder>(prefab, "GachaSubPageMenu/holder_");
            ((RectTransform)holder.transform).sizeDelta = new Vector2(200, 1080);
            // Its element's header, caption and banner have heights (a blank one's are 0: no banner would lie on the screen).
            var elem = HomePrefab.part<Menu.Holder.Elem>(holder.gameObject, "GachaSubPageMenu/elementPrefab_");
            foreach (var (field, size) in new[] { ("headerInsp_", "sizeHWithRG"), ("headerInsp_", "sizeHWithoutRG"), ("captionInsp_", "sizeH"), ("bannerInsp_", "sizeH") })
            {
                var f = typeof(Menu.Holder.Elem).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance);
                var insp = f.GetValue(elem) ?? System.Activator.CreateInstance(f.FieldType, true);
                f.FieldType.GetField(size).SetValue(insp, 200f);
                f.SetValue(elem, insp);
            }
            // Its colours: one set a gacha mode, the last the exchange's.
            var deco = typeof(Menu.Holder.Elem).GetNestedType("DecoCol", BindingFlags.NonPublic);
            var decos = System.Array.CreateInstance(deco, System.Enum.GetValues(typeof(Pages.Frame.GachaTop.GachaManager.GachaInfo.Mode)).Length + 1);
            for (int i = 0; i < decos.Length; i++) decos.SetValue(System.Activator.CreateInstance(deco, true), i);
            HomePrefab.set(elem, "decoColList_", decos);
            HomePrefab.set(holder, "elementPrefab_", elem);
            HomePrefab.set(prefab.AddComponent<Menu.Main>(), "holder_", holder);
            AssetBundle.Provide("GachaSubPageMenu", prefab);
            // The machine's stage (its gacha_group row names it), whose character plays the motion the hanger's falls back to.
            var stage = (GameObject)Resources.Load("prefabs/stage_gacha_001", typeof(GameObject));
            HomePrefab.set(stage.AddComponent<Stage>(), "avatarMotions_", new[] { "hanger_default_long" });
            AssetBundle.Provide("stage_gacha_001", stage);
            // The machine's view (its gacha_group row names it; a bundle the app holds): the normal category's, with its monitor and a footer whose
            // gem buttons draw one and ten.
            HomePrefab.AppBundles(Vcr);
            var vcr = (GameObject)Resources.Load("pages/" + Vcr, typeof(GameObject));
            var view = vcr.AddComponent<View.CategoryRoot.Normal>();
            var monitor = HomePrefab.part<View.MonitorUI.Normal.Root>(vcr, Vcr + "/monitorUI_");
            // The monitor's character panel shows her good attribute's icon.
            var panel = HomePrefab.part<View.MonitorUI.Normal.ParamPanel>(monitor.gameObject, Vcr + "/paramPanel_");
            ConfigPrefab.AttrIcons(panel, panel.gameObject, Vcr + "/paramPanel_");
            HomePrefab.set(monitor, "paramPanel_", panel);
            HomePrefab.set(view, "monitorUI_", monitor);
            var footer = HomePrefab.part<Pages.Frame.GachaTop.SubPages.GachaView.CategoryRoot.GachaFooter>(vcr, Vcr + "/footer");
            var button = typeof(Pages.Frame.GachaTop.SubPages.GachaView.CategoryRoot.GachaFooter).GetNestedType("Button", BindingFlags.NonPublic);
            foreach (var name in new[] { "gemPlayBtn1_", "gemPlayBtnBulk_", "tktPlayBtn1_", "tktPlayBtnBulk_" })
            {
                var b = System.Activator.CreateInstance(button, true);
                if (name.StartsWith("gem")) button.GetField("body").SetValue(b, HomePrefab.part<UI.UIButtonEx>(footer.gameObject, Vcr + "/" + name));
                button.GetField("amountLbl").SetValue(b, new UI.UITextEx[0]);
                button.GetField("resIcon").SetValue(b, new Common.ResourceIcon.Handler[0]);
                HomePrefab.set(footer, name, b);
            }
            HomePrefab.set(view, "footer", footer);
            AssetBundle.Provide(Vcr, vcr);
        }
    }
}
