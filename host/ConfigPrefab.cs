// The host's prefab data for the hanger and the config menu beyond a blank placeholder: the hanger stage's avatar with the
// two motions it falls back to (Avatar.createModelCore reads one a weapon kind); the party top's page element (a party)
// with its three members' suggest buttons (Elem.firstInitialize wires one a member), a member's attribute colours and its
// character and gear buttons, each its own part,
// through which a member opens the hanger; the config menu's character window. The hanger tests provide it the same way.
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
            AssetBundle.Provide(Hanger.MainPage.PrefabName, prefab);
            // The window the config menu's header opens to change the character: a bundle the app holds (blank), its body laid
            // out on the canvas.
            HomePrefab.AppBundles("SelectFullWindow");
            // The body's warning label lies on a part of its own, which the body shows or hides (Body.printWarning).
            var select = ((RectTransform)Resources.Load("pages/SelectFullWindow", typeof(RectTransform))).gameObject;
            var warning = HomePrefab.part<RectTransform>(select, "invReasonBase");
            HomePrefab.set(select.GetComponent<Common.SelectCatWin.Body>(), "invReasonLbl_", HomePrefab.part<UI.UITextEx>(warning.gameObject, "invReasonLbl_"));
            AssetBundle.Provide("SelectFullWindow", select);

            // The party top's editor (HomePrefab gives its module), down to the party element.
            var top = (GameObject)Resources.Load("pages/PartySubPageTop", typeof(GameObject));
            var module = HomePrefab.part<PartyTop.PartyEditModule>(top, "partyEditModulePrefab_");
            var edit = HomePrefab.part<PartyTop.PartyEdit>(module.gameObject, "partyEditPrefab_");
            var holder = HomePrefab.part<PartyTop.PartyHolder.ScrollHolder>(edit.gameObject, "partyHolder_");
            var elem = HomePrefab.part<PartyTop.PartyHolder.Elem>(holder.gameObject, "elementPrefab_");
            var suggest = new UI.UIButtonEx[3];
            for (int i = 0; i < suggest.Length; i++) suggest[i] = HomePrefab.part<UI.UIButtonEx>(elem.gameObject, "suggestBtn" + i);
            HomePrefab.set(elem, "suggestBtn_", suggest);
            // A member's attribute text colours: one entry an attribute (blank colours).
            var member = HomePrefab.part<PartyTop.PartyHolder.ElemMember>(elem.gameObject, "elemPrefab_");
            var colors = HomePrefab.part<Common.AttrTextColor.Handler>(member.gameObject, "attrTextColor_");
            var param = ScriptableObject.CreateInstance<Common.AttrTextColor.AttrParam>();
            var paramType = typeof(Common.AttrTextColor.AttrParam).GetNestedType("Param", System.Reflection.BindingFlags.NonPublic);
            HomePrefab.set(param, "params_", System.Array.CreateInstance(paramType, 12));
            HomePrefab.set(colors, "param_", param);
            HomePrefab.set(member, "attrTextColor_", colors);
            // Its character and four gear buttons, each on a part named after its field (a blank one names each "button").
            foreach (var f in new[] { "characterBtn_", "meleeWpnBtn_", "rangeWpnBtn_", "upperArmBtn_", "lowerArmBtn_" })
            {
                var field = typeof(PartyTop.PartyHolder.ElemMember).GetField(f, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                var btn = System.Activator.CreateInstance(field.FieldType);
                field.FieldType.GetField("button").SetValue(btn, HomePrefab.part<UI.UIButtonEx>(member.gameObject, f));
                field.SetValue(member, btn);
            }
            HomePrefab.set(elem, "elemPrefab_", member);
            HomePrefab.set(holder, "elementPrefab_", elem);
            HomePrefab.set(edit, "partyHolder_", holder);
            HomePrefab.set(module, "partyEditPrefab_", edit);
            HomePrefab.set(top.GetComponent<PartyTop.SubPages.Top.Main>(), "partyEditModulePrefab_", module);
            AssetBundle.Provide("PartySubPageTop", top);
        }
    }
}
