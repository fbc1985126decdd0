// The host's part for the device's screen and clipboard: the safe area the device answers (DeviceInformation, read by
// SafeAreaPlugin), from the setting SAFE_AREA_INSETS (none by default), which the game's safe area rect (Game's
// safeAreaRect_, carrying AutoSafeAreaRectTransform as the game scene's object does) follows, printed as it changes;
// and the device's clipboard, one text that the app's clipboard class (AppInfo.Clipboard) sets and gets and the app's
// copy helper (Native.CopyToClipboard) sets, printed when set; the setting CLIPBOARD is what it holds at the start.
using System;
using System.Linq;
using UnityEngine;

namespace Host
{
    public static class DevicePrefab
    {
        public static void Provide()
        {
            SafeArea();
            var game = ((RectTransform)Resources.Load("scenes/Game", typeof(RectTransform))).GetComponent<global::Game>();
            var rect = (RectTransform)Resources.Load("scenes/Game/safeAreaRect_", typeof(RectTransform));
            rect.SetParent(game.transform, false);
            rect.sizeDelta = Vector2.zero;
            rect.gameObject.AddComponent<Core.SafeArea.AutoSafeAreaRectTransform>();
            HomePrefab.set(game, "safeAreaRect_", rect);
            var shown = "";
            EngineLoop.Updated += () =>
            {
                var area = global::Game.Instance != null ? global::Game.Instance.SafeAreaRect : null;
                if (area == null) return;
                int x = Mathf.RoundToInt(area.anchorMin.x * Screen.width), y = Mathf.RoundToInt(area.anchorMin.y * Screen.height);
                var now = x + " " + y + " " + (Mathf.RoundToInt(area.anchorMax.x * Screen.width) - x) + " " + (Mathf.RoundToInt(area.anchorMax.y * Screen.height) - y);
                if (now != shown) Console.WriteLine("=== safe area rect " + (shown = now) + " (frame " + Time.frameCount + ")");
            };
            Clipboard();
        }

        /// <summary>The device's safe area: LEFT,TOP,RIGHT,BOTTOM insets in screen pixels from SAFE_AREA_INSETS; the device answers
        /// x, y (from the bottom), width and height, as Unity's screen rect.</summary>
        public static void SafeArea()
        {
            var insets = (Environment.GetEnvironmentVariable("SAFE_AREA_INSETS") ?? "0,0,0,0").Split(',').Select(int.Parse).ToArray();
            AndroidDevice.AddClass("net.inc.pyramid.appinfo.DeviceInformation").SetMethod("getSafeAreaPlugin", a => AndroidDevice.NewArray(
                new[] { insets[0], insets[3], Screen.width - insets[0] - insets[2], Screen.height - insets[1] - insets[3] }));
        }

        /// <summary>The device's clipboard, holding CLIPBOARD at the start.</summary>
        public static void Clipboard()
        {
            var clipboard = Environment.GetEnvironmentVariable("CLIPBOARD") ?? "";
            Func<object[], object> set = a => { Console.WriteLine("--- clipboard " + (clipboard = (string)a[0])); return null; };
            AndroidDevice.AddClass("net.inc.pyramid.appinfo.Clipboard").SetMethod("set", set).SetMethod("get", a => clipboard);
            AndroidDevice.AddClass("tw.telbetix.aga.AppHelper").SetMethod("copyToClipboard", set);
        }
    }
}
