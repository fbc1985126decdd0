// Stand-in for the game server's single-player event, which the story top lists among its parts (quest/get_parts) and the
// festival's chapter list (festa/get_chapters) names: one part with one chapter of one battle section, new and not
// fought, whose stage is the story battle's area and wave on its map; and the rows of its part, chapter, section, level
// and stage.
using System.Collections.Generic;

namespace GameServer
{
    public static class Event
    {
        public const string Part = "evpart_host", Chapter = "evchap_host", Section = "evsec_host_01", Level = "evlv_host_01", Stage = "evst_host";

        /// <summary>The event's part among the story's parts (quest/get_parts): the story top lists it as a special part.</summary>
        public static Dictionary<string, object> PartOfStory()
        {
            return Api.map("part_id", Part, "quest_type", 2L, "status", 0L);
        }

        /// <summary>The event's chapters, as festa/get_chapters and quest/get_chapters list them (quest type 2: a single-player event).</summary>
        public static List<object> Chapters()
        {
            return new List<object> { Api.map("chapter_id", Chapter, "part_id", Part, "quest_type", 2L, "status", 0L, "progress", Api.map("normal", 0L, "hard", 0L)) };
        }

        /// <summary>The event's sections as a fresh account sees them.</summary>
        public static IEnumerable<object> Sections()
        {
            yield return Api.map("section_id", Section, "part_id", Part, "chapter_id", Chapter, "quest_type", 2L, "start_at", 0L, "banner_label", "",
                "normal", Api.map("status", 0L, "high_score", 0L, "missions", new List<object>()), "hard", null);
        }

        internal static void addTables()
        {
            long part = StrId.cnv(Part), chapter = StrId.cnv(Chapter);
            Tables.add<MsgPackTable.Update_Quest_PartTableAccessorBase>("update_quest_part", Part);
            // The story top and the event's chapter list read the part from the story's part table.
            Tables.add<MsgPackTable.Story_Quest_PartTableAccessorBase>("story_quest_part", Part, "sortPriority", 2L, "titleIndex", 2L, "banner", "bnr_" + Part);
            Tables.add<MsgPackTable.Quest_ChapterTableAccessorBase>("update_quest_chapter", Chapter, "partId", part, "listBanner", "bnr_" + Chapter, "topBanner", "bnr_" + Chapter);
            Tables.add<MsgPackTable.Quest_SectionTableAccessorBase>("update_ev_sgl_quest_section", Section, "partId", part, "chapterId", chapter, "sortPriority", 1L,
                "titleIndex", 1L, "normal", Level);
            Tables.add<MsgPackTable.Quest_LevelTableAccessorBase>("update_ev_sgl_quest_level", Level, "questId", Stage, "recomLv", 1L);
            Tables.stage("stage_data_update_ev_sgl", Stage, Tables.AreaScript, "map_host", "wave_host");
        }
    }
}
