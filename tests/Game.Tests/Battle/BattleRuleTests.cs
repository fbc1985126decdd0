using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests.Battle
{
    // Battle rules over frames in the battle scene's managers: a player's shot hitting an enemy (the contact the
    // physics engine reports is queued, and the battle's frame resolves it into damage and the bad status it
    // builds), and an area ending on its time limit.
    [Collection("EngineLoop")]
    public class BattleRuleTests : System.IDisposable
    {
        // The damage numbers belong to the battle UI, which this scene leaves out: they are off, as the
        // player's option can set them.
        readonly int showMode_ = Config.OptionParameters.Instance.BattleDamageShowMode.Value;
        public BattleRuleTests() { Config.OptionParameters.Instance.BattleDamageShowMode.Value = 2; }
        static readonly List<string> written_ = new List<string>();
        public void Dispose()
        {
            // Later readers of these tables load their own files.
            foreach (var file in written_) TableAccessor.Instance.unload(file);
            Config.OptionParameters.Instance.BattleDamageShowMode.Value = showMode_;
            BattleScore.terminate();
            UnitVoiceManager.release();
            UnitCtrl.Skill.SkillValueRange.LongAttackPct = null;
        }

        static void Set(object o, string field, object value)
        {
            FieldInfo f = null;
            for (var t = o.GetType(); f == null && t != null; t = t.BaseType) f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            f.SetValue(o, value);
        }

        // A table row with every column the accessor reads, empty, then the given values.
        static Dictionary<string, object> Row<TAccessor>(string id, params (string column, object value)[] values)
        {
            var row = new Dictionary<string, object>();
            foreach (var m in typeof(TAccessor).GetMethods())
            {
                var ps = m.GetParameters();
                if (!m.Name.StartsWith("get") || ps.Length != 1 || ps[0].ParameterType != typeof(uint)) continue;
                var t = m.ReturnType;
                row[char.ToLowerInvariant(m.Name[3]) + m.Name.Substring(4)] = t == typeof(string) ? "" : t == typeof(bool) ? false : t.IsGenericType || t.IsArray ? new List<object>() : (object)0f;
            }
            row["id"] = id;
            foreach (var (column, value) in values) row[column] = value;
            return row;
        }

        // Written as the table build writes it (see TableTests.writeTable); array columns also under their name,
        // which some generated getters read by.
        static void Table<TAccessor>(string name, params Dictionary<string, object>[] rows)
        {
            var table = new Dictionary<object, object>();
            foreach (var row in rows)
            {
                var packed = new Dictionary<object, object>();
                foreach (var c in row)
                {
                    packed[StrId.cnv(c.Key)] = c.Value;
                    if (c.Value is List<object>) packed[c.Key] = c.Value;
                }
                table[row["id"]] = packed;
            }
            System.IO.File.WriteAllBytes(TableAccessor.getFilePath(name + ".json"), new JsonTablePacker().Pack(new Dictionary<object, object> { { name, table } }));
            TableAccessor.Instance.unload(name + ".json");
            written_.Add(name + ".json");
        }

        class Scene
        {
            public global::Battle battle;
            public UnitBase player, enemy;
            public UnitBadStatusCtrl badStatus;
        }

        static Scene Build(bool withEnemy = true)
        {
            EngineLoop.Reset();
            Table<MsgPackTable.BattledefinesTableAccessorBase>("battleDefines",
                Row<MsgPackTable.BattledefinesTableAccessorBase>("badStatusActivateThreshold", ("value", 100f)),
                Row<MsgPackTable.BattledefinesTableAccessorBase>("radarFirstPoolSize", ("value", 2f)));
            // 500 HP, defence 50, a 25% resist to bullets (first attribute 2).
            Table<MsgPackTable.EnemyparameterTableAccessorBase>("enemyparameter", Row<MsgPackTable.EnemyparameterTableAccessorBase>("ene_a",
                ("hp", 500f), ("defence", 50f), ("model", "model"), ("registAry", new List<object> { 0f, 0f, 0.25f })));
            // A player's shot at full damage; the second also builds 60 of poison a hit.
            Table<MsgPackTable.BulletparameterTableAccessorBase>("playerBulletParameter",
                Row<MsgPackTable.BulletparameterTableAccessorBase>("p_shot", ("damageRatio", 1f), ("attribute1st", 2f)),
                Row<MsgPackTable.BulletparameterTableAccessorBase>("p_poison", ("damageRatio", 1f), ("attribute1st", 2f), ("badStatusWreak", "wrk_poison")));
            Table<MsgPackTable.BadstatuswreakTableAccessorBase>("badstatuswreak", Row<MsgPackTable.BadstatuswreakTableAccessorBase>("wrk_poison",
                ("statusIds", new List<object> { "slp_poison" }), ("values", new List<object> { 60f })));
            // Poison: 7 damage every 0.5 s for 1.2 s.
            Table<MsgPackTable.BadstatusTableAccessorBase>("badstatus", Row<MsgPackTable.BadstatusTableAccessorBase>("bst_slp_poison",
                ("category", 2f), ("type", 1f), ("time", 1.2f), ("damage", 7f), ("damageInterval", 0.5f)));
            Table<MsgPackTable.DefinesTableAccessorBase>("defines",
                Row<MsgPackTable.DefinesTableAccessorBase>("battleScoreReasonFastBreak", ("value", new List<object> { 0.5, 0.0, 2.0, 0.1 })));
            Singleton<BattledefinesTableAccessor>.clear();
            Singleton<DefinesTableAccessor>.clear();
            Singleton<EnemyparameterTableAccessor>.clear();
            Singleton<BulletparameterTableAccessor>.clear();
            Singleton<BadstatuswreakTableAccessor>.clear();
            Singleton<BadstatusTableAccessor>.clear();
            UnitBadStatusCtrl.clearCache();

            // What the game has running when a battle starts: the sound player and the header.
            System.IO.File.Delete(TableAccessor.getFilePath("sound_effect.json"));
            Singleton<Sound_EffectTableAccessor>.clear();
            Configs.initialize(new Config.ConfigsParameters());
            Sound.PlayerConfigUnity.initialize(new Config.SoundConfigsParametersUnity());
            Sound.Player.setup(null);
            var header = new GameObject("header");
            header.SetActive(false);
            Set(header.AddComponent<global::Common.AegisHeader.Root>(), "clock_", header.AddComponent<global::Common.AegisHeader.Clock>());
            header.SetActive(true);
            new GameObject("sync").AddComponent<Synchronizer2>();

            var s = new Scene();
            var root = new GameObject("battle");
            root.SetActive(false);
            s.battle = root.AddComponent<global::Battle>();
            root.AddComponent<UnitManager>();
            var progress = root.AddComponent<ProgressManager>();
            var area = root.AddComponent<AreaManager>();
            var wave = root.AddComponent<WaveManager>();
            Set(s.battle, "progressManager_", progress);
            Set(progress, "areaManager_", area);
            Set(progress, "waveManager_", wave);
            Set(area, "waveManager_", wave);
            Set(area, "cutDemoManager_", root.AddComponent<CutDemoManager>());
            Set(s.battle, "collisionManager_", root.AddComponent<CollisionManager>());
            Set(s.battle, "bulletManager_", root.AddComponent<BulletManager>());
            root.AddComponent<EffectManager>();
            root.AddComponent<BulletRadarManager>();
            var camera = new GameObject("camera");
            camera.transform.SetParent(root.transform);
            camera.AddComponent<Camera>();
            Set(root.AddComponent<BattleCameraSwitcher>(), "battleCamera_", camera.AddComponent<BattleCameraCtrl>());
            root.SetActive(true);
            // What the battle's set-up makes before the first frame: the scores and the log.
            BattleScore.initialize(1, 1, 0);
            BattleScoreV2.initialize(1, 1);
            UnitVoiceManager.initialize();
            var follow = BattleCameraCtrl.Instance.gameObject.AddComponent<FollowupCameraCtrl>();
            Set(s.battle, "followCamera_", follow);
            var log = new BattleLogManager();
            log.setup();
            Set(s.battle, "battleLogManager_", log);

            // As a prefab: every component is on the object before it wakes.
            var player = new GameObject("player");
            player.SetActive(false);
            s.player = player.AddComponent<UnitBase>();
            player.AddComponent<CollisionAttribute>().attribute = CollisionAttribute.Attribute.Player;
            player.AddComponent<UnitSkillCtrl>();
            player.AddComponent<UnitMainCtrl>();
            s.player.getBattleParam().attackParams.longAtk = 100f;

            if (withEnemy) Enemy(s, root);
            player.SetActive(true);
            s.player.objId = ObjId.generateObjId(ObjId.ManagedType.Player, 0);
            UnitManager.Instance.addUnitBase(UnitManager.Type.Player, s.player, 0);
            EngineLoop.Frame();
            UnitCtrl.Skill.SkillValueRange.LongAttackPct = null;
            s.player.SkillCtrl.setup();
            return s;
        }

        static void Enemy(Scene s, GameObject root)
        {
            // The enemy as UnitManager generates it: its base prefab set up from its enemyparameter row.
            var enemy = new GameObject("enemy");
            enemy.SetActive(false);
            s.enemy = enemy.AddComponent<UnitBase>();
            var enemyBase = enemy.AddComponent<EnemyBase>();
            enemy.AddComponent<UnitLockCtrl>();
            s.badStatus = enemy.AddComponent<UnitBadStatusCtrl>();
            enemy.AddComponent<CollisionAttribute>();
            enemy.SetActive(true);
            s.enemy.objId = ObjId.generateGroup2ObjId(0, 0);
            Assert.True(enemyBase.Setup(new GameObject("model"), root.GetComponent<UnitManager>().getEnemyParams("ene_a"), null, false, new[] { -1, -1, -1, -1 }, -1, "0"));
            // Activated as its group spawns.
            enemyBase.activate();
            enemyBase.Activate();
            UnitManager.Instance.addUnitBase(EnemyParams.calcType(enemyBase.enemyParams.category), s.enemy);
        }

        // A bullet as the shot code fires it: allocated with its parameters, played, owned and armed by the player.
        static BulletBase Shot(Scene s, string bulletId)
        {
            var go = new GameObject(bulletId);
            go.SetActive(false);
            var bullet = go.AddComponent<BulletBase>();
            go.AddComponent<CollisionAttribute>().attribute = CollisionAttribute.Attribute.PlayerBullet;
            go.AddComponent<SphereCollider>();
            go.AddComponent<Rigidbody>();
            go.SetActive(true);
            // The shooter's attribute: a bullet, with no second attribute.
            bullet.setup(BulletParams.getBulletParams(bulletId, BulletParams.convAttribute((int)global::Common.Attribute.First.Bullet, 0)));
            bullet.play();
            bullet.setOwnerUnit(s.player);
            bullet.setOwnerLevel(s.player);
            bullet.addHitEffectIdList(s.player.hitEffectLongAddList_.ToArray(), s.player.hitEffectLongScaleAddList_.ToArray());
            var p = s.player.getBattleParam();
            bullet.setupShotAttackParams(p.getAttackParams(), null, p.buffParams, p.spDamageRatio);
            return bullet;
        }

        static void Hit(UnitBase target, BulletBase bullet)
        {
            var c = new Collision { collider = bullet.GetComponent<Collider>() };
            c.contacts = new[] { new ContactPoint { point = target.transform.position, otherCollider = c.collider } };
            target.gameObject.SendMessage("OnCollisionEnter", c, SendMessageOptions.DontRequireReceiver);
        }

        [Fact]
        public void AShotLowersTheEnemysHitPointsByItsAttackLessDefenceAndResist()
        {
            var s = Build();
            var bullet = Shot(s, "p_shot");
            Hit(s.enemy, bullet);
            EngineLoop.Frame();
            // (100 - 50 * 0.4 + 1) * (1 - 0.25) = 60.75, rounded up.
            Assert.Equal(439f, s.enemy.getHitPoint());
        }

        [Fact]
        public void PoisonBuiltUpByShotsHurtsEveryIntervalUntilItRunsOut()
        {
            var s = Build();
            // 60 of the 100 that sets it off: nothing yet.
            Hit(s.enemy, Shot(s, "p_poison"));
            EngineLoop.Frame();
            EngineLoop.Frame();
            Assert.False(s.badStatus.isActiveBadStatus("slp_poison"));
            Assert.Equal(439f, s.enemy.getHitPoint());

            // The second shot passes it: the poison takes 7 at once and every 0.5 s, for 1.2 s.
            Hit(s.enemy, Shot(s, "p_poison"));
            EngineLoop.Frame();
            EngineLoop.Frame();
            Assert.True(s.badStatus.isActiveBadStatus("slp_poison"));
            Assert.Equal(378f - 7f, s.enemy.getHitPoint());
            Assert.True(EngineLoop.RunUntil(() => !s.badStatus.isActiveBadStatus("slp_poison"), 60));
            Assert.Equal(378f - 21f, s.enemy.getHitPoint());
        }

        // The battle in its first area: the stage row names the area's wave file, which WaveManager reads
        // (the wave's enemies and formations are assets, which these tests have not got).
        static WaveManager StartArea(Scene s, bool timeLimitClears)
        {
            var one = new List<object> { 0f };
            Table<MsgPackTable.Stage_Data_TableAccessorBase>("stage_data_story", Row<MsgPackTable.Stage_Data_TableAccessorBase>("st_test",
                ("areaNum", 1f), ("mode", one), ("scriptFiles", new List<object> { "" }), ("conditionArgNum1", one), ("conditionArgNum2", one),
                ("conditionArgStr1", new List<object> { "" }), ("zakoLevel", one), ("bossLevel", one), ("zakoRound", one), ("bossRound", one),
                ("map", one), ("wave", new List<object> { "wave_test" }), ("weakAttr", one)));
            Table<MsgPackTable.Wave_DataTableAccessorBase>("wave_test");
            Set(s.battle, "setting_", new BattleStartSetting(false, false, 0, null, 0, null, null, "st_test", 1, new global::UserData.Unit[4], null, null,
                stageTable: new Stage_Data_TableAccessor("stage_data_story")));
            var wave = s.battle.WaveMan;
            wave.setup(new BattleAreaInfo { stageName = "st_test", areaNum = 1, lastAreaNum = 1 });

            // What the area script does: a 1 s time limit (setAreaTimeLimit), then the wave battle starts
            // (startWaveBattle) with the area's clock at zero.
            var cond = s.battle.AreaMan.FinishCondition;
            cond.setLimitTime(timeLimitClears, 1.0f);
            ServiceLocator<global::Common.AppTime>.Instance.clearAreaTime();
            cond.areaStart();
            wave.startWaveBattle();
            return wave;
        }

        [Fact]
        public void AnAreaWhoseTimeLimitClearsItEndsWhenTheTimeIsUp()
        {
            var s = Build(withEnemy: false);
            var wave = StartArea(s, timeLimitClears: true);
            var cond = s.battle.AreaMan.FinishCondition;

            Assert.False(EngineLoop.RunUntil(() => wave.IsClearedBattle, 25));
            Assert.True(0f < cond.getAreaRemainingTime());
            Assert.True(EngineLoop.RunUntil(() => wave.IsClearedBattle, 15));
            Assert.True(cond.IsClearArea);
            Assert.False(cond.IsGameOver);
        }

        [Fact]
        public void OtherwiseTheTimeRunningOutIsAGameOver()
        {
            var s = Build(withEnemy: false);
            var wave = StartArea(s, timeLimitClears: false);
            var cond = s.battle.AreaMan.FinishCondition;

            Assert.True(EngineLoop.RunUntil(() => cond.IsGameOver, 40));
            Assert.True(cond.IsTimeOver);
            EngineLoop.Frame();
            Assert.False(wave.IsClearedBattle);
            Assert.False(cond.IsClearArea);
        }

        [Fact]
        public void AShotTakingTheLastHitPointsDestroysTheEnemy()
        {
            var s = Build();
            StartArea(s, timeLimitClears: false);
            s.enemy.setHitPoint(50f);
            Hit(s.enemy, Shot(s, "p_shot"));
            EngineLoop.Frame();
            Assert.Equal(0f, s.enemy.getHitPoint());
            Assert.False(s.enemy.isAlive);
            // Its destruction runs over the next frames and the unit manager drops it.
            EngineLoop.RunUntil(() => false, 30);
            Assert.True(s.enemy == null);
            Assert.Equal(0, UnitManager.Instance.getEnemyListCount());
        }
    }
}
