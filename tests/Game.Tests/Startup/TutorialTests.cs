using UnityEngine;
using Xunit;
using Game.Tests.WebApi;

namespace Game.Tests.Startup
{
    // The tutorial as a new account plays it when the server starts it at the first step (the host's GAME_SERVER_TUTORIAL):
    // the game scene opens the tutorial page, which sends each step, plays the intro scenario, the first battle (the
    // tutorial's stage, started and ended on the server), the opening scenario, the second battle (its result page, whose
    // exit goes back to the tutorial page) and the ending scenario, and goes home at the chain's end.
    [Collection("EngineLoop")]
    public class TutorialTests
    {
        internal const string Result = "Game/safeAreaRect_/PageRoot/Pages_FramePage(Clone)/Pages_Frame_StageResultPage(Clone)/Pages_Frame_StageResult_BootupPage(Clone)/subPageRoot_/";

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
                // The battle's prefabs and the result's dialog (its texts' font, its fading frame), as the host gives them.
                Host.StoryPrefab.Prefabs();
                Pages.StoryScenarioTests.windows();
                Host.WindowPrefab.Provide();
                Battle.BattleRunTests.gameScene();

                Assert.True(CallerTests.pump(() => Object.FindObjectOfType<global::Pages.Frame.Tutorial.MainPage>() != null));
                Assert.True(CallerTests.pump(() => global::Battle.Instance != null && server.Calls.Contains("api/v2/tutorial/start_stage")));
                Assert.True(CallerTests.pump(() => global::Battle.Instance == null && Object.FindObjectOfType<global::Pages.Frame.Tutorial.MainPage>() != null));
                Assert.True(CallerTests.pump(() => server.Calls.FindAll(p => p == "api/v2/tutorial/end_stage").Count == 2));
                // The second battle's result: its next, its exit and the overflow dialog's OK (the account's energy is at its maximum).
                Assert.True(TitleJobsTests.tap(Result + "StageResultSubPageSingle(Clone)/nextButton_"));
                Assert.True(TitleJobsTests.tap(Result + "StageResultSubPageReward(Clone)/exitButton_"));
                Assert.True(TitleJobsTests.tap("Game/safeAreaRect_/PageRoot/FramePage(Clone)/windowRoot_/SimpleWindow(Clone)/contentRoot_/SimpleDialog(Clone)/btnBasePositive_(Clone)"));
                Assert.True(CallerTests.pump(() => Object.FindObjectOfType<global::Pages.Frame.HomeTopPage>() != null));
                // The first step, each scenario's end; each battle's end moved the step on the server.
                Assert.Equal(4, server.Calls.FindAll(p => p == "api/v2/user/set_tutorial_step").Count);
                Assert.Null(UserStatus.Instance.tutorialData.CurMainProg.Next);
            }
        }
    }
}
