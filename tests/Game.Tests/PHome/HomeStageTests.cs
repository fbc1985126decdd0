using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Common.Wiring;
using FramePageTests = Game.Tests.Pages.FramePageTests;
using Menu = global::Pages.Frame.HomeTop.Menu;

namespace Game.Tests.PHome
{
    // The home stage as the home page plays it: the host's plain home script (read locally) places the account's first
    // party character on the stage and focuses on it; the dress menu then acts on that character, with the server stand-in.
    [Collection("Engine")]
    public class HomeStageTests : System.IDisposable
    {
        readonly string root_ = Path.Combine(Path.GetTempPath(), "home-" + System.Guid.NewGuid().ToString("N"));
        readonly string oldDataDir_ = System.Environment.GetEnvironmentVariable("UNITY_DATA_DIR");
        Configs.LoadTarget scriptTarget_;

        public void Dispose()
        {
            global::Scenario.Home.HomeStageManager.InstanceOrNull?.destroy();
            EngineLoop.Reset();
            Configs.setLoadTargets(Configs.AssetLoadTarget, Configs.TableLoadTarget, scriptTarget_);
            System.Environment.SetEnvironmentVariable("UNITY_DATA_DIR", oldDataDir_);
            foreach (var link in new[] { "persistent", "cache", "StreamingAssets" }) Directory.Delete(Path.Combine(root_, "a", "b", link));
            Directory.Delete(root_, true);
        }

        // The home page of an account holding the starter, its stage played with the character focused and ready.
        Menu.Root home(GameServer.Server server)
        {
            server.Party.Add(GameServer.Server.Starter());
            // The scripts lie where a local build reads them, with the data folder (and the built-in tables in it) two levels down.
            Scenario.ScenarioPlayerTests.moveDataFolder(root_);
            GameServer.Tables.WriteBuiltIn();
            scriptTarget_ = Configs.ScriptLoadTarget;
            Configs.setLoadTargets(Configs.AssetLoadTarget, Configs.TableLoadTarget, Configs.LoadTarget.Local);
            Host.HomeTopPrefab.Provide();
            Host.StoryPrefab.Battle();
            // Game sits on the canvas (the host's Game is a UI object), where the category selector lays out its rows.
            FramePageTests.prefab(typeof(Foreground).Assembly.GetType("Game")).GetComponent<Canvas>();
            var page = FramePageTests.openHome(server);
            Assert.True(Startup.LoginHostTests.pump(() => global::Scenario.Home.HomeStageManager.InstanceOrNull?.HomePlayer.isAllowOperation() == true));
            Assert.Equal(StrId.cnv(GameServer.Server.StarterId), global::Scenario.Home.HomeStageManager.InstanceOrNull.HomePlayer.getFocusCbaseId());
            return page.MenuRoot;
        }

        static void click(Component c)
        {
            Assert.True(ScreenView.Click(ScreenView.PathOf(c.transform)));
        }

        [Fact]
        public void TheDressMenuPutsTheFocusedCharacterInItsOtherCostume()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                var menu = home(server);
                click(get<global::UI.UIButtonEx>(get<Menu.TopHeader.Root>(menu, "topHeader_"), "dressBtn_"));
                click(get<global::UI.UIButtonEx>(get<Menu.DressMenu>(menu, "dressMenu_"), "dressBtn_"));

                // The selector lists the starter's two costumes; the other one is put on and kept.
                var costume = StrId.cnv(GameServer.Home.Costume2);
                global::Common.CatalogHolder.ElemDtl row = null;
                Assert.True(Startup.LoginHostTests.pump(() => (row = Object.FindObjectsOfType<global::Common.CatalogHolder.ElemDtl>().FirstOrDefault(e => e.Info?.id == costume)) != null));
                EngineLoop.Frame();
                Assert.True(ScreenView.Touch(ScreenView.PathOf(row.transform)));
                var body = get<global::Common.UI.BtmCatHolder.Handler>(menu, "catSelecter_").Body;
                Assert.True(Startup.LoginHostTests.pump(() => get<global::UI.UIButtonEx>(body, "submitBtn_").interactable
                    && UserStatus.Instance.characterList[StrId.cnv(GameServer.Server.StarterId)].CostumeId == costume));
                click(get<global::UI.UIButtonEx>(body, "submitBtn_"));
                Assert.True(Startup.LoginHostTests.pump(() => GameServer.Home.Costume2.Equals(((System.Collections.Generic.Dictionary<string, object>)server.Party[0]["unit"])["costume_id"])));
            });
        }
    }
}
