using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Common.Wiring;
using FramePageTests = Game.Tests.Pages.FramePageTests;
using CfgMenu = global::Pages.Frame.HomeTop.CfgMenu;

namespace Game.Tests.PHome
{
    // The config menu's header as a player uses it from the home menu, against the server stand-in, which keeps the
    // profile the player sets.
    [Collection("Engine")]
    public class ConfigHeaderTests
    {
        [Fact]
        public void ANameTypedIsKeptByTheServerAndShownInTheHeader()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                UI.FadingWindowTests.windows();
                PConfig.ConfigPageTests.windowBundles();
                FramePageTests.openHome(server);
                FramePageTests.tapMenu("btn_config");
                CfgMenu.Header header = null;
                Assert.True(Startup.LoginHostTests.pump(() => (header = Object.FindObjectOfType<CfgMenu.Header>()) != null));
                get<global::UI.UIButtonEx>(header, "plNameBtn_").onClick.Invoke();

                CfgMenu.TextEntry.Body entry = null;
                Assert.True(Startup.LoginHostTests.pump(() => (entry = Object.FindObjectOfType<CfgMenu.TextEntry.Body>()) != null && entry.Parent.IsCompletelyVisible));
                var field = get<InputField>(get<global::InputBox>(entry, "input_"), "input_");
                Assert.True(ScreenView.Type(ScreenView.PathOf(field.transform), "Alice"));
                ScreenView.Click(ScreenView.PathOf(get<global::UI.UIButtonEx>(entry, "decideBtn_").transform));

                Assert.True(Startup.LoginHostTests.pump(() => get<global::UI.UITextEx>(header, "nameLbl_").text == "Alice"));
                Assert.Equal("Alice", UserStatus.Instance.userData.Name);
                global::WebApi.Decoder.Api.User.GetProperty got = null;
                global::WebApi.Caller.api_user_get_property(new System.Collections.Generic.Dictionary<string, object> { { "need_profile", true } }, r => got = r);
                Assert.True(Startup.LoginHostTests.pump(() => got != null));
                Assert.Equal("Alice", got.Result.Profile.Name);
            });
        }
    }
}
