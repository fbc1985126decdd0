// The rows of the story battle's enemy (Tables.Story.cs holds its stage): the area's wave, one group of one enemy that
// comes at the start signal, and the enemy's parameters, its model, main action and logic (the host gives the model,
// the action and the logic as its bundles).
using System.Collections.Generic;

namespace GameServer
{
    public static partial class Tables
    {
        /// <summary>The story battle's enemy, its model, its main action and its logic (AI).</summary>
        public const string Enemy = "en_host", EnemyAction = "act_en_host", EnemyLogic = "lgc_en_host";

        static void addEnemy()
        {
            // Group 1 at the start signal, at any level, 10 m ahead.
            add<MsgPackTable.Wave_DataTableAccessorBase>("wave_host", "1", "id", 1.0, "condition", "waitStartSignal", "underLevel", -1L, "upperLevel", -1L,
                "enemy", Enemy, "position", new List<object> { 0.0, 0.0, 10.0 }, "angle", new List<object> { 0.0, 180.0, 0.0 },
                "actions", new List<object> { 0L, 0L, 0L, 0L }, "logic", 0L);
            // Its fall scores 100 (the battle's score, which end_stage reports).
            add<MsgPackTable.EnemyparameterTableAccessorBase>("enemyparameter", Enemy, "model", Enemy, "hp", 300.0, "attack", 50.0, "defence", 0.0, "mass", 1.0, "smashScore", 100L,
                "actionMain", new List<object> { EnemyAction }, "logic", new List<object> { EnemyLogic });
        }
    }
}
