// The host's part for the minigame stages (Game.phaseMiniGame): the shooting stage's prefab ("Shooting" in its bundle
// sgm_0001) as the editor built it: its display and camera, the game with its score, time, background, pools and one
// wave (at 0.5 s an enemy of two lives enters straight above the ship), the title, the result and the exit button at the
// lower left. The shooting tests build it the same way.
using System;
using Shooting.Unit.Character;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Builds minigame stage hierarchies in code. Each stage method starts from StoryPrefab.built
    /// and hangs named children under it with the helpers at the bottom. Every part is passed to
    /// HomePrefab.set under a string name, so the parts are joined only through those strings, and
    /// a misspelt name is not caught by the compiler.
    /// </summary>
    public static class MiniGamePrefab
    {
        /// <summary>The shooting stage's prefab, its play lasting gameTime seconds.</summary>
        public static GameObject Shooting(float gameTime)
        {
            // The wave's one enemy: model gives it a 16x16 sprite and its name, and then life 2,
            // score 300 and speed 1.0 are set here.
            var enemy = model<ModelInfoEnemy>("enemy");
            enemy.life = 2;
            enemy.score = 300;
            enemy.speed = 1.0f;
            var wave = ScriptableObject.CreateInstance<global::Shooting.WaveFlowData>();
            // The command's waveName "line" is the same string as the name of the pattern object
            // made just below.
            wave.commandData = new[] { new global::Shooting.WaveCommandData { timer = 0.5f, waveName = "line", pos = new Vector3(0, 8, 0) } };

            var root = StoryPrefab.built("Shooting", typeof(global::Shooting.Shooting));
            var pattern = child<global::Shooting.PatternBase>(root, "line");
            // The pattern gets this enemy model as its only entry.
            HomePrefab.set(pattern, "enemies_", new[] { enemy });
            var shooting = root.GetComponent<global::Shooting.Shooting>();
            var display = child<global::Shooting.Display.Manager>(root, "display");
            var cam = child<Camera>(display.gameObject, "camera");
            // orthographicSize is half the view's height in world units, so this camera sees 20
            // units top to bottom, y from -10 to 10 around its centre.
            cam.orthographicSize = 10.0f;
            HomePrefab.set(display, "mainCamera_", cam);

            var game = child<global::Shooting.GameManager>(root, "game");
            var go = game.gameObject;
            var score = child<global::Shooting.ScoreManager>(go, "score");
            // number makes a NumericText.Root with a Text; a CountUpFx is added on that same
            // object, and the CountUpFx is what the score gets.
            HomePrefab.set(score, "scoreLabel_", number(go, "scoreText").gameObject.AddComponent<UI.NumericText.CountUpFx>());
            var time = child<global::Shooting.TimeManager>(go, "time");
            HomePrefab.set(time, "minLabel_", number(go, "min"));
            HomePrefab.set(time, "secLabel_", number(go, "sec"));
            var bg = child<global::Shooting.Background.Root>(go, "bg");
            // The background is given an empty layer array, so it has no layers.
            HomePrefab.set(bg, "layers_", new global::Shooting.Background.Layer[0]);
            HomePrefab.set(game, "bg_", bg);
            // The three character pools all use the Manager component; items and fx use their own
            // types.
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
            // gameTime is the method's only argument and reaches the game unchanged.
            HomePrefab.set(game, "gameTime_", gameTime);

            // The title and the result take a tap anywhere: each covers the screen.
            var title = screen<global::Shooting.Title>(root, "title");
            var result = screen<global::Shooting.Result>(root, "result");
            // The Animator is added with no controller.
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

        /// <summary>
        /// The defense stage's prefab ("Defense" in its bundle sgm_0002): its assets (an enemy of one life, scoring 100, whose
        /// body falls on the city below it; the blast, the ammunition and the gauge), one wave of that enemy, the game with its
        /// score, gunner, city, spawner, blasts, input and screens, the title covering the screen, the exit button at the lower left.
        /// </summary>
        public static GameObject Defense()
        {
            var data = ScriptableObject.CreateInstance<global::Defense.EnemyData>();
            // The same string "ene_001_01" names the enemy object built just below.
            data.enemyId = "ene_001_01";
            data.hp = 1;
            data.score = 100;
            data.speed = 10.0f;
            data.blastSequence = ScriptableObject.CreateInstance<global::Defense.BlastSequence>();
            // The blast sequence holds one step with one default BlastDisp.
            data.blastSequence.items = new[] { new global::Defense.BlastSequence.Item { infos = new[] { new global::Defense.BlastSequence.BlastDisp() } } };
            var enemy = StoryPrefab.built("ene_001_01").AddComponent<global::Defense.Enemy>();
            enemy.data = data;
            var body = child<SphereCollider>(enemy.gameObject, "body");
            // A Rigidbody added this way uses gravity, so the body falls; its sphere of radius 20
            // is what meets the city's box collider.
            body.radius = 20f;
            body.gameObject.AddComponent<MeshRenderer>();
            body.gameObject.AddComponent<Rigidbody>();
            var assets = ScriptableObject.CreateInstance<global::Defense.AssetData>();
            // The enemy object comes first, then the blast, ammunition and gauge objects.
            assets.resources = new UnityEngine.Object[] { enemy.gameObject, StoryPrefab.built("blast", typeof(global::Defense.BlastInfo)),
                StoryPrefab.built("ammo", typeof(MeshRenderer)), StoryPrefab.built("gauge", typeof(MeshRenderer)) };
            var wave = ScriptableObject.CreateInstance<global::Defense.WaveData>();
            wave.lineData_ = new[] { new global::Defense.WaveData.Line(new[] { "0", "0", "0", "0", "300" }) };
            var stage = ScriptableObject.CreateInstance<global::Defense.StageData>();
            // The stage holds this single wave and one clear message.
            stage.waveList_ = new[] { wave };
            stage.clearMessage_ = new[] { "CLEAR" };

            var root = StoryPrefab.built("Defense", typeof(global::Defense.Defense));
            var defense = root.GetComponent<global::Defense.Defense>();
            var game = child<global::Defense.GameManager>(root, "game");
            var go = game.gameObject;
            var score = child<global::Defense.ScoreManager>(go, "score");
            HomePrefab.set(score, "uiScore_", number(go, "scoreText"));
            HomePrefab.set(score, "uiHighScore_", number(go, "highScoreText"));
            var gunner = child<global::Defense.Gunner>(go, "gunner");
            // The gunner sits at x -200, left of the city's box, at the city's height of -40.
            gunner.transform.position = new Vector3(-200, -40, 0);
            HomePrefab.set(gunner, "renderer_", gunner.gameObject.AddComponent<SpriteRenderer>());
            HomePrefab.set(gunner, "collider_", gunner.gameObject.AddComponent<BoxCollider>());
            HomePrefab.set(gunner, "allow_", new GameObject("allow"));
            // The city below the spawner, in the enemy's way.
            var city = child<global::Defense.City>(go, "city");
            city.transform.position = new Vector3(0, -40, 0);
            var ground = city.gameObject.AddComponent<BoxCollider>();
            // Centred at (0, -40, 0), a 300x40x100 box spans x from -150 to 150 and y from -60 to
            // -20.
            ground.size = new Vector3(300, 40, 100);
            HomePrefab.set(city, "collider_", ground);
            var bullets = child<global::Defense.BulletManager>(go, "bullets");
            HomePrefab.set(bullets, "gunners_", new[] { gunner });
            // The bullet manager receives the gunner and the city in one-element arrays.
            HomePrefab.set(bullets, "cities_", new[] { city });
            var spawner = child<global::Defense.EnemySpawner>(go, "spawner");
            var blasts = child<global::Defense.BlastWindManager>(go, "blasts");
            var input = child<global::Defense.InputManager>(go, "input");
            // The input's camera is a fresh child with default settings.
            HomePrefab.set(input, "camera_", child<Camera>(go, "camera"));

            var ui = child<global::Defense.GameUI>(go, "ui");
            HomePrefab.set(ui, "comboRoot_", new GameObject("combo"));
            HomePrefab.set(ui, "gameover_", child<UnityEngine.UI.Text>(ui.gameObject, "gameover"));
            HomePrefab.set(ui, "waveStart_", child<UnityEngine.UI.Text>(ui.gameObject, "waveStart"));
            var clear = child<global::Defense.WaveClear>(ui.gameObject, "waveClear");
            HomePrefab.set(clear, "title_", child<UnityEngine.UI.Text>(clear.gameObject, "title"));
            HomePrefab.set(clear, "rate_", child<UnityEngine.UI.Text>(clear.gameObject, "rate"));
            HomePrefab.set(clear, "point", number(clear.gameObject, "point"));
            HomePrefab.set(clear, "message_", child<UnityEngine.UI.Text>(clear.gameObject, "message"));
            HomePrefab.set(clear, "waitTime_", 1.0f);
            var result = screen<global::Defense.Result>(ui.gameObject, "result");
            HomePrefab.set(result, "uiScore_", number(result.gameObject, "score"));
            HomePrefab.set(result, "uiHighScore_", number(result.gameObject, "highScore"));
            HomePrefab.set(result, "message_", child<UnityEngine.UI.Text>(result.gameObject, "message"));
            HomePrefab.set(ui, "waveClear_", clear);
            HomePrefab.set(ui, "result_", result);
            // Centre (50, 150) with size 80 covers y from 110 to 190, above the exit button's 10
            // to 90, so the two do not overlap.
            HomePrefab.set(ui, "quitBtn_", rect<global::Defense.ExitBtn>(ui.gameObject, "quit", new Vector2(50, 150), new Vector2(80, 80)));
            HomePrefab.set(game, "effectMan_", child<global::Defense.EffectManager>(go, "effects"));
            HomePrefab.set(game, "bulletMan_", bullets);
            HomePrefab.set(game, "blastMan_", blasts);
            HomePrefab.set(game, "missileMan_", child<global::Defense.MissileLine>(go, "missiles"));
            HomePrefab.set(game, "enemySpawner_", spawner);
            HomePrefab.set(game, "gameUI_", ui);
            HomePrefab.set(game, "scoreMan_", score);
            HomePrefab.set(game, "inputMan_", input);

            // Like the shooting title, this one covers the screen; it holds a TitleUI with a
            // message Text.
            var title = screen<global::Defense.Title>(root, "title");
            var titleUI = child<global::Defense.TitleUI>(title.gameObject, "titleUI");
            HomePrefab.set(titleUI, "message_", child<UnityEngine.UI.Text>(titleUI.gameObject, "message"));
            HomePrefab.set(title, "ui_", titleUI);
            HomePrefab.set(defense, "assetData_", assets);
            HomePrefab.set(defense, "gameManager_", game);
            HomePrefab.set(defense, "scoreMan_", score);
            HomePrefab.set(defense, "title_", title);
            HomePrefab.set(defense, "exitBtn_", rect<global::Defense.ExitBtn>(root, "exit", new Vector2(50, 50), new Vector2(80, 80)));
            // The defense gets a list of one stage, the one built above.
            HomePrefab.set(defense, "stageList_", new[] { stage });
            return root;
        }

        /// <summary>
        /// Makes an empty object of that name under parent and returns the T component added to it.
        /// SetParent keeps world position, and a new object starts at the world origin, so the
        /// child stays at the origin whatever the parent's position.
        /// </summary>
        internal static T child<T>(GameObject parent, string name) where T : Component
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform);
            return go.AddComponent<T>();
        }

        // A part on a RectTransform of that size, centred there on the screen.
        internal static T rect<T>(GameObject parent, string name, Vector2 centre, Vector2 size) where T : Component
        {
            // A new RectTransform has both anchors at its centre, so sizeDelta is the full size
            // here.
            var rect = new GameObject(name, typeof(RectTransform)).GetComponent<RectTransform>();
            rect.SetParent(parent.transform);
            rect.sizeDelta = size;
            // position is set after parenting and in world space, so the parent's position does
            // not shift the centre.
            rect.position = centre;
            return rect.gameObject.AddComponent<T>();
        }

        internal static T screen<T>(GameObject parent, string name) where T : Component
        {
            // Screen.width / 2 is integer division; a 1920x1080 screen gives centre (960, 540) and
            // size 1920x1080.
            return rect<T>(parent, name, new Vector2(Screen.width / 2, Screen.height / 2), new Vector2(Screen.width, Screen.height));
        }

        static UI.NumericText.Root number(GameObject parent, string name)
        {
            // The Text is added on the Root's own object and handed to it as text_.
            var root = child<UI.NumericText.Root>(parent, name);
            HomePrefab.set(root, "text_", root.gameObject.AddComponent<UnityEngine.UI.Text>());
            return root;
        }

        static T pool<T>(GameObject parent, string name) where T : Component
        {
            var pool = child<T>(parent, name);
            // Each pool gets its own new material and maxNum_ 16.
            HomePrefab.set(pool, "mat_", new Material((Shader)null));
            HomePrefab.set(pool, "maxNum_", 16);
            return pool;
        }

        static T model<T>(string name) where T : ScriptableObject
        {
            var m = ScriptableObject.CreateInstance<T>();
            m.name = name;
            // Every model gets a new 16x16 texture as a sprite that covers all of it, with the
            // pivot at its centre.
            HomePrefab.set(m, "sprite_", Sprite.Create(new Texture2D(16, 16), new Rect(0, 0, 16, 16), new Vector2(0.5f, 0.5f)));
            return m;
        }
    }
}
