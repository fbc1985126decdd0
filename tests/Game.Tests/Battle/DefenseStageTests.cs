using UnityEngine;
using Xunit;
using static Game.Tests.Battle.SceneWiring;
using static Game.Tests.Common.Wiring;

namespace Game.Tests.Battle
{
    // The defense minigame (stage type 200) from its title through one wave to its result and back.
    // The test does the engine's part: it builds the scene the prefab holds and reports the collisions.
    [Collection("EngineLoop")]
    public class DefenseStageTests
    {

        class Scene
        {
            public global::Defense.Defense defense;
            public global::Defense.GameManager game;
            public global::Defense.EnemySpawner spawner;
            public global::Defense.ScoreManager score;
            public global::Defense.BlastWindManager blasts;
            public global::Defense.City city;
            public GameObject title;
            public GameObject waveClear;
        }

        static int requested_, ended_;

        // The stage as Game.phaseMiniGame starts it (Defense.create), from the host's prefab in its bundle.
        static Scene Build()
        {
            Configs.initialize(new Config.ConfigsParameters());
            KeepBundle("sgm_0002", false, Host.MiniGamePrefab.Defense());
            requested_ = ended_ = 0;
            global::Defense.Defense.create(() => ended_++, () => requested_++);
            Assert.True(EngineLoop.RunUntil(() => global::Defense.Defense.Instance != null, 30));
            var d = global::Defense.Defense.Instance;
            return new Scene
            {
                defense = d,
                game = d.GetComponentInChildren<global::Defense.GameManager>(true),
                spawner = d.GetComponentInChildren<global::Defense.EnemySpawner>(true),
                score = d.GetComponentInChildren<global::Defense.ScoreManager>(true),
                blasts = d.GetComponentInChildren<global::Defense.BlastWindManager>(true),
                city = d.GetComponentInChildren<global::Defense.City>(true),
                title = d.GetComponentInChildren<global::Defense.Title>(true).gameObject,
                waveClear = d.GetComponentInChildren<global::Defense.WaveClear>(true).gameObject,
            };
        }

        static Collider Enemy(Scene s)
        {
            return s.spawner.transform.GetChild(0).GetComponentInChildren<Collider>();
        }

        static Scene StartWave()
        {
            EngineLoop.Reset();
            var s = Build();
            EngineLoop.Frame();
            Assert.True(s.title.activeSelf);

            // A tap on the title starts the stage; the wave's one line spawns its enemy.
            Tap();
            Assert.False(s.title.activeSelf);
            Assert.True(EngineLoop.RunUntil(() => s.spawner.EnemyCount == 1, 30));
            Assert.True(s.game.isRunning);
            EngineLoop.Frame();
            return s;
        }

        [Fact]
        public void AnEnemyOnTheLastCityEndsTheStageWithoutABonus()
        {
            // The enemy falls on the city below it.
            var s = StartWave();
            Assert.True(EngineLoop.RunUntil(() => s.city.isBreak, 900));
            bool cleared = false;
            Assert.True(EngineLoop.RunUntil(() => { cleared |= s.waveClear.activeSelf; return s.game.isGameOver; }, 300));
            Assert.False(cleared);
            Assert.Equal(0, s.score.Score);
        }

        [Fact]
        public void OneWaveFromTheTitleToTheResultAndBack()
        {
            var s = StartWave();

            // A player's shot hits the enemy: it dies at combo 1 and bursts into a blast.
            var shot = new GameObject("shot");
            shot.transform.position = Enemy(s).transform.position;
            shot.AddComponent<global::Defense.BlastInfo>().groupId = s.game.createObjectId();
            shot.AddComponent<SphereCollider>();
            EngineLoop.Frame();
            Assert.Equal(100, s.score.Score);
            Assert.True(EngineLoop.RunUntil(() => s.blasts.BlastCount == 1, 30));

            // With no enemy and no blast left the wave is cleared: the surviving city adds its bonus,
            // and as it was the last wave the result shows; a tap there leaves for the title.
            Assert.True(EngineLoop.RunUntil(() => s.game.isGameOver, 300));
            Assert.Equal(0, s.spawner.EnemyCount);
            Assert.False(s.waveClear.activeSelf);
            Assert.Equal(1100, s.score.Score);
            EngineLoop.RunUntil(() => false, 30);
            Tap();
            Assert.True(EngineLoop.RunUntil(() => s.title.activeSelf, 10));
        }

        [Fact]
        public void TheExitButtonLeavesTheStage()
        {
            EngineLoop.Reset();
            var s = Build();
            EngineLoop.Frame();
            UnityEngine.Input.Click(new Vector2(50, 50));
            for (int i = 0; i < 3; ++i) EngineLoop.Frame();
            Assert.True(s.defense == null);
            Assert.Equal(1, requested_);
            Assert.Equal(1, ended_);
        }
    }
}
