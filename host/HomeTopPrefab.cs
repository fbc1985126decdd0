// The host's part for the home page's windows beyond a blank placeholder: the analyze window's order slots, their reward
// icons and waits, and the bodies of the windows it opens by name (the sale's caution, the hurry, the result). The tests of the
// home page provide it the same way.
using System.Linq;
using UnityEngine;
using Analyze = Pages.Frame.HomeTop.AnalyzeWin;

namespace Host
{
    public static class HomeTopPrefab
    {
        public static void Provide()
        {
            // The analyze window (HomePrefab gives it as a UI object): its four order slots (its reward chain runs through four),
            // each's reward wait, a reward icon for each.
            var win = ((RectTransform)Resources.Load("pages/AnalyzeWindow", typeof(RectTransform))).GetComponent<Analyze.AnalyzeWindow>();
            var slots = Enumerable.Range(0, 4);
            HomePrefab.set(win, "dealer_", slots.Select(i => HomePrefab.part<Analyze.DealerInfo>(win.gameObject, "AnalyzeWindow/dealer" + i)).ToArray());
            HomePrefab.set(win, "bufImage_", slots.Select(i => HomePrefab.part<Common.CatalogIcon.AutoHandler>(win.gameObject, "AnalyzeWindow/bufImage" + i)).ToArray());
            HomePrefab.set(win, "WAIT_REWARD_FADE_OUT", slots.Select(i => 1f).ToArray());
            AssetBundle.Provide("AnalyzeWindow", win.gameObject);
            body<Analyze.CautionSellWindow.Body>("CautionSellWindow");
            body<Analyze.TimeShortCutWindow.Body>("AnalyzeTimeShortCutWin");
            body<Analyze.ResultWindow.MultiBody>("AnalyzeResultWindow");
        }

        // A window body bundle carrying the body class its caller asks for.
        static void body<T>(string name) where T : Component
        {
            var go = ((RectTransform)Resources.Load("pages/" + name, typeof(RectTransform))).gameObject;
            go.AddComponent<T>();
            AssetBundle.Provide(name, go);
        }
    }
}
