using UnityEngine;
using Xunit;
using static Game.Tests.Battle.SceneWiring;
using static Game.Tests.Common.Wiring;

namespace Game.Tests.Battle
{
    // The shooting minigame (stage types 100 and up), started as Game.phaseMiniGame starts it (Shooting.create): from its
    // title through one timed play to its result, and out. The "Shooting" prefab is the host's, kept in its bundle; the
    // frames run the game's own loop.
    [Collection("EngineLoop")]
    public class ShootingStageTests
    {

        class Scene
        {
            public global::Shooting.Shooting shooting;
            public global::Shooting.GameManager game;
            public global::Shooting.ScoreManager score;
            public global::Shooting.TimeManager time;
            public GameObject title, result;
        }

        static int requested_, ended_;

        static Scene Begin(float gameTime)
        {
            EngineLoop.Reset();
            Configs.initialize(new Config.ConfigsParameters());
            KeepBundle("sgm_0001", false, Host.MiniGamePrefab.Shooting(gameTime));
            requested_ = ended_ = 0;
            global::Shooting.Shooting.create(() => ended_++, () => requested_++);
            Assert.True(EngineLoop.RunUntil(() => global::Shooting.Shooting.Instance != null, 30));
            var shooting = global::Shooting.Shooting.Instance;
            var s = new Scene
            {
                shooting = shooting,
                game = shooting.GameManager,
                score = shooting.GetComponentInChildren<global::Shooting.ScoreManager>(true),
                time = shooting.GetComponentInChildren<global::Shooting.TimeManager>(true),
                title = shooting.GetComponentInChildren<global::Shooting.Title>(true).gameObject,
                result = shooting.GetComponentInChildren<global::Shooting.Result>(true).gameObject,
            };
            EngineLoop.Frame();
            Assert.True(s.title.activeSelf);
            Tap();
            Assert.False(s.title.activeSelf);
            Assert.True(s.time.IsStarted);
            return s;
        }

        [Fact]
        public void OnePlayFromTheTitleToTheResult()
        {
            var s = Begin(4.0f);

            // The ship's shots take the falling enemy's two lives: it scores once, when the last goes.
            Assert.True(EngineLoop.RunUntil(() => s.score.Score > 0, 90));
            Assert.Equal(300u, s.score.Score);

            // The time runs out: the play ends with its score as the high score, and the result shows.
            Assert.True(EngineLoop.RunUntil(() => s.result.activeSelf, 150));
            Assert.True(s.time.IsTimeOver);
            Assert.True(global::Shooting.Shooting.isPlayed);
            Assert.Equal(300u, global::Shooting.Shooting.score);

            // A tap on the result plays again from a clean score.
            EngineLoop.Frame();
            Tap();
            Assert.False(s.result.activeSelf);
            Assert.Equal(0u, s.score.Score);
            Assert.True(s.time.IsStarted);
        }

        [Fact]
        public void APlayThatScoresNothingGoesBackToTheTitle()
        {
            // The time is over before the wave's enemy comes.
            var s = Begin(0.3f);
            Assert.True(EngineLoop.RunUntil(() => s.title.activeSelf, 30));
            Assert.False(s.result.activeSelf);
            Assert.Equal(0u, s.score.Score);
            Assert.True(global::Shooting.Shooting.isPlayed);
        }

        [Fact]
        public void TheExitButtonLeavesTheShooter()
        {
            var s = Begin(0.3f);
            Assert.True(EngineLoop.RunUntil(() => s.title.activeSelf, 30));
            UnityEngine.Input.Click(new Vector2(50, 50));
            for (int i = 0; i < 3; ++i) EngineLoop.Frame();
            // The stage reports the request to leave, then its end as it goes.
            Assert.True(s.shooting == null);
            Assert.Null(global::Shooting.Shooting.Instance);
            Assert.Equal(1, requested_);
            Assert.Equal(1, ended_);
        }
    }
}
