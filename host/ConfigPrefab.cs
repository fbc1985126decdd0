// The host's prefab data for the hanger and the config menu beyond a blank placeholder: the hanger stage's avatar with the
// two motions it falls back to (Avatar.createModelCore reads one a weapon kind); the party top's page element (a party)
// with its three members' suggest buttons (Elem.firstInitialize wires one a member), a member's attribute colours and its
// character and gear buttons, each its own part, through which a member opens the hanger; the hanger's gear panel and the
// costume model's hip bone; the config menu's character window. The hanger tests provide it the same way.
using System.Linq;
using UnityEngine;
using Hanger = Pages.Frame.Hanger;
using PartyTop = Pages.Frame.PartyTop;

namespace Host
{
    public static class ConfigPrefab
    {
        public static void Provide()
        {
            var prefab = (GameObject)Resources.Load("pages/" + Hanger.MainPage.PrefabName, typeof(GameObject));
            var stage = HomePrefab.part<Hanger.Stage>(prefab, "stagePrefab_");
            var avatar = HomePrefab.part<Hanger.Avatar>(stage.gameObject, "avatar_");
            HomePrefab.set(avatar, "defMotions_", new[] { "hanger_default_long", "hanger_default_short" });
            HomePrefab.set(stage, "avatar_", avatar);
            HomePrefab.set(prefab.GetComponent<Hanger.MainPage>(), "stagePrefab_", stage);
            // Its gear panel (the gear button opens it): a button for each of the four gear kinds, named after the kind.
            var ui = HomePrefab.part<Hanger.UIRoot>(prefab, "uiRoot_");
            var panel = HomePrefab.part<RectTransform>(ui.gameObject, "uiRoot_/armaPanel_").gameObject;
            var catType = typeof(Hanger.UIRoot).GetNestedType("CatBtn", System.Reflection.BindingFlags.NonPublic);
            var kinds = new[] { "WeaponS", "WeaponL", "EquipA", "EquipL" };
            var cats = System.Array.CreateInstance(catType, kinds.Length);
            for (int i = 0; i < kinds.Length; i++)
            {
                var cat = System.Activator.CreateInstance(catType, true);
                catType.GetField("category").SetValue(cat, System.Enum.Parse(typeof(CatalogTableAccessor.Category), kinds[i]));
                catType.GetField("listType").SetValue(cat, System.Enum.Parse(typeof(Common.SelectCatWin.Body.ListType), kinds[i]));
                catType.GetField("button").SetValue(cat, HomePrefab.part<UI.UIButtonEx>(panel, "uiRoot_/armaPanel_/" + kinds[i]));
                cats.SetValue(cat, i);
            }
            HomePrefab.set(ui, "catBtns_", cats);
            HomePrefab.set(ui, "armaPanel_", panel);
            HomePrefab.set(prefab.GetComponent<Hanger.MainPage>(), "uiRoot_", ui);
            AssetBundle.Provide(Hanger.MainPage.PrefabName, prefab);
            Costume();
            // The window the config menu's header opens to change the character: a bundle the app holds (blank), its body laid
            // out on the canvas.
            HomePrefab.AppBundles("SelectFullWindow");
            // The body's warning label lies on a part of its own, which the body shows or hides (Body.printWarning).
            var select = ((RectTransform)Resources.Load("pages/SelectFullWindow", typeof(RectTransform))).gameObject;
            var warning = HomePrefab.part<RectTransform>(select, "invReasonBase");
            HomePrefab.set(select.GetComponent<Common.SelectCatWin.Body>(), "invReasonLbl_", HomePrefab.part<UI.UITextEx>(warning.gameObject, "invReasonLbl_"));
            // Its lists and their folder window read a touch through pointer checkers on the lists themselves, over their elements
            // (parts of their own: a part's name is where it is loaded from).
            var lists = HomePrefab.part<Common.CatalogHolder.ScrollHoldersRootHandler>(select, "SelectFullWindow/holder_");
            HomePrefab.set(lists, "ptrInChkr_", lists.GetComponent<UI.UIGraphicPointerInsideChecker>());
            var folders = HomePrefab.part<Common.CatalogHolder.FoldersHolder>(lists.gameObject, "SelectFullWindow/folders_");
            var folder = HomePrefab.part<Common.CatalogHolder.ScrollHolderSmpl>(folders.gameObject, "SelectFullWindow/folders_/holder_");
            HomePrefab.set(folders, "holderPIC_", folder.GetComponent<UI.UIGraphicPointerInsideChecker>());
            HomePrefab.set(folders, "holder_", folder);
            HomePrefab.set(lists, "folders_", folders);
            // The folder, simple and detail lists are as wide as the screen, so that each of their elements lies on it.
            var fld = HomePrefab.part<Common.CatalogHolder.ScrollHolderFld>(lists.gameObject, "SelectFullWindow/fld_");
            var smpl = HomePrefab.part<Common.CatalogHolder.ScrollHolderSmpl>(lists.gameObject, "SelectFullWindow/smpl_");
            var dtl = HomePrefab.part<Common.CatalogHolder.ScrollHolderDtl>(lists.gameObject, "SelectFullWindow/dtl_");
            foreach (var list in new Component[] { fld, smpl, dtl }) ((RectTransform)list.transform).sizeDelta = new Vector2(1920, 200);
            HomePrefab.set(lists, "fld_", fld);
            HomePrefab.set(lists, "smpl_", smpl);
            HomePrefab.set(lists, "dtl_", dtl);
            HomePrefab.set(select.GetComponent<Common.SelectCatWin.Body>(), "holder_", lists);
            // Its two info views' attribute colours and, in each of their status parts, attribute icons.
            foreach (var view in new[] { "srcIView_", "dstIView_" })
            {
                var info = HomePrefab.part<Common.SelectCatWin.InfoView>(select, "SelectFullWindow/" + view);
                HomePrefab.set(info, "attrTextColor_", Colors(info.gameObject, "SelectFullWindow/" + view + "/attrTextColor_"));
                foreach (var status in new[] { "charaStatus_", "armStatus_", "equStatus_", "catStatus_" })
                    HeldAttrIcons(info, status, info.gameObject, "SelectFullWindow/" + view + "/" + status);
                HomePrefab.set(select.GetComponent<Common.SelectCatWin.Body>(), view, info);
            }
            // Its header's icon of the character's strong attribute.
            HeldAttrIcons(select.GetComponent<Common.SelectCatWin.Body>(), "header_", select, "SelectFullWindow/header_");
            AssetBundle.Provide("SelectFullWindow", select);

            // The party top's editor (HomePrefab gives its module), down to the party element.
            var top = (GameObject)Resources.Load("pages/PartySubPageTop", typeof(GameObject));
            var module = HomePrefab.part<PartyTop.PartyEditModule>(top, "partyEditModulePrefab_");
            var edit = PartyEdit(module.gameObject, "");
            HomePrefab.set(module, "partyEditPrefab_", edit);
            HomePrefab.set(top.GetComponent<PartyTop.SubPages.Top.Main>(), "partyEditModulePrefab_", module);
            AssetBundle.Provide("PartySubPageTop", top);
        }

        /// <summary>The party top's party editor down to the party element, under parent; its parts are named after their fields
        /// under prefix (the same name loads the same part).</summary>
        public static PartyTop.PartyEdit PartyEdit(GameObject parent, string prefix)
        {
            var edit = HomePrefab.part<PartyTop.PartyEdit>(parent, prefix + "partyEditPrefab_");
            var holder = HomePrefab.part<PartyTop.PartyHolder.ScrollHolder>(edit.gameObject, prefix + "partyHolder_");
            var elem = HomePrefab.part<PartyTop.PartyHolder.Elem>(holder.gameObject, prefix + "elementPrefab_");
            var suggest = new UI.UIButtonEx[3];
            for (int i = 0; i < suggest.Length; i++) suggest[i] = HomePrefab.part<UI.UIButtonEx>(elem.gameObject, prefix + "suggestBtn" + i);
            HomePrefab.set(elem, "suggestBtn_", suggest);
            // A member's attribute text colours and icons.
            var member = HomePrefab.part<PartyTop.PartyHolder.ElemMember>(elem.gameObject, prefix + "elemPrefab_");
            HomePrefab.set(member, "attrTextColor_", Colors(member.gameObject, prefix + "attrTextColor_"));
            AttrIcons(member, member.gameObject, prefix + "elemPrefab_");
            // Its character and four gear buttons.
            Buttons(member, member.gameObject, prefix, "characterBtn_", "meleeWpnBtn_", "rangeWpnBtn_", "upperArmBtn_", "lowerArmBtn_");
            HomePrefab.set(elem, "elemPrefab_", member);
            HomePrefab.set(holder, "elementPrefab_", elem);
            HomePrefab.set(edit, "partyHolder_", holder);
            return edit;
        }

        /// <summary>Buttons that a part holds in classes of their own, each on a part named after its field (a blank one names each
        /// "button"), loaded under the prefix given.</summary>
        public static void Buttons(object holder, GameObject parent, string prefix, params string[] fields)
        {
            foreach (var f in fields)
            {
                var field = holder.GetType().GetField(f, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                var btn = System.Activator.CreateInstance(field.FieldType, true);
                field.FieldType.GetField("button").SetValue(btn, HomePrefab.part<UI.UIButtonEx>(parent, prefix + f));
                field.SetValue(holder, btn);
            }
        }

        /// <summary>The attribute icons a part holds, each with a body of one icon an attribute (blank sprites; a blank body has none).</summary>
        public static void AttrIcons(object holder, GameObject parent, string name)
        {
            foreach (var f in holder.GetType().GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Where(f => f.FieldType == typeof(Common.AttrIcon.Handler)))
            {
                var icon = HomePrefab.part<Common.AttrIcon.Handler>(parent, name + "/" + f.Name);
                var body = HomePrefab.part<Common.AttrIcon.Body>(icon.gameObject, name + "/" + f.Name + "/prefab_");
                HomePrefab.set(body, "icons_", new Sprite[12]);
                HomePrefab.set(icon, "prefab_", body);
                f.SetValue(holder, icon);
            }
        }

        /// <summary>The attribute icons of the part that owner's field holds in a class of its own (set up if the field is empty).</summary>
        static void HeldAttrIcons(object owner, string field, GameObject parent, string name)
        {
            var f = owner.GetType().GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            var held = f.GetValue(owner) ?? System.Activator.CreateInstance(f.FieldType, true);
            AttrIcons(held, parent, name);
            f.SetValue(owner, held);
        }

        // Attribute text colours: one entry an attribute (blank colours).
        public static Common.AttrTextColor.Handler Colors(GameObject parent, string name)
        {
            var colors = HomePrefab.part<Common.AttrTextColor.Handler>(parent, name);
            HomePrefab.set(colors, "param_", AttrColors());
            return colors;
        }

        /// <summary>The characters' costume model: its avatar and animator over the hip bone the hanger turns to (Avatar.load).</summary>
        public static GameObject Costume()
        {
            var costume = (GameObject)Resources.Load("prefabs/costume_001_b_001", typeof(GameObject));
            if (costume.transform.Find("Body_1_hip") == null) new GameObject("Body_1_hip").transform.SetParent(costume.transform, false);
            AssetBundle.Provide("costume_001_b_001", costume);
            return costume;
        }

        // The attribute colours' data: one entry an attribute (blank colours).
        public static Common.AttrTextColor.AttrParam AttrColors()
        {
            var param = ScriptableObject.CreateInstance<Common.AttrTextColor.AttrParam>();
            var paramType = typeof(Common.AttrTextColor.AttrParam).GetNestedType("Param", System.Reflection.BindingFlags.NonPublic);
            HomePrefab.set(param, "params_", System.Array.CreateInstance(paramType, 12));
            return param;
        }
    }
}
