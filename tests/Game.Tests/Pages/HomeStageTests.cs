using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Common.Wiring;
using Menu = global::Pages.Frame.HomeTop.Menu;

namespace Game.Tests.Pages
{
    // The home stage as the home page plays it: the host's plain home script (read locally) places the account's first
    // party character on the stage and focuses on it; the dress menu then acts on that character, with the server stand-in.
    [Collection("Engine")]
    public class HomeStageTests : System.IDisposable
    {
        /// <summary>
        /// A folder of its own for each test instance, named by a GUID in the "N" format (32 hex
        /// digits, no hyphens), so runs never share script files.
        /// </summary>
        readonly string root_ = Path.Combine(Path.GetTempPath(), "home-" + System.Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Read when the instance is built, before home() points the data folder elsewhere, so
        /// Dispose can put the variable back; if it was unset this is null, and setting null back
        /// removes it again.
        /// </summary>
        readonly string oldDataDir_ = System.Environment.GetEnvironmentVariable("UNITY_DATA_DIR");
        /// <summary>
        /// Set by home(), then handed back to Configs in Dispose together with the current asset
        /// and table targets.
        /// </summary>
        Configs.LoadTarget scriptTarget_;

        /// <summary>
        /// Runs after each test. The stage goes first while its objects still exist, then the
        /// engine loop is reset, and only then are the load targets, the variable and the folders
        /// undone.
        /// </summary>
        public void Dispose()
        {
            // The stage an earlier test played goes with its objects.
            global::Scenario.Home.HomeStageManager.InstanceOrNull?.destroy();
            EngineLoop.Reset();
            Configs.setLoadTargets(Configs.AssetLoadTarget, Configs.TableLoadTarget, scriptTarget_);
            System.Environment.SetEnvironmentVariable("UNITY_DATA_DIR", oldDataDir_);
            // The three entries under a/b are removed one at a time without recursion, so only the
            // entries themselves go. The recursive delete of the whole root comes after them.
            foreach (var link in new[] { "persistent", "cache", "StreamingAssets" }) Directory.Delete(Path.Combine(root_, "a", "b", link));
            Directory.Delete(root_, true);
        }

        // The home page of an account holding the starter (and what a new account gets besides), its stage played with the character focused and ready.
        Menu.Root home(GameServer.Server server)
        {
            // The starter becomes the first party member, and it is the character the stage is
            // expected to focus.
            server.Guest.Party.Add(GameServer.Server.Starter());
            // The new-account holdings carry the second character, the costume and the present
            // that the tests below select by id.
            server.Guest.GiveNewHoldings();
            // The scripts lie where a local build reads them, with the data folder (and the built-in tables in it) two levels down.
            scriptTarget_ = Scenario.ScenarioPlayerTests.localScripts(root_);
            // Prefab data must be in place before openHome, because the page builds its menus from
            // it.
            Host.HomeTopPrefab.Provide();
            Host.StoryPrefab.Battle();
            // Game sits on the canvas (the host's Game is a UI object), where the category selector lays out its rows.
            FramePageTests.prefab(typeof(Foreground).Assembly.GetType("Game")).GetComponent<Canvas>();
            // The fading windows are set up only after the page opens, and before anything waits
            // on the stage.
            var page = FramePageTests.openHome(server);
            UI.FadingWindowTests.windows();
            // The null-conditional yields null while no stage manager exists yet, and comparing
            // with true turns that into false, so the pump keeps waiting instead of throwing.
            Assert.True(Startup.LoginHostTests.pump(() => global::Scenario.Home.HomeStageManager.InstanceOrNull?.HomePlayer.isAllowOperation() == true));
            Assert.Equal(StrId.cnv(GameServer.Server.StarterId), global::Scenario.Home.HomeStageManager.InstanceOrNull.HomePlayer.getFocusCbaseId());
            return page.MenuRoot;
        }

        static void click(Component c)
        {
            // A tap that reaches no target makes Click return false, so the test fails at this
            // step and not at a later, unrelated wait.
            Assert.True(ScreenView.Click(ScreenView.PathOf(c.transform)));
        }

        [Fact]
        public void TheDressMenuPutsTheFocusedCharacterInItsOtherCostume()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                // The header's dress button opens the dress menu, and that menu's own dress button
                // opens the costume selector inside the category selector.
                var menu = home(server);
                click(get<global::UI.UIButtonEx>(get<Menu.TopHeader.Root>(menu, "topHeader_"), "dressBtn_"));
                click(get<global::UI.UIButtonEx>(get<Menu.DressMenu>(menu, "dressMenu_"), "dressBtn_"));

                // The selector lists the starter's two costumes; the other one is put on and kept.
                var costume = StrId.cnv(GameServer.Home.Costume2);
                global::Common.CatalogHolder.ElemDtl row = null;
                // Waits until the selector's detail rows include the costume with this id. The row
                // is kept for the touch that follows.
                Assert.True(Startup.LoginHostTests.pump(() => (row = Object.FindObjectsOfType<global::Common.CatalogHolder.ElemDtl>().FirstOrDefault(e => e.Info?.id == costume)) != null));
                EngineLoop.Frame();
                Assert.True(ScreenView.Touch(ScreenView.PathOf(row.transform)));
                var body = get<global::Common.UI.BtmCatHolder.Handler>(menu, "catSelecter_").Body;
                // Both conditions must hold: the touch alone already changes the local costume,
                // and submit becomes pressable once that has happened.
                Assert.True(Startup.LoginHostTests.pump(() => get<global::UI.UIButtonEx>(body, "submitBtn_").interactable
                    && UserStatus.Instance.characterList[StrId.cnv(GameServer.Server.StarterId)].CostumeId == costume));
                click(get<global::UI.UIButtonEx>(body, "submitBtn_"));
                Assert.True(Startup.LoginHostTests.pump(() => GameServer.Home.Costume2.Equals(((System.Collections.Generic.Dictionary<string, object>)server.Guest.Party[0]["unit"])["costume_id"])));
            });
        }

        // A tap on a row of the kind that the predicate picks, once the list shows it.
        internal static void touch<T>(System.Func<T, bool> which) where T : Component
        {
            // Shared with the other page tests. It waits for any row of type T that the predicate
            // accepts, lets one more frame pass, then touches it by its screen path.
            T row = null;
            Assert.True(Startup.LoginHostTests.pump(() => (row = Object.FindObjectsOfType<T>().FirstOrDefault(which)) != null));
            EngineLoop.Frame();
            Assert.True(ScreenView.Touch(ScreenView.PathOf(row.transform)));
        }

        /// <summary>
        /// Fetches one of the dress menu's buttons by its field name.
        /// </summary>
        static global::UI.UIButtonEx dressMenu(Menu.Root menu, string button)
        {
            return get<global::UI.UIButtonEx>(get<Menu.DressMenu>(menu, "dressMenu_"), button);
        }

        [Fact]
        public void APresentRaisesTheActresssLovePointsAndHerTitleWindowShowsTheTitleReached()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                var menu = home(server);
                var body = get<global::Common.UI.BtmCatHolder.Handler>(menu, "catSelecter_").Body;
                // The selector's list area fills it, as laid out in its prefab.
                var area = get<RectTransform>(body, "catalogArea_");
                // Anchors from 0 to 1 with a zero size delta make the area fill its parent, so its
                // height comes from the selector's body.
                area.anchorMin = Vector2.zero;
                area.anchorMax = Vector2.one;
                area.sizeDelta = Vector2.zero;
                click(get<global::UI.UIButtonEx>(get<Menu.TopHeader.Root>(menu, "topHeader_"), "dressBtn_"));
                click(dressMenu(menu, "presentBtn_"));
                touch<global::Common.CatalogHolder.ElemDtl>(e => e.Info?.id == StrId.cnv(GameServer.Home.Present));
                // The presents' single list (no tabs) keeps its area's height.
                Assert.True(area.rect.height > 0f);
                Assert.True(Startup.LoginHostTests.pump(() => get<global::UI.UIButtonEx>(body, "submitBtn_").interactable));
                click(get<global::UI.UIButtonEx>(body, "submitBtn_"));
                global::Pages.Frame.Hanger.BulkPresentWin.Body amount = null;
                Assert.True(Startup.LoginHostTests.pump(() => (amount = Object.FindObjectOfType<global::Pages.Frame.Hanger.BulkPresentWin.Body>()) != null));
                // The amount window's submit sends the present at its default amount.
                click(get<global::UI.UIButtonEx>(amount, "submitBtn_"));

                // One present: ten love points, her title reached and held.
                var actress = UserStatus.Instance.actressList[UserStatus.Instance.characterList[StrId.cnv(GameServer.Server.StarterId)].ActressId];
                // The actress is looked up through the starter's ActressId, and the pump waits for
                // her love points to reach TitlePoint.
                Assert.True(Startup.LoginHostTests.pump(() => actress.LP == GameServer.Home.TitlePoint));
                // The dress header's love point counter counts up to them.
                var lpView = get<Menu.DressHeader.LPView>(get<Menu.DressHeader.Root>(menu, "dressHeader_"), "lpView_");
                // The visible number lives in the Text held by the Root component that sits beside
                // CountUpFx. The test waits until its count-up has reached the final value.
                var counter = get<Text>(get<global::UI.NumericText.CountUpFx>(lpView, "label_").GetComponent<global::UI.NumericText.Root>(), "text_");
                Assert.True(Startup.LoginHostTests.pump(() => counter.text == GameServer.Home.TitlePoint.ToString()));
                // One of the presents was used, so two remain in the account's items.
                Assert.Equal(2, UserStatus.Instance.itemList.getAmount(StrId.cnv(GameServer.Home.Present)));
                // A fresh get_property call with need_titles set, made directly through the API
                // caller, shows what the server now holds independently of the page.
                var user = new System.Collections.Generic.Dictionary<string, object> { { "need_titles", true } };
                global::WebApi.Decoder.Api.User.GetProperty got = null;
                global::WebApi.Caller.api_user_get_property(user, r => got = r);
                Assert.True(Startup.LoginHostTests.pump(() => got != null));
                Assert.Contains(GameServer.Home.Title, got.Result.Titles);

                click(get<global::UI.UIButtonEx>(lpView, "titleBtn_"));
                global::Pages.Frame.HomeTop.ActressTitleWin.Body titles = null;
                Assert.True(Startup.LoginHostTests.pump(() => (titles = Object.FindObjectOfType<global::Pages.Frame.HomeTop.ActressTitleWin.Body>()) != null
                    && get<RectTransform>(titles, "rowRoot_").childCount == 1));
                // The title window's only row must not use the not-reached colour, so the title
                // shows as reached.
                Assert.NotEqual(get<Color>(titles, "notReachedColor_"), get<RectTransform>(titles, "rowRoot_").GetChild(0).GetComponent<global::UI.UITextEx>().color);
            });
        }

        [Fact]
        public void ChangeFocusesTheOtherCharacterWhoseScenarioListTheScenarioButtonOpens()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                var menu = home(server);
                click(get<global::UI.UIButtonEx>(get<Menu.TopHeader.Root>(menu, "topHeader_"), "dressBtn_"));
                click(dressMenu(menu, "changeBtn_"));
                // The second character's actress's folder, then her character.
                var second = StrId.cnv(GameServer.Server.SecondId);
                // The actress's folder is touched first, and only then does her character's simple
                // row appear for the second touch.
                touch<global::Common.CatalogHolder.ElemFld>(e => e.Info?.id == StrId.cnv(GameServer.Server.SecondActressId));
                touch<global::Common.CatalogHolder.ElemSmpl>(e => e.Info?.id == second);
                var body = get<global::Common.UI.BtmCatHolder.Handler>(menu, "catSelecter_").Body;
                Assert.True(Startup.LoginHostTests.pump(() => get<global::UI.UIButtonEx>(body, "submitBtn_").interactable));
                click(get<global::UI.UIButtonEx>(body, "submitBtn_"));
                var player = global::Scenario.Home.HomeStageManager.InstanceOrNull.HomePlayer;
                // After submit the stage moves its focus, and operation is allowed again only once
                // the second character is in place.
                Assert.True(Startup.LoginHostTests.pump(() => player.getFocusCbaseId() == second && player.isAllowOperation()));

                click(dressMenu(menu, "scenarioBtn_"));
                global::Pages.Frame.ArmamentTop.SubPages.ScenarioList.Main list = null;
                Assert.True(Startup.LoginHostTests.pump(() => (list = Object.FindObjectOfType<global::Pages.Frame.ArmamentTop.SubPages.ScenarioList.Main>()) != null
                    && server.Calls.Contains("api/v2/scenario/get_list")));
                // The scenario list was opened for the focused character, not for the starter.
                Assert.Equal(second, get<uint>(list, "charaId_"));
                // It lists her own scenario.
                System.Collections.Generic.List<global::Pages.Frame.ArmamentTop.SubPages.ScenarioList.Main.ComuScenario> rows = null;
                Assert.True(Startup.LoginHostTests.pump(() => (rows = get<System.Collections.Generic.List<global::Pages.Frame.ArmamentTop.SubPages.ScenarioList.Main.ComuScenario>>(list, "scenarioList_")) != null));
                // Single also fails if the character has more than one scenario or none.
                Assert.Equal(StrId.cnv(GameServer.Tables.SecondScenarioId), rows.Single().scenarioUId);
            });
        }

        [Fact]
        public void TheHeadersBannerButtonShowsTheHomeTopsBannerOnTheStage()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                var menu = home(server);
                // GetComponentInChildren with true includes inactive objects, which is needed
                // because the banner starts inactive.
                var banner = global::Scenario.Home.HomeStageManager.InstanceOrNull.HomePlayer.TheaterStage.GetComponentInChildren<global::Scenario.Home.Banner>(true);
                Assert.False(banner.gameObject.activeSelf);
                click(get<global::UI.UIButtonEx>(get<Menu.TopHeader.Root>(menu, "topHeader_"), "bannerBtn_"));
                Assert.True(Startup.LoginHostTests.pump(() => banner.gameObject.activeSelf));
                // A main texture on its material shows that the banner's image was loaded and not
                // only switched on.
                Assert.NotNull(banner.GetComponent<Renderer>().material.mainTexture);
            });
        }
    }
}
