// The host's prefab data for the laboratory beyond a blank placeholder: the stage its sub-page root plays the laboratory's
// script on has the "bg" node that the background hangs under (SubPageRoot.playScript), and each sub-page's armament list
// is a part of its own, so that the list's scroll holder lies within the depth a blank prefab is filled to; the arrays of
// parts its pages and windows index (a blank prefab's are empty). The tests of the laboratory provide it the same way.
using System.Linq;
using UnityEngine;
using Laboratory = Pages.Frame.Laboratory;
using ArmamentTop = Pages.Frame.ArmamentTop;
using Remodel = Pages.Frame.Laboratory.SubPages.StrengthenRemodel.RemodelWin;

namespace Host
{
    public static class LabPrefab
    {
        public static void Provide()
        {
            var prefab = (GameObject)Resources.Load("pages/" + Laboratory.MainPage.PrefabName, typeof(GameObject));
            var root = HomePrefab.part<Laboratory.SubPageRoot>(prefab, "Laboratory/subPageRoot_");
            var stage = (GameObject)Resources.Load("pages/Laboratory/stagePrefab_", typeof(GameObject));
            stage.GetComponent<PageCommon.TheaterStage>();
            var bg = (GameObject)Resources.Load("pages/Laboratory/bg", typeof(GameObject));
            bg.GetComponent<PageCommon.ScenarioNode>();
            bg.transform.SetParent(stage.transform, false);
            HomePrefab.set(root, "stagePrefab_", stage.GetComponent<PageCommon.TheaterStage>());
            // (Its own part: the gacha page's sub-page root is another.)
            HomePrefab.set(prefab.GetComponent<Laboratory.MainPage>(), "subPageRoot_", root);
            AssetBundle.Provide(Laboratory.MainPage.PrefabName, prefab);
            // The window of tips that the remodel list shows on its first visit is a bundle the app holds (blank).
            HomePrefab.AppBundles("TutorialTipsWindow");
            var strengthen = armaList<Laboratory.SubPages.StrengthenRemodel.Main>("LaboratorySubPageStrengthenRemodel");
            // Its weapon status: the attack kinds' sprites (long, short), the attribute icon and colours.
            var statusField = typeof(Laboratory.SubPages.StrengthenRemodel.Main).GetField("armStatusAccessor_", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            var status = System.Activator.CreateInstance(statusField.FieldType, true);
            HomePrefab.set(status, "atkKind_", new Sprite[2]);
            HomePrefab.set(status, "attrTextColor_", ConfigPrefab.Colors(strengthen.gameObject, "LaboratorySubPageStrengthenRemodel/attrTextColor_"));
            ConfigPrefab.AttrIcons(status, strengthen.gameObject, "LaboratorySubPageStrengthenRemodel/armStatus");
            statusField.SetValue(strengthen, status);
            // Its level-up window's body, laid out on the canvas, with its two submit icons (the character's, the armament's: SubmitIconIdx).
            var lvUp = ((RectTransform)Resources.Load("pages/LvUpWindow", typeof(RectTransform))).gameObject;
            HomePrefab.set(lvUp.GetComponent<Common.LvUpUpgWindow.LvUpWin>(), "submitIcon_",
                new[] { "submitIcon0", "submitIcon1" }.Select(n => HomePrefab.part<RectTransform>(lvUp, "LvUpWindow/" + n).gameObject).ToArray());
            AssetBundle.Provide("LvUpWindow", lvUp);
            // The remodel window's material slot and its one remodel's icon, kind, phase, button and arrow (a blank window holds none of them).
            var remodel = ((RectTransform)Resources.Load("pages/RemodelWindow", typeof(RectTransform))).gameObject;
            HomePrefab.set(remodel.GetComponent<Remodel.Body>(), "materials_", new[] { HomePrefab.part<Remodel.Material>(remodel, "RemodelWindow/material0") });
            var info = HomePrefab.part<Remodel.RemodelInfo>(remodel, "RemodelWindow/remodelInfo_");
            foreach (var (field, type) in new[] { ("icon_", typeof(Common.CatalogIcon.AutoHandler)), ("type_", typeof(UI.UITextEx)), ("phase_", typeof(UI.NumericText.Root)),
                ("button_", typeof(UI.UIFlipButton)), ("arrows_", typeof(Remodel.SelectArrows)) })
                HomePrefab.set(info, field, parts(remodel, "RemodelWindow/remodelInfo_/" + field, type, 1));
            HomePrefab.set(remodel.GetComponent<Remodel.Body>(), "remodelInfo_", info);
            AssetBundle.Provide("RemodelWindow", remodel);
            var inheritance = armaList<Laboratory.SubPages.Inheritance.Main>("LaboratorySubPageInheritance");
            // Its row of chosen materials, one a piece it takes at once (SELECT_MAX).
            HomePrefab.set(inheritance, "materials_", parts(inheritance.gameObject, "LaboratorySubPageInheritance/material", typeof(Laboratory.SubPages.SelectedItem), 10));
            var memoca = armaList<Laboratory.SubPages.Memoca.Main>("LaboratorySubPageMemoca");
            // Its piece's status: a button, an icon and a name a memoca slot (two at most).
            var memocaField = typeof(Laboratory.SubPages.Memoca.Main).GetField("armStatusAccessor_", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            var slots = System.Activator.CreateInstance(memocaField.FieldType, true);
            foreach (var (field, type) in new[] { ("memocaBtn_", typeof(UI.UIButtonEx)), ("memocaIcon_", typeof(Common.CatalogIcon.AutoHandler)), ("memocaName_", typeof(UI.UITextEx)) })
                HomePrefab.set(slots, field, parts(memoca.gameObject, "LaboratorySubPageMemoca/" + field, type, 2));
            memocaField.SetValue(memoca, slots);
            // The character list's four gear buttons (ArmamentPanel's gear area).
            var charaList = (GameObject)Resources.Load("pages/ArmamentSubPageCharaList", typeof(GameObject));
            var panel = HomePrefab.part<ArmamentTop.SubPages.CharaList.ArmamentPanel>(charaList, "ArmamentSubPageCharaList/armaPanel_");
            var area = typeof(ArmamentTop.SubPages.CharaList.ArmamentPanel).GetField("armaArea_", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            var gear = System.Activator.CreateInstance(area.FieldType, true);
            ConfigPrefab.Buttons(gear, panel.gameObject, "ArmamentSubPageCharaList/", "weapLBtn", "weapSBtn", "equipABtn", "equipLBtn");
            area.SetValue(panel, gear);
            HomePrefab.set(charaList.AddComponent<ArmamentTop.SubPages.CharaList.Main>(), "armaPanel_", panel);
            AssetBundle.Provide("ArmamentSubPageCharaList", charaList);
            var sale = armaList<Laboratory.SubPages.Sale.Main>("LaboratorySubPageSale");
            // The sale page's row of chosen pieces, one a piece it takes at once (SELECT_MAX), and its last dialog's body.
            HomePrefab.set(sale, "items_", Enumerable.Range(0, 10).Select(i => HomePrefab.part<Laboratory.SubPages.SelectedItem>(sale.gameObject, "item" + i)).ToArray());
            var final = (GameObject)Resources.Load("pages/SaleFinalWindow", typeof(GameObject));
            final.AddComponent<Laboratory.SubPages.Sale.SaleFinalWin.Body>();
            AssetBundle.Provide("SaleFinalWindow", final);
        }

        // An array of parts of that type, each a part of its own.
        static System.Array parts(GameObject parent, string name, System.Type type, int count)
        {
            var array = System.Array.CreateInstance(type, count);
            for (int i = 0; i < count; i++) array.SetValue(HomePrefab.part<RectTransform>(parent, name + i).GetComponent(type), i);
            return array;
        }

        // The page's component is added before its list is given, so the rest of it is filled when it is instantiated.
        static TPage armaList<TPage>(string prefabName) where TPage : Component
        {
            var prefab = (GameObject)Resources.Load("pages/" + prefabName, typeof(GameObject));
            var list = HomePrefab.part<Pages.Frame.ArmamentTop.SubPages.ArmamentList.ArmaBlockHandler>(prefab, prefabName + "/armaHandler_");
            var page = prefab.AddComponent<TPage>();
            HomePrefab.set(page, "armaHandler_", list);
            AssetBundle.Provide(prefabName, prefab);
            return page;
        }
    }
}
