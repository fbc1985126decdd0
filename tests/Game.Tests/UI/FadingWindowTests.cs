using System.Reflection;
using Sub.UI.SimpleWindow;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Common.Wiring;
using AnalyzeWindow = Pages.Frame.HomeTop.AnalyzeWin.AnalyzeWindow;
using CfgMenu = Pages.Frame.HomeTop.CfgMenu;
using FramePageTests = Game.Tests.Pages.FramePageTests;
using LoginHostTests = Game.Tests.Startup.LoginHostTests;

namespace Game.Tests.UI
{
    // A window in the fading frame (Sub.UI.SimpleWindow) as a player meets it on the home page: its fade-in runs to its end,
    // and its close button, the device's back key or a dialog's answer fade it out and take it off the screen.
    [Collection("Engine")]
    public class FadingWindowTests
    {
        // The window frame, its curtain, the windows' bodies and the dialog's texts (StoryPrefab) as the host provides them,
        // the frame's bundles among the app's files; the prefabs that an earlier test's windows cached went with its objects.
        internal static void windows()
        {
            Host.HomePrefab.AppBundles("SimpleWindow", "BackBlackCurtain");
            Host.WindowPrefab.Provide();
            Host.StoryPrefab.Prefabs();
            foreach (var t in new[] { typeof(SimpleWindow).GetNestedType("WindowPrefabCache", BindingFlags.NonPublic), typeof(BackBlackCurtain).GetNestedType("PrefabCache", BindingFlags.NonPublic) })
                typeof(Singleton<>).MakeGenericType(t).GetMethod("clear").Invoke(null, null);
        }

        static AnalyzeWindow openAnalyze()
        {
            FramePageTests.tapMenu("btn_analyze");
            return shown<AnalyzeWindow>();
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

        internal static T shown<T>() where T : SimpleWindow.BodyBase
        {
            T body = null;
            Assert.True(LoginHostTests.pump(() => (body = Object.FindObjectOfType<T>()) != null && body.Parent.IsCompletelyVisible));
            return body;
        }

        [Fact]
        public void AnEmptyNameTypedIsWarnedOfAndTheWarningsOkClosesIt()
        {
            LoginHostTests.withServer(server =>
            {
                windows();
                Pages.ConfigPageTests.windowBundles();
                FramePageTests.openHome(server);
                FramePageTests.tapMenu("btn_config");
                CfgMenu.Header header = null;
                Assert.True(LoginHostTests.pump(() => (header = Object.FindObjectOfType<CfgMenu.Header>()) != null));
                get<global::UI.UIButtonEx>(header, "plNameBtn_").onClick.Invoke();

                // The name entry shows the account's name; the player types blanks over it and decides.
                var entry = shown<CfgMenu.TextEntry.Body>();
                var field = get<InputField>(get<InputBox>(entry, "input_"), "input_");
                Assert.Equal(UserStatus.Instance.userData.Name, field.text);
                Assert.True(ScreenView.Type(ScreenView.PathOf(field.transform), "  "));
                ScreenView.Click(ScreenView.PathOf(get<global::UI.UIButtonEx>(entry, "decideBtn_").transform));

                // Once the entry has faded out, the warning opens; its OK closes it, and no name is sent.
                var dialog = shown<SimpleDialog>();
                Assert.True(entry == null);
                ScreenView.Click(ScreenView.PathOf(dialog.transform) + "/btnBasePositive_(Clone)");
                Assert.True(LoginHostTests.pump(() => dialog == null));
                Assert.Equal(0, SimpleWindow.WindowCount);
                Assert.DoesNotContain("api/v2/user/set_name", server.Calls);
            });
        }
    }
}
