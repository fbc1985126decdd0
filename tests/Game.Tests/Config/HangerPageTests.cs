using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.Common.Wiring;
using FramePageTests = Game.Tests.Pages.FramePageTests;
using Menu = global::Pages.Frame.HomeTop.Menu;
using PartyHolder = global::Pages.Frame.PartyTop.PartyHolder;

namespace Game.Tests.PConfig
{
    // The hanger as a player reaches it: the home menu's party button opens the party top, whose first party shows the
    // account's character (normal party 0, from user/get_property); the member's hanger button opens the hanger page on it.
    [Collection("Engine")]
    public class HangerPageTests
    {
        [Fact]
        public void APartyMembersHangerButtonOpensTheHangerOnIt()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                server.Party.Add(GameServer.Server.Starter());
                Host.ConfigPrefab.Provide();
                FramePageTests.openHome(server);
                var party = Object.FindObjectsOfType<Menu.Button>().Single(b => b.name == "btn_party");
                get<global::UI.UIButtonEx>(party, "button_").onClick.Invoke();

                var starter = StrId.cnv(GameServer.Server.StarterId);
                PartyHolder.ElemMember member = null;
                Assert.True(Startup.LoginHostTests.pump(() => (member = Object.FindObjectsOfType<PartyHolder.ElemMember>().FirstOrDefault(m => m.CharaData?.Id == starter)) != null));
                get<global::UI.UIFlipButton>(member, "hangerBtn_").onClick.Invoke();

                global::Pages.Frame.Hanger.MainPage hanger = null;
                Assert.True(Startup.LoginHostTests.pump(() => (hanger = Object.FindObjectOfType<global::Pages.Frame.Hanger.MainPage>()) != null));
                Assert.Equal(starter, get<global::UserData.Chara>(hanger, "chara_").Id);
                Assert.Null(Object.FindObjectOfType<global::Pages.Frame.PartyTopPage>());
            });
        }
    }
}
