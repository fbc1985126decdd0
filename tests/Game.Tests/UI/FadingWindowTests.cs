using System.Reflection;
using Sub.UI.SimpleWindow;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Common.Wiring;
using AnalyzeWindow = Pages.Frame.HomeTop.AnalyzeWin.AnalyzeWindow;
using FramePageTests = Game.Tests.Pages.FramePageTests;
using LoginHostTests = Game.Tests.Startup.LoginHostTests;

namespace Game.Tests.UI
{
    // A window in the fading frame (Sub.UI.SimpleWindow) as a player meets it on the home page: its fade-in runs to its end,
    // and its close button or the device's back key fade it out and take it off the screen.
    [Collection("Engine")]
    public class FadingWindowTests
    {
        // The window frame, its curtain and the windows' bodies as the host provides them, the frame's bundles among the
        // app's files; the prefabs that an earlier test's windows cached went with its objects.
        internal static void windows()
        {
            Host.HomePrefab.AppBundles("SimpleWindow", "BackBlackCurtain");
            Host.WindowPrefab.Provide();
            foreach (var t in new[] { typeof(SimpleWindow).GetNestedType("WindowPrefabCache", BindingFlags.NonPublic), typeof(BackBlackCurtain).GetNestedType("PrefabCache", BindingFlags.NonPublic) })
                typeof(Singleton<>).MakeGenericType(t).GetMethod("clear").Invoke(null, null);
        }

        static AnalyzeWindow openAnalyze()
        {
            FramePageTests.tapMenu("btn_analyze");
            AnalyzeWindow w = null;
            Assert.True(LoginHostTests.pump(() => (w = Object.FindObjectOfType<AnalyzeWindow>()) != null && w.Parent.IsCompletelyVisible));
            return w;
        }

        [Fact]
        public void TheAnalyzeWindowClosesByItsButtonAndByTheBackKey()
        {
            LoginHostTests.withServer(server =>
            {
                windows();
                FramePageTests.openHome(server);
                var w = openAnalyze();
                var close = get<global::UI.UIFlipButton>(w, "close_");
                Assert.True(LoginHostTests.pump(() => close.interactable));
                ScreenView.Click(ScreenView.PathOf(close.transform));
                Assert.True(LoginHostTests.pump(() => w == null));

                w = openAnalyze();
                UnityEngine.Input.PressKey(KeyCode.Escape);
                Assert.True(LoginHostTests.pump(() => w == null));
                Assert.Equal(0, SimpleWindow.WindowCount);
                // The home page takes taps again.
                FramePageTests.tapMenu("btn_party");
                Assert.True(LoginHostTests.pump(() => Object.FindObjectOfType<global::Pages.Frame.PartyTopPage>() != null));
            });
        }
    }
}
