// The host's part for the minigames a scene starts (MiniGamePrefab.cs has the minigame stages): the plain scripts of the
// story's quiz section (GameServer.Quiz), as a local build reads them, and the prefabs they load: the minigames' layout (the scenario's layout, on which the script makes
// the node a minigame sits on), the quiz's body with its two answer buttons, its time gauge, and no life or score marks, and
// the tap actions' bodies (the momentary game's, the kinetic vision's).
using System;
using System.Reflection;
using UnityEngine;

namespace Host
{
    public static class ScenarioGamePrefab
    {
        public const string Layout = "MiniGameLayout", Node = "minigameNode", QuizBody = "MiniGame_Quiz", MomentaryBody = "MiniGame_Momentary",
            KineticBody = "MiniGame_KineticVision";

        /// <summary>The quiz section's scene: the quiz asked of the server, played (a question, answered by a tap on an answer or by
        /// the time limit) and its end sent; then the tap actions: the momentary game (the flag rises 1 s after the start, a
        /// tap before it loses, after it wins, no tap in 5 s loses), then the kinetic vision (a gauge filling over 2 s, again and
        /// again, stopped by the tap where it stands).</summary>
        public static void Scripts(string dir)
        {
            var s = GameServer.Quiz.Script;
            script(dir, s, game(s, QuizBody, "quiz_apiCallStart", "quiz_play", "quiz_apiCallEnd")
                + game(s, MomentaryBody, "momentary_play", "<integer>5000</integer><integer>1000</integer><boolean>true</boolean>")
                + game(s, KineticBody, "kineticVision_play", "<number>2</number>"));
        }

        // A scene: the layout and a node on it, then its minigames.
        static void script(string dir, string s, string games)
        {
            StoryPrefab.script(dir, s, StoryPrefab.call(s, "createLayouter", str(Layout)) + StoryPrefab.call(s, "createNodeEmpty", str(Node) + str(Layout)) + games);
        }

        // A minigame on the node, its steps (a step's arguments follow it), its result shown for 1 s, the minigame put away.
        static string game(string s, string body, params string[] steps)
        {
            var calls = "";
            for (int i = 0; i < steps.Length; i++)
                calls += StoryPrefab.call(s, steps[i], i + 1 < steps.Length && steps[i + 1].StartsWith("<") ? steps[++i] : "");
            return StoryPrefab.call(s, "setupMiniGame", str(body) + str(body) + str(Node)) + calls + StoryPrefab.call(s, "waitSecOrTap", "<number>1</number>")
                + StoryPrefab.call(s, "deleteMiniGame", str(body));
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
            // The momentary game's body: its flag, no fakes.
            var momentary = (GameObject)Resources.Load("pages/" + MomentaryBody, typeof(GameObject));
            momentary.AddComponent<RectTransform>();
            HomePrefab.set(momentary.GetComponent<Scenario.MiniGame.TapAction.Momentary.Body>(), "fakeList_", new GameObject[0]);
            AssetBundle.Provide(MomentaryBody, momentary);
            var kinetic = (GameObject)Resources.Load("pages/" + KineticBody, typeof(GameObject));
            kinetic.AddComponent<RectTransform>();
            kinetic.GetComponent<Scenario.MiniGame.TapAction.KineticVision.Body>();
            AssetBundle.Provide(KineticBody, kinetic);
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
