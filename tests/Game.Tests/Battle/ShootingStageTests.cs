using Shooting.Unit.Character;
using UnityEngine;
using Xunit;
using static Game.Tests.Battle.SceneWiring;
using static Game.Tests.Common.Wiring;

namespace Game.Tests.Battle
{
    // The shooting minigame (stage types 100 and up), started as Game.phaseMiniGame starts it (Shooting.create): from its
    // title through one timed play to its result, and out. The test builds what the "Shooting" prefab holds and keeps
    // it in its bundle; the frames run the game's own loop.
    [Collection("EngineLoop")]
    public class ShootingStageTests
    {

        static T Pool<T>(GameObject parent, string name) where T : Component
        {
            var pool = Child<T>(parent, name);
            set(pool, "mat_", new Material((Shader)null));
            set(pool, "maxNum_", 16);
            return pool;
        }

        static T Model<T>(string name) where T : ScriptableObject
        {
            var m = ScriptableObject.CreateInstance<T>();
            m.name = name;
            set(m, "sprite_", Sprite.Create(new Texture2D(16, 16), new Rect(0, 0, 16, 16), new Vector2(0.5f, 0.5f)));
            return m;
        }

        class Scene
        {
            public global::Shooting.Shooting shooting;
            public global::Shooting.GameManager game;
            public global::Shooting.ScoreManager score;
            public global::Shooting.TimeManager time;
            public GameObject title, result;
        }

        // One wave: at 0.5 s an enemy of 2 lives enters straight above the ship, which fires up the middle.
        static GameObject Build(float gameTime)
        {
            var enemy = Model<ModelInfoEnemy>("enemy");
            enemy.life = 2;
            enemy.score = 300;
            enemy.speed = 1.0f;
            var pattern = new GameObject("line").AddComponent<global::Shooting.PatternBase>();
            set(pattern, "enemies_", new[] { enemy });
            var wave = ScriptableObject.CreateInstance<global::Shooting.WaveFlowData>();
            wave.commandData = new[] { new global::Shooting.WaveCommandData { timer = 0.5f, waveName = "line", pos = new Vector3(0, 8, 0) } };

            var root = new GameObject("Shooting");
            root.SetActive(false);
            var s = new Scene();
            s.shooting = root.AddComponent<global::Shooting.Shooting>();
            var display = Child<global::Shooting.Display.Manager>(root, "display");
            var cam = Child<Camera>(display.gameObject, "camera");
            cam.orthographicSize = 10.0f;
            set(display, "mainCamera_", cam);

            s.game = Child<global::Shooting.GameManager>(root, "game");
            var go = s.game.gameObject;
            s.score = Child<global::Shooting.ScoreManager>(go, "score");
            set(s.score, "scoreLabel_", Number(go, "scoreText").gameObject.AddComponent<global::UI.NumericText.CountUpFx>());
            s.time = Child<global::Shooting.TimeManager>(go, "time");
            set(s.time, "minLabel_", Number(go, "min"));
            set(s.time, "secLabel_", Number(go, "sec"));
            var bg = Child<global::Shooting.Background.Root>(go, "bg");
            set(bg, "layers_", new global::Shooting.Background.Layer[0]);
            set(s.game, "bg_", bg);
            set(s.game, "enemies_", Pool<Manager>(go, "enemies"));
            set(s.game, "shots_", Pool<Manager>(go, "shots"));
            set(s.game, "enemyShots_", Pool<Manager>(go, "enemyShots"));
            set(s.game, "items_", Pool<global::Shooting.Item.Manager>(go, "items"));
            set(s.game, "fx_", Pool<global::Shooting.FxParticle>(go, "fx"));
            set(s.game, "score_", s.score);
            set(s.game, "time_", s.time);
            set(s.game, "wave_", wave);
            set(s.game, "patterns_", new[] { pattern });
            set(s.game, "playerModel_", Model<ModelInfo>("player"));
            set(s.game, "shotModel_", Model<ModelInfo>("shot"));
            set(s.game, "gameTime_", gameTime);

            var title = Child<global::Shooting.Title>(root, "title");
            s.title = title.gameObject;
            var result = Child<global::Shooting.Result>(root, "result");
            set(result, "animator_", result.gameObject.AddComponent<Animator>());
            set(result, "scoreLabel_", Number(result.gameObject, "score").gameObject.AddComponent<global::UI.NumericText.CountUpFx>());
            set(result, "highScoreLabel_", Number(result.gameObject, "highScore").gameObject.AddComponent<global::UI.NumericText.CountUpFx>());
            s.result = result.gameObject;

            set(s.shooting, "displayManager_", display);
            set(s.shooting, "gameManager_", s.game);
            set(s.shooting, "title_", title);
            set(s.shooting, "result_", result);
            // The exit button at the lower left, clear of the taps on the title and the result.
            var exit = Child<global::Shooting.ExitBtn>(root, "exit");
            var rect = (RectTransform)exit.transform;
            rect.sizeDelta = new Vector2(80, 80);
            rect.position = new Vector3(50, 50, 0);
            set(s.shooting, "exitBtn_", exit);
            return AsPrefab(root);
        }

        static int requested_, ended_;

        static Scene Begin(float gameTime)
        {
            EngineLoop.Reset();
            Configs.initialize(new Config.ConfigsParameters());
            KeepBundle("sgm_0001", false, Build(gameTime));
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
