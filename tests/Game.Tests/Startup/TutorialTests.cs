using UnityEngine;
using Xunit;
using Game.Tests.WebApi;

namespace Game.Tests.Startup
{
    // The tutorial as a new account plays it when the server starts it at the first step (the host's GAME_SERVER_TUTORIAL):
    // the game scene opens the tutorial page, which sends each step, plays the intro scenario, the first battle (the
    // tutorial's stage, started and ended on the server) and the opening scenario, and goes home at the chain's end.
    [Collection("EngineLoop")]
    public class TutorialTests
    {
        [Fact]
        public void ANewAccountPlaysTheTutorialToTheHomePage()
        {
            using (var run = new Battle.BattleRunTests())
            {
                var server = run.server_;
                server.Tutorial = true;
                var made = false;
                global::WebApi.Client.createQueue(c => c.createAccount(Configs.UniqueDeviceId, null, r => made = true));
                Assert.True(CallerTests.pump(() => made));
                Host.StoryPrefab.Scripts(run.root_);
                Battle.BattleRunTests.battlePrefabs();
                Battle.BattleRunTests.gameScene();

                Assert.True(CallerTests.pump(() => Object.FindObjectOfType<global::Pages.Frame.Tutorial.MainPage>() != null));
                Assert.True(CallerTests.pump(() => global::Battle.Instance != null && server.Calls.Contains("api/v2/tutorial/start_stage")));
                Assert.True(CallerTests.pump(() => global::Battle.Instance == null && Object.FindObjectOfType<global::Pages.Frame.Tutorial.MainPage>() != null));
                Assert.True(CallerTests.pump(() => Object.FindObjectOfType<global::Pages.Frame.HomeTopPage>() != null));
                // The first step, each scenario's end; the battle's end moved the step on the server.
                Assert.Equal(3, server.Calls.FindAll(p => p == "api/v2/user/set_tutorial_step").Count);
                Assert.Null(UserStatus.Instance.tutorialData.CurMainProg.Next);
            }
        }
    }
}
