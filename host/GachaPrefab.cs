// The host's prefab data for the gacha page beyond a blank placeholder: the menu sub-page's banner list is a part of its own,
// as tall as the screen, so that its banner lies on the screen below its header and takes a touch. The gacha tests provide
// it the same way.
using System.Reflection;
using UnityEngine;
using Menu = Pages.Frame.GachaTop.SubPages.Menu;

namespace Host
{
    public static class GachaPrefab
    {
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
            HomePrefab.set(holder, "elementPrefab_", elem);
            HomePrefab.set(prefab.AddComponent<Menu.Main>(), "holder_", holder);
            AssetBundle.Provide("GachaSubPageMenu", prefab);
        }
    }
}
