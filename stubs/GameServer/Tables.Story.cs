// The rows of the story the server holds (Story.cs): its part, chapter, sections and their levels (the section a clear opens next), the scenario's
// script name and the battle's stage (one area, its script and wave, on one map), with the battle rules its start reads;
// the review row that asks for the store review after the scenario section; empty: the other stage tables, the briefing's stage missions and advantages.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public static partial class Tables
    {
        /// <summary>The scripts of the story's scenario section, of its battle section before the battle and of the battle's area (the host puts them as plain scripts).</summary>
        public const string StoryScript = "host_story", BeforeBattleScript = "host_before", AreaScript = "bt_host";

        /// <summary>The tutorial flags that, once finished, stop the store review (SocialServiceUpdater.launchReview), and their ids.</summary>
        static readonly string[] ReviewFlags = { "os_not_review", "os_set_review" };
        public static readonly long[] ReviewFlagIds = { 101, 102 };

        static void addStory()
        {
            uint part = PMath.CRC32.compute(Story.Part), chapter = PMath.CRC32.compute(Story.Chapter);
            add<MsgPackTable.Story_Quest_PartTableAccessorBase>("story_quest_part", Story.Part, "sortPriority", 1L, "titleIndex", 1L, "banner", "bnr_part_host");
            add<MsgPackTable.Quest_ChapterTableAccessorBase>("story_quest_chapter", Story.Chapter, "partId", (long)part, "sortPriority", 1L, "titleIndex", 1L,
                "listBanner", "bnr_chap_host", "topBanner", "bnr_chap_host");
            add<MsgPackTable.Quest_SectionTableAccessorBase>("story_quest_section", Story.ScenarioSection, "partId", (long)part, "chapterId", (long)chapter,
                "sortPriority", 1L, "titleIndex", 1L, "scenario", "lv_host_01");
            // The battle section's win opens the ninth (its sort priority), a scenario section.
            add<MsgPackTable.Quest_SectionTableAccessorBase>("story_quest_section", Story.BattleSection, "partId", (long)part, "chapterId", (long)chapter,
                "sortPriority", 2L, "titleIndex", 2L, "normal", "lv_host_02", "hard", "lv_host_02", "beforeScriptId", BeforeBattleScript, "nextOpen", 9.0);
            add<MsgPackTable.Quest_SectionTableAccessorBase>("story_quest_section", Story.NextSection, "partId", (long)part, "chapterId", (long)chapter,
                "sortPriority", 9L, "titleIndex", 9L, "scenario", "lv_host_01");
            add<MsgPackTable.Quest_LevelTableAccessorBase>("story_quest_level", "lv_host_01", "questId", StoryScript);
            add<MsgPackTable.Quest_LevelTableAccessorBase>("story_quest_level", "lv_host_02", "questId", "st_host", "recomLv", 1L);
            // The shooting minigame's section: its stage is of type 100 (Game.createBattle starts the shooting stage).
            add<MsgPackTable.Quest_SectionTableAccessorBase>("story_quest_section", Story.ShootingSection, "partId", (long)part, "chapterId", (long)chapter,
                "sortPriority", 3L, "titleIndex", 3L, "normal", "lv_host_03", "hard", "lv_host_03");
            add<MsgPackTable.Quest_LevelTableAccessorBase>("story_quest_level", "lv_host_03", "questId", "st_sgm_host", "recomLv", 1L);
            // The defense minigame's section: its stage is of type 200.
            add<MsgPackTable.Quest_SectionTableAccessorBase>("story_quest_section", Story.DefenseSection, "partId", (long)part, "chapterId", (long)chapter,
                "sortPriority", 4L, "titleIndex", 4L, "normal", "lv_host_04", "hard", "lv_host_04");
            add<MsgPackTable.Quest_LevelTableAccessorBase>("story_quest_level", "lv_host_04", "questId", "st_sgm_host2", "recomLv", 1L);
            // The stage: one area on its map, with its script and wave; the battle's score rules and its first radars.
            var origin = new List<object> { 0.0, 0.0, 0.0 };
            add<MsgPackTable.MapTableAccessorBase>("map", "map_host", "prefab", "map_host", "icon", "icon_map_host", "stageStartDemoPos", origin, "stageClearDemoPos", origin, "areaClearDemoPos", origin);
            stage("stage_data_story", "st_host", AreaScript, "map_host", "wave_host");
            stage("stage_data_story", "st_sgm_host", AreaScript, "map_host", "");
            tables_g["stage_data_story"]["st_sgm_host"]["stageType"] = 100L;
            stage("stage_data_story", "st_sgm_host2", AreaScript, "map_host", "");
            tables_g["stage_data_story"]["st_sgm_host2"]["stageType"] = 200L;
            foreach (var t in new[] { "stage_mission", "advantage_chara", "stage_data_update", "stage_data_update_ev_mlt", "stage_data_frontier" })
                tables_g[t] = new Dictionary<string, Dictionary<string, object>>();
            add<MsgPackTable.DefinesTableAccessorBase>("defines", "battleScoreReasonFastBreak", "value", new List<object> { 0.5, 0.0, 2.0, 0.1 });
            // A defeat's score: the enemy's smash score times the rate, from 1 (up 0.1 a defeat from afar) to 9.9.
            foreach (var (key, value) in new[] { ("battleScoreMagnificationMin", 1.0), ("battleScoreMagnificationMax", 9.9), ("battleScoreReasonDefeat", 0.1) })
                add<MsgPackTable.DefinesTableAccessorBase>("defines", key, "value", value);
            add<MsgPackTable.BattledefinesTableAccessorBase>("battleDefines", "radarFirstPoolSize", "value", 1.0);
        }

        // The story's scenario section asks for the store review at its end (the review table's row; the quest top's review after a
        // battle is never reached: no page opens it with isViewReward); the two review flags, finished for
        // every user (the flag table is whole once the laboratory's rows are in).
        static void addReview()
        {
            add<MsgPackTable.ReviewTableAccessorBase>("review", "review_host", "targetIdAndroid", (long)PMath.CRC32.compute(Story.ScenarioSection));
            for (int i = 0; i < ReviewFlags.Length; i++) tables_g["tutorial_flag"][ReviewFlags[i]] = Api.map("id", ReviewFlags[i], "flagId", ReviewFlagIds[i], "onServer", true);
        }

        /// <summary>The section of the same chapter that a section's row opens once it is cleared (its nextOpen is that one's sort priority), or null.</summary>
        internal static string NextOpen(string sectionId)
        {
            foreach (var table in tables_g.Where(t => t.Key.EndsWith("quest_section")).Select(t => t.Value))
            {
                if (!table.TryGetValue(sectionId, out var row) || System.Convert.ToDouble(row["nextOpen"]) == 0) continue;
                return table.Values.Where(r => Equals(r["chapterId"], row["chapterId"]) && System.Convert.ToDouble(r["sortPriority"]) == System.Convert.ToDouble(row["nextOpen"]))
                    .Select(r => (string)r["id"]).FirstOrDefault();
            }
            return null;
        }

        // A stage of one area (mode 0, no conditions, levels and rounds 0) with its script, map and wave.
        internal static void stage(string table, string id, string script, string map, string wave)
        {
            var one = new List<object> { 0L };
            add<MsgPackTable.Stage_Data_TableAccessorBase>(table, id, "areaNum", 1L, "mode", one, "scriptFiles", new List<object> { script },
                "conditionArgNum1", one, "conditionArgNum2", one, "conditionArgStr1", new List<object> { "" }, "zakoLevel", one, "bossLevel", one, "zakoRound", one,
                "bossRound", one, "map", new List<object> { (long)StrId.cnv(map) }, "wave", new List<object> { wave }, "weakAttr", one);
        }

        // A row added to a table (made if missing).
        internal static void add<TAccessor>(string table, string id, params object[] kv)
        {
            if (!tables_g.ContainsKey(table)) tables_g[table] = new Dictionary<string, Dictionary<string, object>>();
            tables_g[table][id] = row<TAccessor>(id, kv);
        }
    }
}
