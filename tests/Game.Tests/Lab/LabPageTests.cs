using System.Linq;
using UnityEngine;
using Xunit;
using Wiring = Game.Tests.Common.Wiring;
using FadingState = global::Common.PageLayout.FadeIORootBase.FadingState;
using Menu = global::Pages.Frame.HomeTop.Menu;
using PartyTop = global::Pages.Frame.PartyTop.SubPages.Top.Main;
using LabTop = global::Pages.Frame.Laboratory.SubPages.Top.Main;
using CharaList = global::Pages.Frame.ArmamentTop.SubPages.CharaList.Main;
using ScenarioList = global::Pages.Frame.ArmamentTop.SubPages.ScenarioList.Main;
using Sale = global::Pages.Frame.Laboratory.SubPages.Sale.Main;
using ArmaBlock = global::Pages.Frame.ArmamentTop.SubPages.ArmamentList.ArmaBlock;

namespace Game.Tests.Lab
{
    // The laboratory and the armament top as the party top's buttons open them, from home, against the game server stand-in.
    [Collection("Engine")]
    public class LabPageTests
    {
        static bool shown<T>() where T : global::Common.PageLayout.SubPageBase
        {
            return Object.FindObjectOfType<T>()?.CurrentFadingState == FadingState.Shown;
        }

        // Home, then the menu's party button, up to the party top sub-page shown.
        static PartyTop openParty(GameServer.Server server)
        {
            // The party element's parts as the host gives them (ConfigPrefab), with the laboratory's.
            Host.ConfigPrefab.Provide();
            global::Game.Tests.Pages.FramePageTests.openHome(server);
            Host.LabPrefab.Provide();
            var party = Object.FindObjectsOfType<Menu.Button>().Single(b => b.name == "btn_party");
            Wiring.get<global::UI.UIButtonEx>(party, "button_").onClick.Invoke();
            Assert.True(Startup.LoginHostTests.pump(shown<PartyTop>));
            return Object.FindObjectOfType<PartyTop>();
        }

        [Fact]
        public void ThePartysLabButtonOpensTheLaboratoryTop()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                var toLab = Wiring.get<global::UI.UIButtonEx>(openParty(server), "toLabBtn_");
                // The server reports the laboratory unlocked (a user past the tutorial), so the button takes the tap.
                Assert.True(toLab.interactable);
                toLab.onClick.Invoke();
                Assert.True(Startup.LoginHostTests.pump(shown<LabTop>));
                Assert.NotNull(Object.FindObjectOfType<global::Pages.Frame.LaboratoryPage>());
                Assert.True(Wiring.get<global::UI.UIButtonEx>(Object.FindObjectOfType<LabTop>(), "memocaBtn_").interactable);
            });
        }

        [Fact]
        public void TheCharacterListOpenedFromThePartyGoesBackToTheParty()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                Wiring.get<global::UI.UIButtonEx>(openParty(server), "toCharaLstBtn_").onClick.Invoke();
                Assert.True(Startup.LoginHostTests.pump(shown<CharaList>));
                // Back from the first sub-page leaves the armament top for the page it was opened from.
                Object.FindObjectOfType<global::Pages.Frame.ArmamentTop.SubPageRoot>().backOneSubPage(1);
                Assert.True(Startup.LoginHostTests.pump(shown<PartyTop>));
                Assert.Null(Object.FindObjectOfType<global::Pages.Frame.ArmamentTopPage>());
            });
        }

        [Fact]
        public void TheCharacterListsScenarioButtonOpensTheCharactersScenarioList()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                server.Party.Add(GameServer.Server.Starter());
                Wiring.get<global::UI.UIButtonEx>(openParty(server), "toCharaLstBtn_").onClick.Invoke();
                Assert.True(Startup.LoginHostTests.pump(shown<CharaList>));
                Wiring.get<global::UI.UIButtonEx>(Object.FindObjectOfType<CharaList>(), "scenarioBtn_").onClick.Invoke();
                // The list is loaded from the server before it is shown, for the character shown in the character list.
                Assert.True(Startup.LoginHostTests.pump(shown<ScenarioList>));
                Assert.Contains("api/v2/scenario/get_list", server.Calls);
                Assert.Equal(StrId.cnv(GameServer.Server.StarterId), Wiring.get<uint>(Object.FindObjectOfType<ScenarioList>(), "charaId_"));
            });
        }

        [Fact]
        public void TheSaleListRefusesGearThatACharacterHolds()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                server.Party.Add(GameServer.Server.Starter());
                Wiring.get<global::UI.UIButtonEx>(openParty(server), "toLabBtn_").onClick.Invoke();
                Assert.True(Startup.LoginHostTests.pump(shown<LabTop>));
                Wiring.get<global::UI.UIButtonEx>(Object.FindObjectOfType<LabTop>(), "saleBtn_").onClick.Invoke();
                Assert.True(Startup.LoginHostTests.pump(shown<Sale>));
                // The first tab lists the long weapons: the starter's, which it holds.
                var list = Object.FindObjectsOfType<ArmaBlock>().Select(b => Wiring.get<global::Pages.Frame.ArmamentTop.SubPages.ArmamentList.Holder.ScrollHolder>(b, "catHolder_"))
                    .Single(h => h.ElemNum > 0);
                list.forceTap(list.Elements.Single());
                var sale = Object.FindObjectOfType<Sale>();
                Assert.Empty(sale.SelectedArmamentElemInfo);
                Assert.False(Wiring.get<global::UI.UIButtonEx>(sale, "submitBtn_").interactable);
            });
        }
    }
}
