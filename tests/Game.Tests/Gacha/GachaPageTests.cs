using System.Linq;
using UnityEngine;
using Xunit;
using Menu = global::Pages.Frame.GachaTop.SubPages.Menu.Main;
using Movie = global::Pages.Frame.GachaTop.SubPages.Movie.Main;

namespace Game.Tests.Gacha
{
    // The gacha page's machine as a new account draws from it, in its free gems, from home (through the host's prefab data).
    [Collection("Engine")]
    public class GachaPageTests
    {
        internal const string Root = "Game/safeAreaRect_/PageRoot/Pages_FramePage(Clone)/Pages_Frame_GachaTopPage(Clone)/Pages_Frame_GachaTop_MainPage(Clone)/subPageRoot_",
            Footer = Root + "/GachaSubPageGachaView(Clone)/catRtHdl_/root_/" + Host.GachaPrefab.Vcr + "(Clone)/footer",
            Yes = "Game/safeAreaRect_/PageRoot/FramePage(Clone)/windowRoot_/SimpleWindow(Clone)/contentRoot_/SimpleDialog(Clone)/btnBasePositive_(Clone)";

        static bool tap(string path) { return Startup.LoginSceneTests.tap(path); }

        [Fact]
        public void OneDrawIsPaidInGemsAndGivesItsPrizeAndTenDrawsTheGemsDoNotCoverAreRefused()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                server.Guest.GiveNewHoldings();
                Pages.HangerPageTests.home(server);
                Host.GachaPrefab.Provide();
                UI.FadingWindowTests.windows();
                global::Game.Tests.Pages.FramePageTests.tapMenu("btn_gacha");
                // The menu's banner, once the list is laid out.
                Assert.True(Startup.LoginHostTests.pump(() => Object.FindObjectOfType<Menu>()?.CurrentFadingState == global::Common.PageLayout.FadeIORootBase.FadingState.Shown));
                for (int i = 0; i < 30; i++) EngineLoop.Frame();
                Assert.True(tap(Root + "/GachaSubPageMenu(Clone)/holder_/elementPrefab_(Clone)_2"));
                Assert.True(tap(Footer + "/gemPlayBtn1_"));
                Assert.True(tap(Yes));
                Movie movie = null;
                Assert.True(Startup.LoginHostTests.pump(() => (movie = Object.FindObjectOfType<Movie>()) != null && movie.Result != null));
                // The result: one material; the account holds eleven and 300 gems fewer.
                Assert.Equal(new[] { StrId.cnv(GameServer.Server.MaterialId) }, movie.Result.prizes.Select(p => p.mainCat.cId));
                Assert.Equal(11, server.Guest.Items[GameServer.Server.MaterialId]);
                Assert.Equal(2700, UserStatus.Instance.resource.Gem);
                // Back on the machine, ten draws cost more than the 2700 gems left: the gem shop opens and nothing is drawn.
                Assert.True(tap(Root + "/GachaSubPageMovie(Clone)/skipBtn_"));
                Assert.True(tap(Footer + "/gemPlayBtnBulk_"));
                Assert.True(Startup.LoginHostTests.pump(() => Object.FindObjectOfType<global::Common.GemShopWin.Body>() != null));
                Assert.Single(server.Calls, c => c == "api/v2/gacha3/lot");
                Assert.Equal(2700, server.Guest.Resource["gem"]);
            });
        }

        // A monitor that counts the taps on its background (the accessory and costume monitors open the item's details).
        class Monitor : global::Pages.Frame.GachaTop.SubPages.GachaView.MonitorUI.Base
        {
            internal int taps;
            void Update() { update(Time.deltaTime); }
            protected override void onTappedBg() { taps++; }
        }

        [Fact]
        public void ATapOnTheMonitorsBackgroundReachesTheMonitor()
        {
            EngineLoop.Reset();
            var go = new GameObject("monitor", typeof(RectTransform), typeof(Animator));
            go.SetActive(false);
            ((RectTransform)go.transform).sizeDelta = new Vector2(300f, 200f);
            var monitor = go.AddComponent<Monitor>();
            Common.Wiring.set(monitor, "bgPIC_", go.AddComponent<global::UI.UIGraphicPointerInsideChecker>());
            Common.Wiring.set(monitor, "rootAnim_", go.GetComponent<Animator>());
            Common.Wiring.set(monitor, "doorAnim_", go.GetComponent<Animator>());
            go.SetActive(true);
            EngineLoop.Frame();

            Assert.True(global::UnityEngine.UI.ScreenView.Touch("monitor"));
            Assert.True(EngineLoop.RunUntil(() => monitor.taps == 1, 30));
        }
    }
}
