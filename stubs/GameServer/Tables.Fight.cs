// Stand-in for the asset host's master data, as far as the story battle's fight reads it (Tables.Enemy.cs holds its enemy):
// the starter's hit points and long weapon's shot and the enemy's shot, each one bullet (its shot event, bullet and
// ballistics rows; the host gives the bullet's effect as its bundle), also the arm's and leg's skills' shots; the battle's pools and touch settings; an eighth section
// whose stage has a stronger enemy.
using System.Collections.Generic;

namespace GameServer
{
    public static partial class Tables
    {
        /// <summary>The bullets' effect (the host gives it as a bundle).</summary>
        public const string BulletEffect = "eff_blt_host";

        /// <summary>The stronger enemy of the eighth section (the story enemy's model, action and logic).</summary>
        public const string StrongEnemy = "en_host_strong";

        /// <summary>The enemy model's node that is its target (the host names it).</summary>
        public const string TargetNode = "body";

        static void addFight()
        {
            // The starter's hit points and long attack (at each level), and its long weapon's shot.
            foreach (var (stat, value) in new[] { ("hp", 500L), ("longAtk", 100L) })
                tables_g["chara_base"][Server.StarterId][stat + "Min"] = tables_g["chara_base"][Server.StarterId][stat + "Max"] = value;
            tables_g["weapon_base"]["weplong_001"]["shotId"] = "p_host";
            // The wave's group is placed at its position, then turned (10 m ahead, facing the starter).
            tables_g["wave_host"]["1"]["placement"] = 2L;
            // The enemy's shot, and its body (the model's node the host names) as the one target the starter locks on, 1 m round.
            tables_g["enemyparameter"][Enemy]["shot"] = new List<object> { "e_host" };
            tables_g["enemyparameter"][Enemy]["targetNode"] = new List<object> { TargetNode };
            tables_g["enemyparameter"][Enemy]["targetRadius"] = new List<object> { 1.0 };
            // The battle's settings: the pools it makes at its start (a bullet's, at most 8, the enemy's bullets, the bullets'
            // colliders); the damage numbers' scales (normal 1, on a weakness 2 and on a tolerance 0.5 of that) and a flick, a touch
            // of at most 0.2 s that moves 0.2 or more, so that a tap in place is a tap (UIDamageCtrl's and MouseCtrl's own values).
            foreach (var (name, value) in new[] { ("bulletPoolSizeMax", 8.0), ("enemyBulletPoolSize", 4.0), ("bulletColliderPoolSizeMax", 8.0),
                ("normalDamageScale", 1.0), ("weaknessDamageScale", 2.0), ("toleranceDamageScale", 0.5), ("mouseFlickTime", 0.2), ("mouseFlickRange", 0.2) })
                add<MsgPackTable.BattledefinesTableAccessorBase>("battleDefines", name, "value", value);
            // The eighth section: the story battle's stage with an enemy of 250 attack, whose two shots take the starter's 500 hit points.
            add<MsgPackTable.Quest_SectionTableAccessorBase>("story_quest_section", Story.StrongSection, "partId", (long)PMath.CRC32.compute(Story.Part),
                "chapterId", (long)PMath.CRC32.compute(Story.Chapter), "sortPriority", 8L, "titleIndex", 8L, "normal", "lv_host_08", "hard", "lv_host_08");
            add<MsgPackTable.Quest_LevelTableAccessorBase>("story_quest_level", "lv_host_08", "questId", "st_host_strong", "recomLv", 1L);
            stage("stage_data_story", "st_host_strong", AreaScript, "map_host", "wave_host_strong");
            tables_g["wave_host_strong"] = new Dictionary<string, Dictionary<string, object>> { { "1", new Dictionary<string, object>(tables_g["wave_host"]["1"]) { ["enemy"] = StrongEnemy } } };
            tables_g["enemyparameter"][StrongEnemy] = new Dictionary<string, object>(tables_g["enemyparameter"][Enemy]) { ["id"] = StrongEnemy, ["attack"] = 250.0 };
            foreach (var side in new[] { "player", "enemy" })
            {
                var p = side.Substring(0, 1);
                // Command 1 (stand): event 1 fires one standard shot (type 1) of the bullet from the unit.
                add<MsgPackTable.ShoteventTableAccessorBase>(side + "ShotEvent", p + "_host_1_1", "commandType", 1L, "eventType", 2L, "effectId", p + "_blt_host",
                    "shotType", 1L, "count", 1.0, "nodes", new List<object> { "" }, "poolSize", 4.0);
                // A bullet of its side (usage 0 player, 1 enemy) that is gone at its first hit, at 1 x the attack.
                add<MsgPackTable.BulletparameterTableAccessorBase>(side + "BulletParameter", p + "_blt_host", "usage", p == "p" ? 0L : 1L, "effectId", BulletEffect,
                    "collisionRadius2", 0.5, "damageRatio", 1.0, "hitDelete", 1L, "hitCountMax", 1.0, "ballisticsId", (long)PMath.CRC32.compute(p + "_bls_host"));
                // Straight on at 1 m a frame, for 2 s and 40 m.
                add<MsgPackTable.BallisticsparameterTableAccessorBase>(side + "BallisticsParameter", p + "_bls_host", "typeId", 0L, "speed", 1.0, "speedMax", 1.0,
                    "lifeTime", 2.0, "rangeMax", 40.0);
            }
            // The arm's and the leg's skills (commands 9 and 10): each fires the starter's bullet, runs 1 s, then cools down 5 s.
            foreach (var (skill, command) in new[] { ("skl_arm_001", 9L), ("skl_leg_001", 10L) })
            {
                foreach (var (column, value) in new (string, object)[] { ("shotId", skill), ("effectTime", 1.0), ("coolTime", 5.0) }) tables_g["skillActive"][skill][column] = value;
                tables_g["playerShotEvent"][skill + "_" + command + "_1"] = new Dictionary<string, object>(tables_g["playerShotEvent"]["p_host_1_1"]) { ["id"] = skill + "_" + command + "_1", ["commandType"] = command };
            }
            // The special: a gauge of 100 points, which each hit of the long weapon's shot on the enemy fills by 50 (the weapon's skill
            // points at the shot's and the enemy's ratio 1); its shot (command 11, the first special's) is the starter's bullet, at
            // the starter's special damage ratio 1 (101 to the enemy, as a tap's).
            tables_g["skillActive"]["sp_001"]["needPoint"] = 100.0;
            tables_g["skillActive"]["sp_001"]["shotId"] = "sp_001";
            tables_g["weapon_base"]["weplong_001"]["spPoint"] = 50.0;
            tables_g["chara_base"][Server.StarterId]["spDamageRatio"] = 1.0;
            tables_g["playerShotEvent"]["p_host_1_1"]["skillPointRatio"] = 1.0;
            tables_g["enemyparameter"][Enemy]["skillPointRatio"] = 1.0;
            tables_g["playerShotEvent"]["sp_001_11_1"] = new Dictionary<string, object>(tables_g["playerShotEvent"]["p_host_1_1"]) { ["id"] = "sp_001_11_1", ["commandType"] = 11L };
        }
    }
}
