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

        static Scene Build()
        {
            var lib = new GameObject("library");
            lib.SetActive(false);

            var data = ScriptableObject.CreateInstance<global::Defense.EnemyData>();
            data.enemyId = "ene_001_01";
            data.hp = 1;
            data.score = 100;
            data.speed = 10.0f;
            data.blastSequence = ScriptableObject.CreateInstance<global::Defense.BlastSequence>();
            data.blastSequence.items = new[] { new global::Defense.BlastSequence.Item { infos = new[] { new global::Defense.BlastSequence.BlastDisp() } } };
            var enemy = new GameObject("ene_001_01");
            enemy.transform.SetParent(lib.transform);
            enemy.AddComponent<global::Defense.Enemy>().data = data;
            var body = Child<SphereCollider>(enemy, "body");
            body.gameObject.AddComponent<MeshRenderer>();

            var blast = new GameObject("blast");
            blast.transform.SetParent(lib.transform);
            blast.AddComponent<global::Defense.BlastInfo>();
            var ammo = new GameObject("ammo");
            ammo.transform.SetParent(lib.transform);
            ammo.AddComponent<MeshRenderer>();
            var gauge = new GameObject("gauge");
            gauge.transform.SetParent(lib.transform);
            gauge.AddComponent<MeshRenderer>();

            var assets = ScriptableObject.CreateInstance<global::Defense.AssetData>();
            assets.resources = new Object[] { enemy, blast, ammo, gauge };

            var wave = ScriptableObject.CreateInstance<global::Defense.WaveData>();
            wave.lineData_ = new[] { new global::Defense.WaveData.Line(new[] { "0", "0", "0", "0", "10" }) };
            var stage = ScriptableObject.CreateInstance<global::Defense.StageData>();
            stage.waveList_ = new[] { wave };
            stage.clearMessage_ = new[] { "CLEAR" };

            var root = new GameObject("Defense");
            root.SetActive(false);
            var s = new Scene();
            s.defense = root.AddComponent<global::Defense.Defense>();
            s.game = Child<global::Defense.GameManager>(root, "game");
            var go = s.game.gameObject;

            s.score = Child<global::Defense.ScoreManager>(go, "score");
            set(s.score, "uiScore_", Number(go, "scoreText"));
            set(s.score, "uiHighScore_", Number(go, "highScoreText"));

            var gunner = Child<global::Defense.Gunner>(go, "gunner");
            set(gunner, "renderer_", gunner.gameObject.AddComponent<SpriteRenderer>());
            set(gunner, "collider_", gunner.gameObject.AddComponent<BoxCollider>());
            set(gunner, "allow_", new GameObject("allow"));
            s.city = Child<global::Defense.City>(go, "city");
            var bullets = Child<global::Defense.BulletManager>(go, "bullets");
            set(bullets, "gunners_", new[] { gunner });
            set(bullets, "cities_", new[] { s.city });

            s.spawner = Child<global::Defense.EnemySpawner>(go, "spawner");
            s.blasts = Child<global::Defense.BlastWindManager>(go, "blasts");
            var input = Child<global::Defense.InputManager>(go, "input");
            set(input, "camera_", Child<Camera>(go, "camera"));

            var ui = Child<global::Defense.GameUI>(go, "ui");
            set(ui, "comboRoot_", new GameObject("combo"));
            set(ui, "gameover_", Child<UnityEngine.UI.Text>(ui.gameObject, "gameover"));
            set(ui, "waveStart_", Child<UnityEngine.UI.Text>(ui.gameObject, "waveStart"));
            var clear = Child<global::Defense.WaveClear>(ui.gameObject, "waveClear");
            set(clear, "title_", Child<UnityEngine.UI.Text>(clear.gameObject, "title"));
            set(clear, "rate_", Child<UnityEngine.UI.Text>(clear.gameObject, "rate"));
            set(clear, "point", Number(clear.gameObject, "point"));
            set(clear, "message_", Child<UnityEngine.UI.Text>(clear.gameObject, "message"));
            set(clear, "waitTime_", 1.0f);
            var result = Child<global::Defense.Result>(ui.gameObject, "result");
            set(result, "uiScore_", Number(result.gameObject, "score"));
            set(result, "uiHighScore_", Number(result.gameObject, "highScore"));
            set(result, "message_", Child<UnityEngine.UI.Text>(result.gameObject, "message"));
            set(ui, "waveClear_", clear);
            s.waveClear = clear.gameObject;
            set(ui, "result_", result);
            set(ui, "quitBtn_", Child<global::Defense.ExitBtn>(ui.gameObject, "quit"));

            set(s.game, "effectMan_", Child<global::Defense.EffectManager>(go, "effects"));
            set(s.game, "bulletMan_", bullets);
            set(s.game, "blastMan_", s.blasts);
            set(s.game, "missileMan_", Child<global::Defense.MissileLine>(go, "missiles"));
            set(s.game, "enemySpawner_", s.spawner);
            set(s.game, "gameUI_", ui);
            set(s.game, "scoreMan_", s.score);
            set(s.game, "inputMan_", input);

            var title = Child<global::Defense.Title>(root, "title");
            var titleUI = Child<global::Defense.TitleUI>(title.gameObject, "titleUI");
            set(titleUI, "message_", Child<UnityEngine.UI.Text>(titleUI.gameObject, "message"));
            set(title, "ui_", titleUI);
            s.title = title.gameObject;

            set(s.defense, "assetData_", assets);
            set(s.defense, "gameManager_", s.game);
            set(s.defense, "scoreMan_", s.score);
            set(s.defense, "title_", title);
            set(s.defense, "exitBtn_", Child<global::Defense.ExitBtn>(root, "exit"));
            set(s.defense, "stageList_", new[] { stage });
            root.SetActive(true);
            return s;
        }

        static Collider Enemy(Scene s)
        {
            return s.spawner.transform.GetChild(0).GetComponentInChildren<Collider>();
        }

        // What the physics engine tells both sides of a contact.
        static void Collide(Collider a, Collider b)
        {
            a.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = b }, SendMessageOptions.DontRequireReceiver);
            b.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = a }, SendMessageOptions.DontRequireReceiver);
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
            var s = StartWave();
            Collide(s.city.gameObject.AddComponent<BoxCollider>(), Enemy(s));

            Assert.True(s.city.isBreak);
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
            shot.AddComponent<global::Defense.BlastInfo>().groupId = s.game.createObjectId();
            Collide(shot.AddComponent<SphereCollider>(), Enemy(s));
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
    }
}
