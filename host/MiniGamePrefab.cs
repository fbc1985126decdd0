// The host's part for the minigame stages (Game.phaseMiniGame): the shooting stage's prefab ("Shooting" in its bundle
// sgm_0001) as the editor built it: its display and camera, the game with its score, time, background, pools and one
// wave (at 0.5 s an enemy of two lives enters straight above the ship), the title, the result and the exit button at the
// lower left. The shooting tests build it the same way.
using System;
using Shooting.Unit.Character;
using UnityEngine;

namespace Host
{
    public static class MiniGamePrefab
    {
        /// <summary>The shooting stage's prefab, its play lasting gameTime seconds.</summary>
        public static GameObject Shooting(float gameTime)
        {
            var enemy = model<ModelInfoEnemy>("enemy");
            enemy.life = 2;
            enemy.score = 300;
            enemy.speed = 1.0f;
            var wave = ScriptableObject.CreateInstance<global::Shooting.WaveFlowData>();
            wave.commandData = new[] { new global::Shooting.WaveCommandData { timer = 0.5f, waveName = "line", pos = new Vector3(0, 8, 0) } };

            var root = StoryPrefab.built("Shooting", typeof(global::Shooting.Shooting));
            var pattern = child<global::Shooting.PatternBase>(root, "line");
            HomePrefab.set(pattern, "enemies_", new[] { enemy });
            var shooting = root.GetComponent<global::Shooting.Shooting>();
            var display = child<global::Shooting.Display.Manager>(root, "display");
            var cam = child<Camera>(display.gameObject, "camera");
            cam.orthographicSize = 10.0f;
            HomePrefab.set(display, "mainCamera_", cam);

            var game = child<global::Shooting.GameManager>(root, "game");
            var go = game.gameObject;
            var score = child<global::Shooting.ScoreManager>(go, "score");
            HomePrefab.set(score, "scoreLabel_", number(go, "scoreText").gameObject.AddComponent<UI.NumericText.CountUpFx>());
            var time = child<global::Shooting.TimeManager>(go, "time");
            HomePrefab.set(time, "minLabel_", number(go, "min"));
            HomePrefab.set(time, "secLabel_", number(go, "sec"));
            var bg = child<global::Shooting.Background.Root>(go, "bg");
            HomePrefab.set(bg, "layers_", new global::Shooting.Background.Layer[0]);
            HomePrefab.set(game, "bg_", bg);
            HomePrefab.set(game, "enemies_", pool<Manager>(go, "enemies"));
            HomePrefab.set(game, "shots_", pool<Manager>(go, "shots"));
            HomePrefab.set(game, "enemyShots_", pool<Manager>(go, "enemyShots"));
            HomePrefab.set(game, "items_", pool<global::Shooting.Item.Manager>(go, "items"));
            HomePrefab.set(game, "fx_", pool<global::Shooting.FxParticle>(go, "fx"));
            HomePrefab.set(game, "score_", score);
            HomePrefab.set(game, "time_", time);
            HomePrefab.set(game, "wave_", wave);
            HomePrefab.set(game, "patterns_", new[] { pattern });
            HomePrefab.set(game, "playerModel_", model<ModelInfo>("player"));
            HomePrefab.set(game, "shotModel_", model<ModelInfo>("shot"));
            HomePrefab.set(game, "gameTime_", gameTime);

            // The title and the result take a tap anywhere: each covers the screen.
            var title = screen<global::Shooting.Title>(root, "title");
            var result = screen<global::Shooting.Result>(root, "result");
            HomePrefab.set(result, "animator_", result.gameObject.AddComponent<Animator>());
            HomePrefab.set(result, "scoreLabel_", number(result.gameObject, "score").gameObject.AddComponent<UI.NumericText.CountUpFx>());
            HomePrefab.set(result, "highScoreLabel_", number(result.gameObject, "highScore").gameObject.AddComponent<UI.NumericText.CountUpFx>());
            HomePrefab.set(shooting, "displayManager_", display);
            HomePrefab.set(shooting, "gameManager_", game);
            HomePrefab.set(shooting, "title_", title);
            HomePrefab.set(shooting, "result_", result);
            // The exit button at the lower left, clear of the taps on the title and the result.
            var exit = rect<global::Shooting.ExitBtn>(root, "exit", new Vector2(50, 50), new Vector2(80, 80));
            HomePrefab.set(shooting, "exitBtn_", exit);
            return root;
        }

        static T child<T>(GameObject parent, string name) where T : Component
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform);
            return go.AddComponent<T>();
        }

        // A part on a RectTransform of that size, centred there on the screen.
        static T rect<T>(GameObject parent, string name, Vector2 centre, Vector2 size) where T : Component
        {
            var rect = new GameObject(name, typeof(RectTransform)).GetComponent<RectTransform>();
            rect.SetParent(parent.transform);
            rect.sizeDelta = size;
            rect.position = centre;
            return rect.gameObject.AddComponent<T>();
        }

        static T screen<T>(GameObject parent, string name) where T : Component
        {
            return rect<T>(parent, name, new Vector2(Screen.width / 2, Screen.height / 2), new Vector2(Screen.width, Screen.height));
        }

        static UI.NumericText.Root number(GameObject parent, string name)
        {
            var root = child<UI.NumericText.Root>(parent, name);
            HomePrefab.set(root, "text_", root.gameObject.AddComponent<UnityEngine.UI.Text>());
            return root;
        }

        static T pool<T>(GameObject parent, string name) where T : Component
        {
            var pool = child<T>(parent, name);
            HomePrefab.set(pool, "mat_", new Material((Shader)null));
            HomePrefab.set(pool, "maxNum_", 16);
            return pool;
        }

        static T model<T>(string name) where T : ScriptableObject
        {
            var m = ScriptableObject.CreateInstance<T>();
            m.name = name;
            HomePrefab.set(m, "sprite_", Sprite.Create(new Texture2D(16, 16), new Rect(0, 0, 16, 16), new Vector2(0.5f, 0.5f)));
            return m;
        }
    }
}
