// The host's part for the scenario minigames: the plain script of the story's quiz section (GameServer.Quiz), as a local
// build reads it, and the prefabs it loads: the minigames' layout (the scenario's layout, on which the script makes the node
// a minigame sits on) and the quiz's body with its two answer buttons, its time gauge, and no life or score marks.
using System;
using System.Reflection;
using UnityEngine;

namespace Host
{
    public static class MiniGamePrefab
    {
        public const string Layout = "MiniGameLayout", Node = "minigameNode", QuizBody = "MiniGame_Quiz";

        /// <summary>The quiz section's scene: the layout and its node, the quiz on it, asked of the server, played (a question,
        /// answered by a tap on an answer or by the time limit), its end sent, its result shown for 1 s and the quiz put away.</summary>
        public static void Scripts(string dir)
        {
            var s = GameServer.Quiz.Script;
            StoryPrefab.script(dir, s, StoryPrefab.call(s, "createLayouter", str(Layout)) + StoryPrefab.call(s, "createNodeEmpty", str(Node) + str(Layout))
                + StoryPrefab.call(s, "setupMiniGame", str("quiz") + str(QuizBody) + str(Node)) + StoryPrefab.call(s, "quiz_apiCallStart")
                + StoryPrefab.call(s, "quiz_play") + StoryPrefab.call(s, "quiz_apiCallEnd") + StoryPrefab.call(s, "waitSecOrTap", "<number>1</number>") + StoryPrefab.call(s, "deleteMiniGame", str("quiz")));
        }

        public static void Prefabs()
        {
            // The layout as it is built (no footer or stage): its message window (hidden), its tap area and command selector.
            var layout = StoryPrefab.built(Layout, typeof(RectTransform), typeof(Scenario.AliceLayoutComponents));
            var components = layout.GetComponent<Scenario.AliceLayoutComponents>();
            var window = HomePrefab.part<Scenario.MessageWindow>(layout, Layout + "/messageWindow_");
            window.gameObject.SetActive(false);
            HomePrefab.set(components, "messageWindow_", window);
            HomePrefab.set(components, "addMWList_", new Scenario.MessageWindow[0]);
            HomePrefab.set(components, "collider_", HomePrefab.part<UI.UIGraphicPointerInsideChecker>(layout, Layout + "/collider_"));
            HomePrefab.set(components, "commandSelector_", HomePrefab.part<Script.CommandSelector>(layout, Layout + "/commandSelector_"));
            AssetBundle.Provide(Layout, layout);

            var quiz = (GameObject)Resources.Load("pages/" + QuizBody, typeof(GameObject));
            quiz.AddComponent<RectTransform>();
            var body = quiz.GetComponent<Scenario.MiniGame.Quiz.Body>();
            var buttons = new Scenario.MiniGame.Quiz.QuizButton[2];
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i] = HomePrefab.part<Scenario.MiniGame.Quiz.QuizButton>(quiz, QuizBody + "/answer" + i);
                buttons[i].gameObject.AddComponent<Animator>();
            }
            HomePrefab.set(body, "selectBtnList_", buttons);
            var gauge = held(body, "timer_");
            HomePrefab.set(gauge, "body_", HomePrefab.part<RectTransform>(quiz, QuizBody + "/timer"));
            foreach (var f in new[] { "life_", "score_" })
            {
                var marks = held(body, f);
                var field = marks.GetType().GetField("body_", BindingFlags.NonPublic | BindingFlags.Instance);
                field.SetValue(marks, Array.CreateInstance(field.FieldType.GetElementType(), 0));
            }
            AssetBundle.Provide(QuizBody, quiz);
            // The layout's sprite bundle, which the app holds: blank.
            HomePrefab.AppBundles("layouterAssets");
        }

        // A serialized class of a component's field, made and set.
        static object held(Component owner, string field)
        {
            var f = owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance);
            var value = Activator.CreateInstance(f.FieldType, true);
            f.SetValue(owner, value);
            return value;
        }

        static string str(string s) => "<string>" + s + "</string>";
    }
}
