// Stand-in for the game server's part in the tutorial: the main chain's steps in the tutorial progress table (its first step,
// the intro scenario, the first battle, the opening scenario, the second battle, the ending scenario, then the end: a step past
// every one the tutorial page plays goes home), each battle's section, level and stage (the story's area, map and wave), a new
// account starting at the first step while the host or a test sets it, and each user's step as set_tutorial_step and a battle's
// end move it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public sealed partial class Server
    {
        /// <summary>A new account starts at the tutorial's first step while set; unset (the default), at its end.</summary>
        public bool Tutorial { get; set; }
    }

    public static partial class Tables
    {
        /// <summary>The main chain's steps, in order; the tutorial page's scripts (the host puts them as plain scripts).</summary>
        public static readonly string[] TutorialSteps = { "main_init", "main_intro", "main_1stBtl", "main_opMovie", "main_2ndBtl", "main_endScenario", Api.MainStep };
        public static readonly string[] TutorialScripts = { "tutorial_001", "tutorial_002", "tutorial_003" };

        static void addTutorial()
        {
            for (int i = 0; i < TutorialSteps.Length; i++)
                tables_g["tutorial_progress"][TutorialSteps[i]] = Api.map("id", TutorialSteps[i], "stepIndex", (long)i + 1,
                    "next", i + 1 < TutorialSteps.Length ? (long)StrId.cnv(TutorialSteps[i + 1]) : 0L, "sectionId", 0L);
            foreach (var n in new[] { "01", "02" })
            {
                add<MsgPackTable.Quest_SectionTableAccessorBase>("story_quest_section", "story_tutorial_01_01_" + n, "normal", "lv_tutorial_01_01_" + n);
                add<MsgPackTable.Quest_LevelTableAccessorBase>("story_quest_level", "lv_tutorial_01_01_" + n, "questId", "stage_tutorial_01_01_" + n + "_1");
                stage("stage_data_story", "stage_tutorial_01_01_" + n + "_1", AreaScript, "map_host", "wave_host");
            }
            // The guide whose icon the hanger's and party top's tutorial bubbles show (its second icon).
            add<MsgPackTable.Chara_BaseTableAccessorBase>("chara_base", "cbase_004_01", "icon2", "icon2_cbase_004_01.unity3d");
        }
    }

    sealed partial class Api
    {
        string mainStep(User user)
        {
            return user.MainStep ?? MainStep;
        }

        void startTutorial(User user)
        {
            if (server_.Tutorial) user.MainStep = Tables.TutorialSteps[0];
        }

        // The step of the index sent becomes the user's.
        Dictionary<string, object> setTutorialStep(User user, Dictionary<string, object> param)
        {
            user.MainStep = Tables.TutorialSteps[Convert.ToInt32(param["step"]) - 1];
            return map("profile", property(user)["profile"]);
        }

        // A tutorial battle starts and ends as a story battle; its end moves the user to the step after it.
        Dictionary<string, object> tutorialStage(User user, string path, Dictionary<string, object> param)
        {
            var result = Battle.Answer(path.Replace("tutorial/", "singlequest/"), param, user.Party, () => property(user));
            if (path.EndsWith("end_stage")) user.MainStep = Tables.TutorialSteps[Array.IndexOf(Tables.TutorialSteps, mainStep(user)) + 1];
            result["tutorial_progress"] = tutorialProgress(user);
            return result;
        }
    }
}
