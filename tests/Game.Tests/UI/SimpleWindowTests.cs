using System.IO;
using System.Reflection;
using Sub.UI.SimpleWindow;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using UniRx;
using ConfirmBody = Pages.Frame.HomeTop.CfgMenu.BirthdayInputWin.CaptainBirthdayConfirmWindow.Body;

namespace Game.Tests.UI
{
    // Sub.UI.SimpleWindow: the config menu's birthday confirm window opens its body from the asset bundle, hands the
    // result to its caller and closes.
    [Collection("Engine")]
    public class SimpleWindowTests
    {
        public SimpleWindowTests() { EngineLoop.Reset(); }

        static RectTransform Setup()
        {
            Configs.initialize(new Config.ConfigsParameters());
            var bundle = Path.Combine(Path.GetTempPath(), "simple-window-test.unity3d");
            File.WriteAllBytes(bundle, new byte[0]);
            FullscreenWindowTests.keepBundlePath(bundle, "SimpleWindow", "BackBlackCurtain", "CaptainBirthdayConfirmWindow");
            // The bundle is one the game keeps loaded (as its local bundles), so no download is asked for.
            ServiceLocator<IO.AssetCache>.Instance.loadAsync("", bundle, AssetBundle.LoadFromFile(bundle)).Subscribe();
            // The prefabs the window and its curtain cached in an earlier test were destroyed with that test's objects.
            foreach (var t in new[] { typeof(SimpleWindow).GetNestedType("WindowPrefabCache", BindingFlags.NonPublic), typeof(BackBlackCurtain).GetNestedType("PrefabCache", BindingFlags.NonPublic) })
                typeof(Singleton<>).MakeGenericType(t).GetMethod("clear").Invoke(null, null);
            // The bundle holds the body's prefab, its buttons wired as the editor would.
            AssetBundle.Provide("CaptainBirthdayConfirmWindow", Resources.Load<ConfirmBody>("CaptainBirthdayConfirmWindow").gameObject);
            return (RectTransform)new GameObject("windows", typeof(RectTransform)).transform;
        }

        static void Tap(Component c) { ScreenView.Click(ScreenView.PathOf(c.transform)); }

        static T Field<T>(object o, string name) { return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o); }

        // The fade's animator reaches the state its controller ends the fade-out in (this blank frame holds no controller).
        static void FinishFadeOut(SimpleWindow w) { w.GetComponentInChildren<FadingObject>().GetComponent<Animator>().Play("FadeOut_Complete"); }

        [Fact]
        public void ConfirmedWindowHandsOnAndCloses()
        {
            var windows = Setup();
            var count = SimpleWindow.WindowCount;
            var submitted = 0;
            ConfirmBody.create(windows, () => submitted++);
            var window = windows.GetComponentInChildren<SimpleWindow>();
            Assert.True(EngineLoop.RunUntil(() => window.Body != null, 30));
            Assert.Equal(count + 1, SimpleWindow.WindowCount);
            var body = (ConfirmBody)window.Body;
            Assert.Same(window, body.Parent);

            // Yes answers only once the check box is ticked.
            var yes = Field<Button>(body, "yesBtn_");
            yes.interactable = false;
            Tap(yes);
            Assert.Equal(0, submitted);
            Tap(Field<Button>(body, "toggle_"));
            Assert.True(Field<GameObject>(body, "toggleCheckMark_").activeSelf);
            Tap(yes);
            Assert.Equal(1, submitted);

            EngineLoop.Frame();
            Assert.True(window != null);
            FinishFadeOut(window);
            EngineLoop.Frame();
            Assert.True(window == null);
            Assert.Equal(count, SimpleWindow.WindowCount);
        }

        [Fact]
        public void TappingOutsideClosesWithoutAnAnswer()
        {
            var windows = Setup();
            var submitted = 0;
            ConfirmBody.create(windows, () => submitted++);
            var window = windows.GetComponentInChildren<SimpleWindow>();
            Assert.True(EngineLoop.RunUntil(() => window.Body != null, 30));
            Tap(Field<BackBlackCurtain>(window, "backBlackCurtain_"));
            EngineLoop.Frame();
            FinishFadeOut(window);
            EngineLoop.Frame();
            Assert.True(window == null);
            Assert.Equal(0, submitted);
        }
    }
}
