// Stand-in for the game server's story endpoints: the quest top's lists (parts, chapters, sections) of the story the
// server holds, and the stage information the story briefing asks for (no supporters, no preset party, no advantage units).
// The story is one part with one chapter of four sections, a scenario, a battle, a shooting and a defense minigame (Tables.Story.cs
// holds their rows), a quiz, a flappy and a volleyball section (Quiz.cs), a battle with a stronger enemy (Tables.Fight.cs), beside
// the single-player event's part (Event.cs), and a ninth, a scenario section that the battle section's win opens (its row's nextOpen);
// a test may give an account more sections (User.Sections). Each account keeps its sections' status at each level (0 new, 1 played,
// 2 cleared, 4 not open yet): a level won or read is cleared and opens the section its row names next; the chapter list counts them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public static class Story
    {
        public const string Part = "part_host", Chapter = "chap_host", ScenarioSection = "sec_host_01", BattleSection = "sec_host_02", ShootingSection = "sec_host_03", DefenseSection = "sec_host_04",
            StrongSection = "sec_host_08", NextSection = "sec_host_09";

        /// <summary>The story's sections as a fresh account sees them: new, unread and not fought.</summary>
        public static IEnumerable<object> Sections()
        {
            yield return section(ScenarioSection, "scenario", level(), "normal", null, "hard", null);
            yield return section(BattleSection, "scenario", null, "normal", level(), "hard", level());
            yield return section(ShootingSection, "scenario", null, "normal", level(), "hard", level());
            yield return section(DefenseSection, "scenario", null, "normal", level(), "hard", level());
            yield return section(Quiz.Section, "scenario", level(), "normal", null, "hard", null, "quiz", Quiz.Data());
            foreach (var id in new[] { Quiz.FlappySection, Quiz.VolleyballSection }) yield return section(id, "scenario", level(), "normal", null, "hard", null);
            yield return section(StrongSection, "scenario", null, "normal", level(), "hard", level());
            yield return section(NextSection, "scenario", level(4L), "normal", null, "hard", null);
        }

        /// <summary>
        /// A level ("scenario", "normal" or "hard") of the account's section played: cleared (2) when won or read, else played (1)
        /// if it was new; once cleared, the section its row opens next is new (0). The sections changed, as modified_sections lists them.
        /// </summary>
        public static List<object> Played(List<object> sections, object sectionId, string level, bool cleared)
        {
            var modified = new List<object>();
            lock (sections)
            {
                var sec = find(sections, sectionId);
                var at = levelOf(sec, level);
                if (at == null) return modified;
                var status = Convert.ToInt64(at["status"]);
                var now = Math.Max(status, cleared ? 2L : 1L);
                at["status"] = now;
                if (now != status) modified.Add(sec);
                var next = cleared ? find(sections, Tables.NextOpen((string)sectionId)) : null;
                var first = firstLevel(next);
                if (first == null || Convert.ToInt64(first["status"]) != 4L) return modified;
                first["status"] = 0L;
                modified.Add(next);
            }
            return modified;
        }

        static Dictionary<string, object> find(List<object> sections, object sectionId)
        {
            return sections.Cast<Dictionary<string, object>>().FirstOrDefault(sec => Equals(sec["section_id"], sectionId));
        }

        // A section's level ("scenario", "normal" or "hard"), or null when it has none.
        static Dictionary<string, object> levelOf(Dictionary<string, object> sec, string level)
        {
            return sec != null && sec.TryGetValue(level, out var l) ? l as Dictionary<string, object> : null;
        }

        // The level a section is opened and counted by: its scenario's, else its normal one.
        static Dictionary<string, object> firstLevel(Dictionary<string, object> sec)
        {
            return levelOf(sec, "scenario") ?? levelOf(sec, "normal");
        }

        // A chapter's status and progress from the account's sections of it: the sections cleared at normal (a scenario's read
        // counts) and at hard; new while none is played, cleared once each is, else played.
        static Dictionary<string, object> progress(List<object> sections, Dictionary<string, object> chapter)
        {
            // (Not open yet counts as new.)
            Func<Dictionary<string, object>, long> status = l => l == null || Convert.ToInt64(l["status"]) == 4L ? 0L : Convert.ToInt64(l["status"]);
            List<Dictionary<string, object>> own;
            lock (sections) own = sections.Cast<Dictionary<string, object>>().Where(sec => Equals(sec["chapter_id"], chapter["chapter_id"])).ToList();
            var normal = own.Count(sec => status(firstLevel(sec)) >= 2);
            chapter["progress"] = Api.map("normal", (long)normal, "hard", (long)own.Count(sec => status(levelOf(sec, "hard")) >= 2));
            chapter["status"] = normal == own.Count ? 2L : own.Any(sec => status(firstLevel(sec)) > 0 || status(levelOf(sec, "hard")) > 0) ? 1L : 0L;
            return chapter;
        }

        /// <summary>The chapters with their status and progress as the account's sections give them.</summary>
        public static List<object> Progress(List<object> sections, IEnumerable<object> chapters)
        {
            return chapters.Select(c => (object)progress(sections, (Dictionary<string, object>)c)).ToList();
        }

        /// <summary>
        /// The result for a story path, or null when the path is not one.
        /// </summary>
        public static Dictionary<string, object> Answer(string path, Dictionary<string, object> param, List<object> sections, Dictionary<string, object> frontier)
        {
            switch (path)
            {
                case "api/v2/quest/get_parts":
                    List<object> parts = new List<object>(), frontiers = new List<object>();
                    if (asked(param, "quest_type").Any(t => System.Convert.ToInt64(t) == 1))
                    {
                        parts.AddRange(new[] { Api.map("part_id", Part, "quest_type", 1L, "status", 0L), Event.PartOfStory() });
                        frontiers.Add(frontier);
                    }
                    if (asked(param, "quest_type").Any(t => System.Convert.ToInt64(t) == Multi.QuestType)) parts.Add(Api.map("part_id", Multi.Part, "quest_type", Multi.QuestType, "status", 0L));
                    if (asked(param, "quest_type").Any(t => System.Convert.ToInt64(t) == Multi.EvQuestType)) parts.Add(Api.map("part_id", Multi.EvPart, "quest_type", Multi.EvQuestType, "status", 0L));
                    return Api.map("parts", parts, "frontieres", frontiers);
                case "api/v2/quest/get_chapters":
                    var chapters = new List<object>();
                    if (asked(param, "part_id").Contains(Part))
                        chapters.Add(progress(sections, Api.map("chapter_id", Chapter, "part_id", Part, "quest_type", 1L)));
                    if (asked(param, "part_id").Contains(Event.Part)) chapters.AddRange(Progress(sections, Event.Chapters()));
                    if (asked(param, "part_id").Contains(Multi.Part))
                        chapters.Add(Multi.ChapterInfo());
                    if (asked(param, "part_id").Contains(Multi.EvPart)) chapters.Add(Multi.ChapterInfo(true));
                    return Api.map("chapters", chapters, "frontieres", new List<object>());
                case "api/v2/quest/get_sections":
                    // The sections of the chapters asked for.
                    var chapterIds = asked(param, "chapter_id").ToList();
                    lock (sections)
                        return Api.map("chapters", new[] { false, true }.Where(ev => chapterIds.Contains(ev ? Multi.EvChapter : Multi.Chapter)).Select(ev => (object)Multi.ChapterInfo(ev)).ToList(), "festa_unread_count", 0L,
                            "sections", sections.Where(s => chapterIds.Contains(((Dictionary<string, object>)s)["chapter_id"])).ToList());
                case "api/v2/singlequest/get_stage_info":
                    return Api.map("advantage_units", new List<object>(), "supporters", new List<object>());
                default:
                    return null;
            }
        }

        // The values of a key that a request asks for: its own, or those of its conditions.
        static IEnumerable<object> asked(Dictionary<string, object> param, string key)
        {
            object v;
            if (param.TryGetValue(key, out v)) return new[] { v };
            return param.TryGetValue("conditions", out v) ? ((IEnumerable<object>)v).Cast<Dictionary<string, object>>().Where(c => c.ContainsKey(key)).Select(c => c[key]) : new object[0];
        }

        static Dictionary<string, object> level(long status = 0L)
        {
            return Api.map("status", status, "high_score", 0L, "missions", new List<object>());
        }

        static Dictionary<string, object> section(string id, params object[] levels)
        {
            var s = Api.map("section_id", id, "part_id", Part, "chapter_id", Chapter, "quest_type", 1L, "start_at", 0L, "banner_label", "");
            for (int i = 0; i < levels.Length; i += 2) s[(string)levels[i]] = levels[i + 1];
            return s;
        }
    }
}
