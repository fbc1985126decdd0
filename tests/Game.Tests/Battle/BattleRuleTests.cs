using System.Collections.Generic;
using UniRx;
using UnityEngine;
using Xunit;
using static Game.Tests.Battle.SceneWiring;
using static Game.Tests.Common.Wiring;

namespace Game.Tests.Battle
{
    // Battle rules over frames in the battle scene's managers: shots hitting units (the contact the physics engine
    // reports is queued, and the battle's frame resolves it into damage, the bad status it builds and the unit's
    // end), and an area ending on its time limit. The units are set up from their table rows as UnitManager does.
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
            ClearTables();
            Config.OptionParameters.Instance.BattleDamageShowMode.Value = showMode_;
            BattleScore.terminate();
            UnitVoiceManager.release();
            UnitCtrl.Skill.SkillValueRange.LongAttackPct = null;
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
        static void Table(string name, params Dictionary<string, object>[] rows)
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

        // The accessors of the tables written here, read anew when a test starts and not kept past its end.
        static void ClearTables()
        {
            Singleton<BattledefinesTableAccessor>.clear();
            Singleton<BattlecameraparameterTableAccessor>.clear();
            Singleton<CombopatternTableAccessor>.clear();
            Singleton<DefinesTableAccessor>.clear();
            Singleton<EnemyparameterTableAccessor>.clear();
            Singleton<BulletparameterTableAccessor>.clear();
            Singleton<BadstatuswreakTableAccessor>.clear();
            Singleton<BadstatusTableAccessor>.clear();
            Singleton<BadstatusresistTableAccessor>.clear();
            UnitBadStatusCtrl.clearCache();
        }

        class Scene
        {
            public global::Battle battle;
            public UnitBase player, enemy;
            public UnitBadStatusCtrl badStatus;
        }

        static Scene Build(bool withEnemy = true, string enemyId = "ene_a")
        {
            EngineLoop.Reset();
            Table("battleDefines",
                Row<MsgPackTable.BattledefinesTableAccessorBase>("badStatusActivateThreshold", ("value", 100f)),
                Row<MsgPackTable.BattledefinesTableAccessorBase>("radarFirstPoolSize", ("value", 2f)));
            // 500 HP, defence 50, a 25% resist to bullets (first attribute 2).
            Table("enemyparameter", Row<MsgPackTable.EnemyparameterTableAccessorBase>("ene_a",
                ("hp", 500f), ("defence", 50f), ("attack", 200f), ("model", "model"), ("registAry", new List<object> { 0f, 0f, 0.25f })),
                // A tougher one with half the poison build-up resisted.
                Row<MsgPackTable.EnemyparameterTableAccessorBase>("ene_b",
                ("hp", 2000f), ("defence", 50f), ("model", "model"), ("registAry", new List<object> { 0f, 0f, 0.25f }), ("badStatusResist", "rst_poison")));
            Table("badstatusresist", Row<MsgPackTable.BadstatusresistTableAccessorBase>("rst_poison",
                ("targetTypes", new List<object> { 2 * 10000 + 1 }), ("values", new List<object> { 0.5f })));
            // A player's shot at full damage; the second also builds 60 of poison a hit.
            Table("playerBulletParameter",
                Row<MsgPackTable.BulletparameterTableAccessorBase>("p_shot", ("damageRatio", 1f), ("attribute1st", 2f)),
                // A beam that stays on its target: it hits again after 0.5 s, twice at most.
                Row<MsgPackTable.BulletparameterTableAccessorBase>("p_beam", ("damageRatio", 1f), ("attribute1st", 2f), ("hitDelay", 0.5f), ("hitCountMax", 2f)),
                Row<MsgPackTable.BulletparameterTableAccessorBase>("p_poison", ("damageRatio", 1f), ("attribute1st", 2f), ("badStatusWreak", "wrk_poison")),
                // A shot of group 5 that pulls its target back toward the bullet's centre.
                Row<MsgPackTable.BulletparameterTableAccessorBase>("p_pull", ("damageRatio", 1f), ("attribute1st", 2f), ("groupId", 5f), ("knockBackType", 2f), ("knockBackForce", 1f)));
            Table("enemyBulletParameter",
                Row<MsgPackTable.BulletparameterTableAccessorBase>("e_shot", ("damageRatio", 1f), ("attribute1st", 2f)));
            Table("badstatuswreak", Row<MsgPackTable.BadstatuswreakTableAccessorBase>("wrk_poison",
                ("statusIds", new List<object> { "slp_poison" }), ("values", new List<object> { 60f })));
            // Poison: 7 damage every 0.5 s for 1.2 s; each time it is set off, the build-up it needs grows by half.
            Table("badstatus", Row<MsgPackTable.BadstatusTableAccessorBase>("bst_slp_poison",
                ("category", 2f), ("type", 1f), ("time", 1.2f), ("damage", 7f), ("damageInterval", 0.5f), ("addThresholdRatio", 0.5f)));
            Table("defines",
                Row<MsgPackTable.DefinesTableAccessorBase>("battleScoreReasonFastBreak", ("value", new List<object> { 0.5, 0.0, 2.0, 0.1 })));
            ClearTables();

            // What the game has running when a battle starts: the sound player and the header.
            System.IO.File.Delete(TableAccessor.getFilePath("sound_effect.json"));
            Singleton<Sound_EffectTableAccessor>.clear();
            Configs.initialize(new Config.ConfigsParameters());
            Sound.PlayerConfigUnity.initialize(new Config.SoundConfigsParametersUnity());
            Sound.Player.setup(null);
            var header = new GameObject("header");
            header.SetActive(false);
            set(header.AddComponent<global::Common.AegisHeader.Root>(), "clock_", header.AddComponent<global::Common.AegisHeader.Clock>());
            header.SetActive(true);
            new GameObject("sync").AddComponent<Synchronizer2>();

            var s = new Scene();
            var root = new GameObject("battle");
            root.SetActive(false);
            s.battle = root.AddComponent<global::Battle>();
            set(s.battle, "unitManager_", root.AddComponent<UnitManager>());
            var progress = root.AddComponent<ProgressManager>();
            var area = root.AddComponent<AreaManager>();
            var wave = root.AddComponent<WaveManager>();
            set(s.battle, "progressManager_", progress);
            set(progress, "areaManager_", area);
            set(progress, "waveManager_", wave);
            set(wave, "spSkillSpawnMan_", root.AddComponent<SPSkillSpawnManager>());
            set(area, "waveManager_", wave);
            set(area, "cutDemoManager_", root.AddComponent<CutDemoManager>());
            set(s.battle, "collisionManager_", root.AddComponent<CollisionManager>());
            set(s.battle, "bulletManager_", root.AddComponent<BulletManager>());
            root.AddComponent<EffectManager>();
            root.AddComponent<BulletRadarManager>();
            var camera = new GameObject("camera");
            camera.transform.SetParent(root.transform);
            camera.AddComponent<Camera>();
            set(root.AddComponent<BattleCameraSwitcher>(), "battleCamera_", camera.AddComponent<BattleCameraCtrl>());
            root.SetActive(true);
            // What the battle's set-up makes before the first frame: the scores and the log.
            BattleScore.initialize(1, 1, 0);
            BattleScoreV2.initialize(1, 1);
            UnitVoiceManager.initialize();
            var follow = BattleCameraCtrl.Instance.gameObject.AddComponent<FollowupCameraCtrl>();
            set(s.battle, "followCamera_", follow);
            var log = new BattleLogManager();
            log.setup();
            set(s.battle, "battleLogManager_", log);

            // As a prefab: every component is on the object before it wakes.
            var player = new GameObject("player");
            player.SetActive(false);
            s.player = player.AddComponent<UnitBase>();
            player.AddComponent<CollisionAttribute>().attribute = CollisionAttribute.Attribute.Player;
            player.AddComponent<UnitSkillCtrl>();
            player.AddComponent<UnitMainCtrl>();
            // The player's parameters as its unit data gives them: 1000 HP, attack 100, defence 100.
            var param = s.player.getBattleParam();
            param.maxHitPoint = 1000f;
            param.attackParams.longAtk = 100f;
            param.baseDefence = 100f;
            s.player.setHitPoint(param.maxHitPoint);

            if (withEnemy) Enemy(s, root, enemyId);
            player.SetActive(true);
            s.player.objId = ObjId.generateObjId(ObjId.ManagedType.Player, 0);
            UnitManager.Instance.addUnitBase(UnitManager.Type.Player, s.player, 0);
            EngineLoop.Frame();
            UnitCtrl.Skill.SkillValueRange.LongAttackPct = null;
            s.player.SkillCtrl.setup();
            return s;
        }

        static void Enemy(Scene s, GameObject root, string enemyId)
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
            Assert.True(enemyBase.Setup(new GameObject("model"), root.GetComponent<UnitManager>().getEnemyParams(enemyId), null, false, new[] { -1, -1, -1, -1 }, -1, "0"));
            // Activated as its group spawns.
            enemyBase.activate();
            enemyBase.Activate();
            UnitManager.Instance.addUnitBase(EnemyParams.calcType(enemyBase.enemyParams.category), s.enemy);
        }

        // A bullet as the shot code fires it: allocated with its parameters, played, owned and armed by its shooter
        // (ShotDefine: a player's from its own attack, an enemy's from its enemy attack).
        static BulletBase Shot(Scene s, string bulletId, bool byEnemy = false)
        {
            var owner = byEnemy ? s.enemy : s.player;
            var go = new GameObject(bulletId);
            go.SetActive(false);
            var bullet = go.AddComponent<BulletBase>();
            go.AddComponent<CollisionAttribute>().attribute = byEnemy ? CollisionAttribute.Attribute.EnemyBullet : CollisionAttribute.Attribute.PlayerBullet;
            go.AddComponent<SphereCollider>();
            go.AddComponent<Rigidbody>();
            go.SetActive(true);
            // The shooter's attribute: a bullet, with no second attribute.
            bullet.setup(BulletParams.getBulletParams(bulletId, BulletParams.convAttribute((int)global::Common.Attribute.First.Bullet, 0)));
            bullet.play();
            bullet.setOwnerUnit(owner);
            bullet.setOwnerLevel(owner);
            bullet.addHitEffectIdList(owner.hitEffectLongAddList_.ToArray(), owner.hitEffectLongScaleAddList_.ToArray());
            var p = owner.getBattleParam();
            if (byEnemy) bullet.setupEnemyAttackParams(p.getAttackParamsEn(), p.buffParams);
            else bullet.setupShotAttackParams(p.getAttackParams(), null, p.buffParams, p.spDamageRatio);
            return bullet;
        }

        static void Hit(UnitBase target, BulletBase bullet, string message = "OnCollisionEnter")
        {
            var c = new Collision { collider = bullet.GetComponent<Collider>() };
            c.contacts = new[] { new ContactPoint { point = target.transform.position, otherCollider = c.collider } };
            target.gameObject.SendMessage(message, c, SendMessageOptions.DontRequireReceiver);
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
        public void DamageReckonedWithNoBulletIsNone()
        {
            var s = Build();
            var info = new CollisionManager.AdditionalInfo(null, Vector3.zero);
            Assert.Equal(0f, s.enemy.calcDamage(null, info));
            Assert.Equal(0f, s.player.calcDamage(null, info));
            var funnel = new GameObject("funnel");
            funnel.AddComponent<UnitBase>();
            Assert.Equal(0f, funnel.AddComponent<FunnelCtrl>().calcDamage(null, info));
        }

        [Fact]
        public void AShotPullingItsTargetBackHurtsAnEnemyLikeAnyShot()
        {
            var s = Build();
            // The enemy has no move controller to take the pull: the hit still deals its damage.
            Hit(s.enemy, Shot(s, "p_pull"));
            EngineLoop.Frame();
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

        // The battle in its first area: the stage row names the area's wave file, which WaveManager reads and runs.
        static WaveManager StartArea(Scene s, System.Action<AreaFinishCondition> rule, params Dictionary<string, object>[] waveRows)
        {
            var one = new List<object> { 0f };
            Table("stage_data_story", Row<MsgPackTable.Stage_Data_TableAccessorBase>("st_test",
                ("areaNum", 1f), ("mode", one), ("scriptFiles", new List<object> { "" }), ("conditionArgNum1", one), ("conditionArgNum2", one),
                ("conditionArgStr1", new List<object> { "" }), ("zakoLevel", one), ("bossLevel", one), ("zakoRound", one), ("bossRound", one),
                ("map", one), ("wave", new List<object> { "wave_test" }), ("weakAttr", one)));
            Table("wave_test", waveRows);
            set(s.battle, "setting_", new BattleStartSetting(false, false, 0, null, 0, null, null, "st_test", 1, new global::UserData.Unit[4], null, null,
                stageTable: new Stage_Data_TableAccessor("stage_data_story")));
            var wave = s.battle.WaveMan;
            wave.setup(new BattleAreaInfo { stageName = "st_test", areaNum = 1, lastAreaNum = 1 });

            // What the area script does: it sets the area's rule, then the wave battle starts (startWaveBattle) with
            // the area's clock at zero.
            var cond = s.battle.AreaMan.FinishCondition;
            rule(cond);
            ServiceLocator<global::Common.AppTime>.Instance.clearAreaTime();
            cond.areaStart();
            wave.startWaveBattle();
            return wave;
        }

        // A 1 s time limit (setAreaTimeLimit).
        static WaveManager StartArea(Scene s, bool timeLimitClears)
        {
            return StartArea(s, cond => cond.setLimitTime(timeLimitClears, 1.0f));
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
        public void AResistedPoisonNeedsTwiceTheShotsAndThenTheThresholdRises()
        {
            var s = Build(enemyId: "ene_b");
            for (int i = 0; i < 3; ++i)
            {
                Hit(s.enemy, Shot(s, "p_poison"));
                EngineLoop.Frame();
            }
            // 3 x 30 of 100.
            Assert.False(s.badStatus.isActiveBadStatus("slp_poison"));
            Hit(s.enemy, Shot(s, "p_poison"));
            EngineLoop.Frame();
            EngineLoop.Frame();
            Assert.True(s.badStatus.isActiveBadStatus("slp_poison"));
            Assert.True(EngineLoop.RunUntil(() => !s.badStatus.isActiveBadStatus("slp_poison"), 60));

            // Once it has run it needs 150: four more shots no longer set it off.
            for (int i = 0; i < 4; ++i)
            {
                Hit(s.enemy, Shot(s, "p_poison"));
                EngineLoop.Frame();
            }
            EngineLoop.Frame();
            Assert.True(s.enemy.isAlive);
            Assert.False(s.badStatus.isActiveBadStatus("slp_poison"));
        }

        [Fact]
        public void AnEnemysShotLowersThePlayersHitPointsByItsAttackLessTheirDefence()
        {
            var s = Build();
            Hit(s.player, Shot(s, "e_shot", byEnemy: true));
            EngineLoop.Frame();
            // 200 - 100 * 0.4 + 1 = 161.
            Assert.Equal(839f, s.player.getHitPoint());
            Assert.Equal(500f, s.enemy.getHitPoint());
        }

        [Fact]
        public void ABulletStayingOnItsTargetHitsAgainAfterItsDelayUpToItsCount()
        {
            var s = Build();
            var beam = Shot(s, "p_beam");
            var hp = new List<float>();
            for (int i = 0; i < 60; ++i)
            {
                Hit(s.enemy, beam, "OnCollisionStay");
                EngineLoop.Frame();
                hp.Add(s.enemy.getHitPoint());
            }
            Assert.Equal(439f, hp[0]);
            Assert.Equal(439f, hp[13]);     // 0.47 s on
            Assert.Equal(378f, hp[16]);     // 0.57 s on
            Assert.Equal(378f, hp[59]);
        }

        [Fact]
        public void TheAreaClearsWhenEveryEnemyOfItsWaveIsDestroyed()
        {
            var s = Build(withEnemy: false);
            // The assets the wave needs, in their bundles: the enemy base prefab and the enemy's model, the
            // formations, and the action every enemy leaves with.
            var enemyBase = new GameObject("EnemyBase");
            enemyBase.SetActive(false);
            enemyBase.AddComponent<UnitBase>();
            enemyBase.AddComponent<EnemyBase>();
            enemyBase.AddComponent<UnitLockCtrl>();
            enemyBase.AddComponent<UnitBadStatusCtrl>();
            enemyBase.AddComponent<CollisionAttribute>();
            var form = new GameObject("form_enemy_default");
            form.SetActive(false);
            form.AddComponent<SplineWalker>();
            new GameObject("0").transform.SetParent(form.transform);
            var leave = ScriptableObject.CreateInstance<UnitActionData>();
            leave.name = "act_cmn_disappear";
            foreach (var asset in new Object[] { AsPrefab(enemyBase), AsPrefab(new GameObject("model")), AsPrefab(form), AsPrefab(new GameObject("form_start_default")), leave })
                KeepBundle(asset.name, true, asset);
            var ready = false;
            UnitManager.Instance.setup().Subscribe(_ => ready = true);
            Assert.True(EngineLoop.RunUntil(() => ready, 30));

            // One group of one enemy, spawned when the wave battle starts; the area clears when all are destroyed.
            var wave = StartArea(s, cond => cond.setEnemyAllDestroy(true, true), Row<MsgPackTable.Wave_DataTableAccessorBase>("1",
                ("enemy", "ene_a"), ("condition", "waitStartSignal"), ("underLevel", -1f), ("upperLevel", -1f),
                ("actions", new List<object> { -1f, -1f, -1f, -1f }), ("logic", -1f), ("angle", new List<object> { 0f, 0f }), ("position", new List<object> { 0f, 0f, 10f })));
            Assert.True(EngineLoop.RunUntil(() => UnitManager.Instance.getEnemyListCount() == 1, 60));
            var enemy = UnitManager.Instance.getEnemyList()[0];
            Assert.Equal(500f, enemy.getHitPoint());
            EngineLoop.RunUntil(() => false, 15);
            Assert.False(wave.IsClearedBattle);

            s.enemy = enemy;
            enemy.setHitPoint(50f);
            Hit(enemy, Shot(s, "p_shot"));
            Assert.True(EngineLoop.RunUntil(() => wave.IsClearedBattle, 30));
            var area = s.battle.AreaMan.FinishCondition;
            Assert.True(area.IsEnemyAllDead);
            Assert.True(area.IsClearArea);
            Assert.False(area.IsGameOver);
            // The destroyed enemy's object goes over the next frames.
            Assert.True(EngineLoop.RunUntil(() => enemy == null, 30));
            Assert.Equal(0, UnitManager.Instance.getEnemyListCount());
        }

        [Fact]
        public void TheBattleCameraFollowsAnOwnerThatHasNoLockControl()
        {
            // The camera's parameters as its table gives them; the test player is made without a UnitLockCtrl.
            Dictionary<string, object> Param(string id, float value) => new Dictionary<string, object> { { "id", id }, { "flag", false }, { "value", value } };
            Table("battleCameraParameter", Param("cameraDist", 4f), Param("cameraAngle", 13.5f), Param("lookHeight", 0.5f),
                Param("lookAtLerpScaleShoot", 0.25f), Param("rotateLerpScale", 0.1f), Param("positionLerpScale", 0.25f),
                Param("towardsAngle", 360f), Param("upLimitAngle", 45f), Param("middleRangeHigher", 12f), Param("middleRangeLookAtLerpScale", 0.05f));
            var s = Build(withEnemy: false);
            var camera = BattleCameraCtrl.Instance;
            camera.setOwner(s.player.transform);
            EngineLoop.Frame();
            // The player moves 20 ahead: the camera's look point and the camera keep up with it.
            s.player.transform.position = new Vector3(0f, 0f, 20f);
            Assert.True(EngineLoop.RunUntil(() => 19f < camera.getLookAtPosition().z, 120));
            Assert.True(EngineLoop.RunUntil(() => 10f < camera.transform.position.z, 120));
        }

        [Fact]
        public void AnSpAttackSetUpWithoutASkillIdTakesTheRequestWhileTheSpecialRuns()
        {
            // Its combo: the first command goes on to the second on an upward input.
            Table("combopattern",
                Row<MsgPackTable.CombopatternTableAccessorBase>("combo_sp_0", ("commandMax", 2f), ("enableInput", new List<object> { 0f, 1f })),
                Row<MsgPackTable.CombopatternTableAccessorBase>("combo_sp_1", ("commandId", 1f), ("commandMax", 2f)));
            Build(withEnemy: false);
            // A unit with an action control, its one Sp attack set up by its attack and combo ids alone.
            var attacks = UnitWithAttacks(out var unit);
            attacks.setupSp("atk_sp", "combo_sp");
            Assert.False(attacks.requestSp(Vector3.up));
            // While its special runs, the Sp attack takes the input.
            unit.SkillCtrl.IsExecSpSkill = true;
            Assert.True(attacks.requestSp(Vector3.up));
            System.IO.File.Delete(TableAccessor.getFilePath("combopattern.json"));
        }

        [Fact]
        public void ASpecialsAttackRequestByItsSkillIdFailsWhenNoAttackIsSetUpForIt()
        {
            Build(withEnemy: false);
            // A unit whose special comes with no Sp attack set up for its skill id: the special's attack event asks for it.
            var attacks = UnitWithAttacks(out var unit);
            unit.SkillCtrl.IsExecSpSkill = true;
            Assert.False(attacks.requestSp("sp_001"));
        }

        // A unit with a skill and an action control, as a prefab wakes them; its attack control once set up.
        static AttackCtrl UnitWithAttacks(out UnitBase unit)
        {
            var go = new GameObject("unit");
            go.SetActive(false);
            unit = go.AddComponent<UnitBase>();
            go.AddComponent<UnitSkillCtrl>();
            var action = go.AddComponent<PlayerActionCtrl>();
            go.SetActive(true);
            action.setupAttackCtrl(unit);
            return action.getAttackCtrl();
        }

        [Fact]
        public void ADecoyKeptWhileThePlayerMakesAndDropsOthersKeepsItsIdAndANewOneGetsAFreeId()
        {
            var s = Build(withEnemy: false);
            var units = UnitManager.Instance;
            var kept = new GameObject("decoy").AddComponent<BattleUnit.TargetBase>();
            var keptId = units.addDecoy(s.player, kept);
            // Eight more made and dropped in turn, as a decoy funnel makes them: the slot's nine ids go round.
            for (int i = 0; i < 8; ++i)
            {
                var other = new GameObject("decoy").AddComponent<BattleUnit.TargetBase>();
                units.removeDecoy(s.player, units.addDecoy(s.player, other), other);
            }
            var next = new GameObject("decoy").AddComponent<BattleUnit.TargetBase>();
            var nextId = units.addDecoy(s.player, next);
            Assert.NotEqual(keptId, nextId);
            Assert.Same(kept, units.DecoyMan.getDecoy(keptId));
            Assert.Same(next, units.DecoyMan.getDecoy(nextId));
        }
    }
}
