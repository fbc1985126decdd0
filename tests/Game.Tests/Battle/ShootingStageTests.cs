using System.Reflection;
using Shooting.Unit.Character;
using UnityEngine;
using Xunit;

namespace Game.Tests.Battle
{
    // The shooting minigame (stage types 100 and up): from its title through one timed play to its result.
    // The test builds what the "Shooting" prefab holds; the frames run the game's own loop.
    [Collection("EngineLoop")]
    public class ShootingStageTests
    {
        static void Set(object o, string field, object value)
        {
            FieldInfo f = null;
            for (var t = o.GetType(); f == null && t != null; t = t.BaseType) f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            f.SetValue(o, value);
        }

        static T Child<T>(GameObject parent, string name) where T : Component
        {
            var go = typeof(T) == typeof(global::Shooting.ExitBtn) ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
            go.transform.SetParent(parent.transform);
            return go.AddComponent<T>();
        }

        static T Pool<T>(GameObject parent, string name) where T : Component
        {
            var pool = Child<T>(parent, name);
            Set(pool, "mat_", new Material((Shader)null));
            Set(pool, "maxNum_", 16);
            return pool;
        }

        static global::UI.NumericText.Root Number(GameObject parent, string name)
        {
            var root = Child<global::UI.NumericText.Root>(parent, name);
            Set(root, "text_", root.gameObject.AddComponent<UnityEngine.UI.Text>());
            return root;
        }

        static T Model<T>(string name) where T : ScriptableObject
        {
            var m = ScriptableObject.CreateInstance<T>();
            m.name = name;
            Set(m, "sprite_", Sprite.Create(new Texture2D(16, 16), new Rect(0, 0, 16, 16), new Vector2(0.5f, 0.5f)));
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
        static Scene Build(float gameTime)
        {
            var enemy = Model<ModelInfoEnemy>("enemy");
            enemy.life = 2;
            enemy.score = 300;
            enemy.speed = 1.0f;
            var pattern = new GameObject("line").AddComponent<global::Shooting.PatternBase>();
            Set(pattern, "enemies_", new[] { enemy });
            var wave = ScriptableObject.CreateInstance<global::Shooting.WaveFlowData>();
            wave.commandData = new[] { new global::Shooting.WaveCommandData { timer = 0.5f, waveName = "line", pos = new Vector3(0, 8, 0) } };

            var root = new GameObject("Shooting");
            root.SetActive(false);
            var s = new Scene();
            s.shooting = root.AddComponent<global::Shooting.Shooting>();
            var display = Child<global::Shooting.Display.Manager>(root, "display");
            var cam = Child<Camera>(display.gameObject, "camera");
            cam.orthographicSize = 10.0f;
            Set(display, "mainCamera_", cam);

            s.game = Child<global::Shooting.GameManager>(root, "game");
            var go = s.game.gameObject;
            s.score = Child<global::Shooting.ScoreManager>(go, "score");
            Set(s.score, "scoreLabel_", Number(go, "scoreText").gameObject.AddComponent<global::UI.NumericText.CountUpFx>());
            s.time = Child<global::Shooting.TimeManager>(go, "time");
            Set(s.time, "minLabel_", Number(go, "min"));
            Set(s.time, "secLabel_", Number(go, "sec"));
            var bg = Child<global::Shooting.Background.Root>(go, "bg");
            Set(bg, "layers_", new global::Shooting.Background.Layer[0]);
            Set(s.game, "bg_", bg);
            Set(s.game, "enemies_", Pool<Manager>(go, "enemies"));
            Set(s.game, "shots_", Pool<Manager>(go, "shots"));
            Set(s.game, "enemyShots_", Pool<Manager>(go, "enemyShots"));
            Set(s.game, "items_", Pool<global::Shooting.Item.Manager>(go, "items"));
            Set(s.game, "fx_", Pool<global::Shooting.FxParticle>(go, "fx"));
            Set(s.game, "score_", s.score);
            Set(s.game, "time_", s.time);
            Set(s.game, "wave_", wave);
            Set(s.game, "patterns_", new[] { pattern });
            Set(s.game, "playerModel_", Model<ModelInfo>("player"));
            Set(s.game, "shotModel_", Model<ModelInfo>("shot"));
            Set(s.game, "gameTime_", gameTime);

            var title = Child<global::Shooting.Title>(root, "title");
            s.title = title.gameObject;
            var result = Child<global::Shooting.Result>(root, "result");
            Set(result, "animator_", result.gameObject.AddComponent<Animator>());
            Set(result, "scoreLabel_", Number(result.gameObject, "score").gameObject.AddComponent<global::UI.NumericText.CountUpFx>());
            Set(result, "highScoreLabel_", Number(result.gameObject, "highScore").gameObject.AddComponent<global::UI.NumericText.CountUpFx>());
            s.result = result.gameObject;

            Set(s.shooting, "displayManager_", display);
            Set(s.shooting, "gameManager_", s.game);
            Set(s.shooting, "title_", title);
            Set(s.shooting, "result_", result);
            Set(s.shooting, "exitBtn_", Child<global::Shooting.ExitBtn>(root, "exit"));
            root.SetActive(true);
            return s;
        }

        static void Tap()
        {
            UnityEngine.Input.Click(new Vector2(300, 400));
            for (int i = 0; i < 3; ++i) EngineLoop.Frame();
        }

        static Scene Begin(float gameTime)
        {
            EngineLoop.Reset();
            var s = Build(gameTime);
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
    }
}
