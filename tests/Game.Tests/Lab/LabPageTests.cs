using System.Linq;
using UnityEngine;
using Xunit;
using Wiring = Game.Tests.Common.Wiring;
using FadingState = global::Common.PageLayout.FadeIORootBase.FadingState;
using PartyTop = global::Pages.Frame.PartyTop.SubPages.Top.Main;
using LabTop = global::Pages.Frame.Laboratory.SubPages.Top.Main;
using CharaList = global::Pages.Frame.ArmamentTop.SubPages.CharaList.Main;
using ScenarioList = global::Pages.Frame.ArmamentTop.SubPages.ScenarioList.Main;
using Sale = global::Pages.Frame.Laboratory.SubPages.Sale.Main;
using StrengthenRemodel = global::Pages.Frame.Laboratory.SubPages.StrengthenRemodel.Main;
using Remodel = global::Pages.Frame.Laboratory.SubPages.StrengthenRemodel.RemodelWin.Body;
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

        // Taps a page's button and waits for the sub-page it opens to be shown.
        internal static T tap<T>(Component page, string button) where T : global::Common.PageLayout.SubPageBase
        {
            Wiring.get<global::UI.UIButtonEx>(page, button).onClick.Invoke();
            Assert.True(Startup.LoginHostTests.pump(shown<T>));
            return Object.FindObjectOfType<T>();
        }

        // Home of an account holding the starter, then the menu's party button, up to the party top sub-page shown.
        internal static PartyTop openParty(GameServer.Server server)
        {
            Pages.HangerPageTests.home(server);
            Host.LabPrefab.Provide();
            return tap<PartyTop>(global::Game.Tests.Pages.FramePageTests.menuButton("btn_party"), "button_");
        }

        [Fact]
        public void ThePartysLabButtonOpensTheLaboratoryTop()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                var party = openParty(server);
                // The server reports the laboratory unlocked (a user past the tutorial), so the button takes the tap.
                Assert.True(Wiring.get<global::UI.UIButtonEx>(party, "toLabBtn_").interactable);
                var lab = tap<LabTop>(party, "toLabBtn_");
                Assert.NotNull(Object.FindObjectOfType<global::Pages.Frame.LaboratoryPage>());
                Assert.True(Wiring.get<global::UI.UIButtonEx>(lab, "memocaBtn_").interactable);
            });
        }

        [Fact]
        public void TheCharacterListOpenedFromThePartyGoesBackToTheParty()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                tap<CharaList>(openParty(server), "toCharaLstBtn_");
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
                // The list is loaded from the server before it is shown, for the character shown in the character list.
                var list = tap<ScenarioList>(tap<CharaList>(openParty(server), "toCharaLstBtn_"), "scenarioBtn_");
                Assert.Contains("api/v2/scenario/get_list", server.Calls);
                Assert.Equal(StrId.cnv(GameServer.Server.StarterId), Wiring.get<uint>(list, "charaId_"));
            });
        }

        [Fact]
        public void TheSaleListRefusesGearThatACharacterHolds()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                var sale = tap<Sale>(tap<LabTop>(openParty(server), "toLabBtn_"), "saleBtn_");
                // The first tab lists the long weapons: the starter's, which it holds.
                var list = Object.FindObjectsOfType<ArmaBlock>().Select(b => Wiring.get<global::Pages.Frame.ArmamentTop.SubPages.ArmamentList.Holder.ScrollHolder>(b, "catHolder_"))
                    .Single(h => h.ElemNum > 0);
                list.forceTap(list.Elements.Single());
                Assert.Empty(sale.SelectedArmamentElemInfo);
                Assert.False(Wiring.get<global::UI.UIButtonEx>(sale, "submitBtn_").interactable);
            });
        }

        // The list of the page's first tab (the long weapons), the one holder of the page's blocks with elements.
        static global::Pages.Frame.ArmamentTop.SubPages.ArmamentList.Holder.ScrollHolder list()
        {
            return Object.FindObjectsOfType<ArmaBlock>().Select(b => Wiring.get<global::Pages.Frame.ArmamentTop.SubPages.ArmamentList.Holder.ScrollHolder>(b, "catHolder_"))
                .Single(h => h.ElemNum > 0);
        }

        // Strengthen raises the starter's long weapon, which it wears (its wearer's rarity in stars), a level, for the cost table's gold, through its level-up window.
        [Fact]
        public void StrengthenRaisesTheStartersWornWeaponsLevelForGold()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                server.Guest.GiveNewHoldings();
                global::Game.Tests.Pages.StoryScenarioTests.windows();
                var page = tap<global::Pages.Frame.Laboratory.SubPages.StrengthenRemodel.Main>(tap<LabTop>(openParty(server), "toLabBtn_"), "strengthenBtn_");
                list().forceTap(list().Elements.Single(e => e.wepData.UniqueId == 2));
                Wiring.get<global::UI.UIButtonEx>(page, "submitBtn_").onClick.Invoke();
                // One body, set up (the host's prefab carried a second that was never set up and threw each frame).
                global::Common.LvUpUpgWindow.LvUpWin win = null;
                Assert.True(Startup.LoginHostTests.pump(() => (win = Object.FindObjectsOfType<global::Common.LvUpUpgWindow.LvUpWin>().SingleOrDefault()) != null));
                Assert.NotNull(Wiring.get<object>(win, "tgt_"));
                Wiring.get<global::UI.UIButtonEx>(win, "submitBtn_").onClick.Invoke();
                Assert.True(Startup.LoginHostTests.pump(() => UserStatus.Instance.weaponList.findAll(w => w.Key == 2)[0].LvData.Lv == 2));
                Assert.Equal(99900, UserStatus.Instance.resource.Gold);
                Assert.Contains("api/v2/armament/enhance", server.Calls);
            });
        }

        // The spare long weapon at its level cap is remodelled by its recipe: five of the ten materials make it the recipe's piece, at level 1.
        [Fact]
        public void RemodelMakesTheSpareWeaponItsRecipesPieceForItsMaterials()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                server.Guest.GiveNewHoldings();
                ((System.Collections.Generic.Dictionary<string, object>)server.Guest.SpareWeapons[0])["level"] = 2L;
                global::Game.Tests.Pages.StoryScenarioTests.windows();
                var page = tap<StrengthenRemodel>(tap<LabTop>(openParty(server), "toLabBtn_"), "strengthenBtn_");
                Wiring.get<global::UI.UIButtonEx>(page, "toRemodelBtn_").onClick.Invoke();
                Assert.True(Startup.LoginHostTests.pump(() => (page = Object.FindObjectOfType<StrengthenRemodel>()).ViewMode == StrengthenRemodel.Mode.Remodel && page.CurrentFadingState == FadingState.Shown));
                list().forceTap(list().Elements.Single(e => e.wepData.UniqueId == 5));
                Wiring.get<global::UI.UIButtonEx>(page, "submitBtn_").onClick.Invoke();
                Remodel win = null;
                Assert.True(Startup.LoginHostTests.pump(() => (win = Object.FindObjectOfType<Remodel>()) != null));
                Wiring.get<global::UI.UIButtonEx>(win, "submitButton_").onClick.Invoke();
                Assert.True(Startup.LoginHostTests.pump(() => UserStatus.Instance.weaponList.findAll(w => w.Key == 5)[0].Id == StrId.cnv("weplong_002")));
                Assert.Equal(1, UserStatus.Instance.weaponList.findAll(w => w.Key == 5)[0].LvData.Lv);
                Assert.Equal(5, UserStatus.Instance.itemList.getAmount(StrId.cnv(GameServer.Server.MaterialId)));
            });
        }

        // The memoca page's submit opens the choice window on the account's memoca; its detail window's submit sets it in the spare weapon's empty slot.
        [Fact]
        public void AMemocaTheAccountHoldsIsSetInTheSpareWeaponsSlot()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                server.Guest.GiveNewHoldings();
                UI.FadingWindowTests.windows();
                var lab = tap<LabTop>(openParty(server), "toLabBtn_");
                Pages.ConfigPageTests.windowBundles();
                var page = tap<global::Pages.Frame.Laboratory.SubPages.Memoca.Main>(lab, "memocaBtn_");
                list().forceTap(list().Elements.Single(e => e.wepData.UniqueId == 5));
                var body = Pages.PartyChoiceTests.choose(Wiring.get<global::UI.UIButtonEx>(page, "submitBtn_"));
                Pages.PartyChoiceTests.touch(Wiring.get<Component>(Wiring.get<Component>(body, "holder_"), "dtl_"), "dtlPrefab_(Clone)_1");
                Pages.PartyChoiceTests.decide(body);
                global::Pages.Frame.ArmamentTop.SubPages.ArmamentList.MemocaWindow.DetailWin win = null;
                Assert.True(Startup.LoginHostTests.pump(() => (win = Object.FindObjectOfType<global::Pages.Frame.ArmamentTop.SubPages.ArmamentList.MemocaWindow.DetailWin>()) != null));
                Wiring.get<global::UI.UIButtonEx>(win, "submitBtn_").onClick.Invoke();
                Assert.True(Startup.LoginHostTests.pump(() => UserStatus.Instance.weaponList.findAll(w => w.Key == 5)[0].getMemoca(0) == StrId.cnv(GameServer.Server.MemocaId)));
                Assert.Equal(new System.Collections.Generic.List<object> { GameServer.Server.MemocaId }, server.Guest.SpareWeapons.Cast<System.Collections.Generic.Dictionary<string, object>>().Single()["memoca_slots"]);
                Assert.Equal(0, server.Guest.Memocas[GameServer.Server.MemocaId]);
            });
        }

        // Inheritance: the starter's long weapon as the base, the spare one as its material; the final window's submit passes the spare's
        // worth on (a level) and takes it.
        [Fact]
        public void InheritancePassesTheSpareWeaponOnToTheStartersWeapon()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                server.Guest.GiveNewHoldings();
                UI.FadingWindowTests.windows();
                var page = tap<global::Pages.Frame.Laboratory.SubPages.Inheritance.Main>(tap<LabTop>(openParty(server), "toLabBtn_"), "inheritanceBtn_");
                list().forceTap(list().Elements.Single(e => e.wepData.UniqueId == 2));
                Wiring.get<global::UI.UIButtonEx>(page, "submitBaseBtn_").onClick.Invoke();
                for (int i = 0; i < 30; i++) EngineLoop.Frame();
                list().forceTap(list().Elements.Single(e => e.wepData.UniqueId == 5));
                Assert.Single(page.SelectedArmamentElemInfo);
                Wiring.get<global::UI.UIButtonEx>(page, "submitBtn_").onClick.Invoke();
                global::Pages.Frame.Laboratory.SubPages.Inheritance.InheritanceFinalWin.Body final = null;
                Assert.True(Startup.LoginHostTests.pump(() => (final = Object.FindObjectOfType<global::Pages.Frame.Laboratory.SubPages.Inheritance.InheritanceFinalWin.Body>()) != null));
                Wiring.get<global::UI.UIButtonEx>(final, "submitButton_").onClick.Invoke();
                Assert.True(Startup.LoginHostTests.pump(() => UserStatus.Instance.weaponList.findAll(w => w.Key == 2)[0].LvData.Lv == 2));
                Assert.Empty(UserStatus.Instance.weaponList.findAll(w => w.Key == 5));
                Assert.Empty(server.Guest.SpareWeapons);
            });
        }

        // The strengthen page's favourite button marks the piece chosen, on the server too.
        [Fact]
        public void TheFavouriteButtonMarksTheChosenWeapon()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                server.Guest.GiveNewHoldings();
                tap<global::Pages.Frame.Laboratory.SubPages.StrengthenRemodel.Main>(tap<LabTop>(openParty(server), "toLabBtn_"), "strengthenBtn_");
                list().forceTap(list().Elements.Single(e => e.wepData.UniqueId == 5));
                var fav = Object.FindObjectsOfType<global::Common.UI.FavBtn>().Single(b => Wiring.get<global::UI.UIButtonEx>(b, "btn_").interactable);
                Wiring.get<global::UI.UIButtonEx>(fav, "btn_").onClick.Invoke();
                Assert.True(Startup.LoginHostTests.pump(() => UserStatus.Instance.weaponList.findAll(w => w.Key == 5)[0].IsFav));
                Assert.Equal(true, server.Guest.SpareWeapons.Cast<System.Collections.Generic.Dictionary<string, object>>().Single()["is_favorite"]);
            });
        }

        // The favourite button's mark reaches the chosen piece's list cell as well: the cell takes the piece's new state.
        [Fact]
        public void TheFavouriteButtonMarksTheChosenWeaponsListCell()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                server.Guest.GiveNewHoldings();
                var page = tap<StrengthenRemodel>(tap<LabTop>(openParty(server), "toLabBtn_"), "strengthenBtn_");
                list().forceTap(list().Elements.Single(e => e.wepData.UniqueId == 5));
                var fav = Object.FindObjectsOfType<global::Common.UI.FavBtn>().Single(b => Wiring.get<global::UI.UIButtonEx>(b, "btn_").interactable);
                Wiring.get<global::UI.UIButtonEx>(fav, "btn_").onClick.Invoke();
                Assert.True(Startup.LoginHostTests.pump(() => UserStatus.Instance.weaponList.findAll(w => w.Key == 5)[0].IsFav));
                Assert.True(((global::Pages.Frame.Laboratory.SubPages.StrengthenRemodel.ElemInfo)page.LastSelectedElemInfo).IsFav);
            });
        }

        // The strengthen page's detail button opens the spare weapon's armament detail window: its maker's name (the stand-in's
        // company row), and its icon asked of the asset host by the row's bundle name, not by an empty one.
        [Fact]
        public void TheDetailButtonShowsTheWeaponsMakerAndAsksForItsIcon()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                server.Guest.GiveNewHoldings();
                UI.FadingWindowTests.windows();
                var page = tap<StrengthenRemodel>(tap<LabTop>(openParty(server), "toLabBtn_"), "strengthenBtn_");
                list().forceTap(list().Elements.Single(e => e.wepData.UniqueId == 5));
                Wiring.get<global::UI.UIButtonEx>(page, "detailBtn_").onClick.Invoke();
                global::Common.DetailWin.Armament.Body win = null;
                Assert.True(Startup.LoginHostTests.pump(() => (win = Object.FindObjectOfType<global::Common.DetailWin.Armament.Body>()) != null));
                Assert.Equal("Maker 001", Wiring.get<global::UI.UITextEx>(win, "devName_").text);
                var icon = "/" + PMath.MD5.compute("icon_" + GameServer.Tables.CompanyId + ".unity3d") + ".unity3d";
                Assert.True(Startup.LoginHostTests.pump(() => { lock (server.Calls) return server.Calls.Any(c => c.EndsWith(icon)); }));
                lock (server.Calls) Assert.DoesNotContain(server.Calls, c => c.EndsWith("/" + PMath.MD5.compute(string.Empty)));
            });
        }

        // A new account's spare long weapon, which nobody wears, is chosen in the sale list and sold for its price in gold.
        [Fact]
        public void TheSaleSellsTheSpareWeaponForGold()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                server.Guest.GiveNewHoldings();
                UI.FadingWindowTests.windows();
                var sale = tap<Sale>(tap<LabTop>(openParty(server), "toLabBtn_"), "saleBtn_");
                list().forceTap(list().Elements.Single(e => e.wepData.UniqueId == 5));
                Wiring.get<global::UI.UIButtonEx>(sale, "submitBtn_").onClick.Invoke();
                global::Pages.Frame.Laboratory.SubPages.Sale.SaleFinalWin.Body final = null;
                Assert.True(Startup.LoginHostTests.pump(() => (final = Object.FindObjectOfType<global::Pages.Frame.Laboratory.SubPages.Sale.SaleFinalWin.Body>()) != null));
                Wiring.get<global::UI.UIButtonEx>(final, "submitButton_").onClick.Invoke();
                Assert.True(Startup.LoginHostTests.pump(() => UserStatus.Instance.resource.Gold == 100500));
                Assert.Empty(UserStatus.Instance.weaponList.findAll(w => w.Key == 5));
                Assert.Contains("api/v2/armament/sell", server.Calls);
            });
        }
    }
}
