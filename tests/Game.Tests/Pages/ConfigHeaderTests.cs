/*
 * Drives the home menu's config header through the screen as a player would, with a server run
 * through LoginHostTests.withServer. Each test loads the windows and bundles, opens home and taps
 * the config button, then pumps frames until the window it expects appears. The first test types a
 * name and checks the header, the local user data and the server's profile. The second receives
 * the inbox's mail and checks the account's present count.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Common.Wiring;
using CfgMenu = global::Pages.Frame.HomeTop.CfgMenu;

namespace Game.Tests.Pages
{
    // The config menu as a player uses it from the home menu, against the server stand-in, which keeps the profile the
    // player sets and the account's inbox.
    [Collection("Engine")]
    public class ConfigHeaderTests
    {
        [Fact]
        public void ANameTypedIsKeptByTheServerAndShownInTheHeader()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                UI.FadingWindowTests.windows();
                ConfigPageTests.windowBundles();
                FramePageTests.openHome(server);
                FramePageTests.tapMenu("btn_config");
                CfgMenu.Header header = null;
                // pump runs frames until the condition holds, and the lambda stores the header
                // once it exists.
                Assert.True(Startup.LoginHostTests.pump(() => (header = Object.FindObjectOfType<CfgMenu.Header>()) != null));
                get<global::UI.UIButtonEx>(header, "plNameBtn_").onClick.Invoke();

                CfgMenu.TextEntry.Body entry = null;
                // Typing waits until the entry's window is completely visible, not just created.
                Assert.True(Startup.LoginHostTests.pump(() => (entry = Object.FindObjectOfType<CfgMenu.TextEntry.Body>()) != null && entry.Parent.IsCompletelyVisible));
                // The InputBox wraps the Unity InputField that the name is typed into.
                var field = get<InputField>(get<global::InputBox>(entry, "input_"), "input_");
                Assert.True(ScreenView.Type(ScreenView.PathOf(field.transform), "Alice"));
                ScreenView.Click(ScreenView.PathOf(get<global::UI.UIButtonEx>(entry, "decideBtn_").transform));

                Assert.True(Startup.LoginHostTests.pump(() => get<global::UI.UITextEx>(header, "nameLbl_").text == "Alice"));
                Assert.Equal("Alice", UserStatus.Instance.userData.Name);
                global::WebApi.Decoder.Api.User.GetProperty got = null;
                // Asking the server for the profile shows that the name was kept there as well as
                // in UserStatus.
                global::WebApi.Caller.api_user_get_property(new System.Collections.Generic.Dictionary<string, object> { { "need_profile", true } }, r => got = r);
                Assert.True(Startup.LoginHostTests.pump(() => got != null));
                Assert.Equal("Alice", got.Result.Profile.Name);
            });
        }

        [Fact]
        public void TheInboxsMailIsReceivedAndTheAccountHoldsItsGift()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                // (The menu's header shows the rental party's character: the account holds the starter; the inbox's dialogs
                // open on the canvas Game sits on.)
                server.Guest.Party.Add(GameServer.Server.Starter());
                FramePageTests.prefab(typeof(Foreground).Assembly.GetType("Game")).GetComponent<Canvas>();
                ConfigPageTests.windowBundles();
                FramePageTests.openHome(server);
                UI.FadingWindowTests.windows();
                // The present count before receiving; the single mail should add exactly one.
                var presents = UserStatus.Instance.itemList.getAmount(StrId.cnv(GameServer.Home.Present));
                FramePageTests.tapMenu("btn_config");
                CfgMenu.Header header = null;
                Assert.True(Startup.LoginHostTests.pump(() => (header = Object.FindObjectOfType<CfgMenu.Header>()) != null));
                get<global::UI.UIButtonEx>(header.GetComponentInParent<CfgMenu.Body>(), "inboxBtn_").onClick.Invoke();

                // The mail is listed; all are received after the confirmation.
                global::Common.InboxWin.Body inbox = null;
                Assert.True(Startup.LoginHostTests.pump(() => (inbox = Object.FindObjectOfType<global::Common.InboxWin.Body>()) != null
                    && inbox.TotalAmount == 1));
                ScreenView.Click(ScreenView.PathOf(get<global::UI.UIButtonEx>(inbox, "getAllBtn_").transform));
                Button yes = null;
                // The confirmation's yes button is found by its clone name.
                Assert.True(Startup.LoginHostTests.pump(() => (yes = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == "btnBasePositive_(Clone)")) != null));
                ScreenView.Click(ScreenView.PathOf(yes.transform));
                Assert.True(Startup.LoginHostTests.pump(() => UserStatus.Instance.itemList.getAmount(StrId.cnv(GameServer.Home.Present)) == presents + 1));
                // Once the mail is received, the inbox counts nothing left.
                Assert.Equal(0, inbox.TotalAmount);
            });
        }
    }
}
