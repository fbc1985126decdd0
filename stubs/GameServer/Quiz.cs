// Stand-in for the game server's quiz endpoints (questquiz/start_quiz, end_quiz) and the story's quiz section: a scenario
// section of the story's chapter with quiz data, whose scene (the host's plain script) plays the quiz and two tap actions;
// and two scenario sections after it whose scenes play the flappy and the volleyball minigame. The recipe asks
// one question of two answers with one life and 10 s; each right answer pays the recipe's gold. The
// recipe's answer count is the one column named with a capital (AnswerNumber: the hash its accessor reads).
using System.Collections.Generic;

namespace GameServer
{
    public static class Quiz
    {
        public const string Section = "sec_host_05", Recipe = "quiz_host", Question = "quiz_q_host", Script = "host_quiz", Sheet = "quiz_host_msg",
            FlappySection = "sec_host_06", FlappyScript = "host_flappy", VolleyballSection = "sec_host_07", VolleyballScript = "host_volleyball";

        /// <summary>The gold each right answer pays.</summary>
        public const long Gold = 100;

        internal static void addTables()
        {
            section(Section, Script, 5);
            section(FlappySection, FlappyScript, 6);
            section(VolleyballSection, VolleyballScript, 7);
            Tables.add<MsgPackTable.Quest_Quiz_RecipeTableAccessorBase>("quest_quiz_recipe", Recipe, "questType", 1L, "sectionId", (long)PMath.CRC32.compute(Section),
                "questionsCount", 1L, "life", 1L, "timelimitSeconds", 10L, "AnswerNumber", 2L, "msgSheetId", Sheet);
            Tables.add<MsgPackTable.Quest_Quiz_QuestionTableAccessorBase>("quest_quiz_question", Question, "sentence", "quiz_q_host_q",
                "successes", new List<object> { "quiz_q_host_a1" }, "failures", new List<object> { "quiz_q_host_a2" });
            addSheet();
        }

        // A scenario section of the story's chapter, at its place, with its level and script.
        static void section(string id, string script, long place)
        {
            Tables.add<MsgPackTable.Quest_SectionTableAccessorBase>("story_quest_section", id, "partId", (long)PMath.CRC32.compute(Story.Part),
                "chapterId", (long)PMath.CRC32.compute(Story.Chapter), "sortPriority", place, "titleIndex", place, "scenario", "lv_" + id);
            Tables.add<MsgPackTable.Quest_LevelTableAccessorBase>("story_quest_level", "lv_" + id, "questId", script);
        }

        // The quiz's own message sheet (the server's, not the game's): its question and answers, so that the answer buttons show.
        internal static void addSheet()
        {
            foreach (var (id, text) in new[] { ("quiz_q_host_q", "1 + 1 = ?"), ("quiz_q_host_a1", "2"), ("quiz_q_host_a2", "3") })
                Tables.add<MsgPackTable.AccessorBase>(Sheet, id, "jp", text);
        }

        /// <summary>The section's quiz data, for its entry in the story's sections.</summary>
        public static Dictionary<string, object> Data()
        {
            return Api.map("quest_quiz_recipe_id", Recipe);
        }

        /// <summary>The result for a quiz path, or null when the path is not one.</summary>
        public static Dictionary<string, object> Answer(string path, Dictionary<string, object> param, Dictionary<string, long> resource)
        {
            switch (path)
            {
                case "api/v2/questquiz/start_quiz":
                    return Api.map("gold_per_question", Gold, "life", 1L, "questions_count", 1L, "quest_quiz_question_ids", new List<object> { Question });
                case "api/v2/questquiz/end_quiz":
                    // The right answers the user gave are paid in gold.
                    lock (resource) resource["gold"] += Gold * System.Convert.ToInt64(param["correct_answers_count"]);
                    return Api.map("gold", resource["gold"]);
                default:
                    return null;
            }
        }
    }
}
