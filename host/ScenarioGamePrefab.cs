// The host's part for the minigames a scene starts (MiniGamePrefab.cs has the minigame stages): the plain scripts of the
// story's quiz section (GameServer.Quiz), as a local build reads them, and the prefabs they load: the minigames' layout (the scenario's layout, on which the script makes
// the node a minigame sits on), the quiz's body with its two answer buttons, its time gauge, and no life or score marks, and
// the tap actions' bodies (the momentary game's, the kinetic vision's); the flappy and volleyball sections' scripts and prefabs.
using System;
using System.Reflection;
using UnityEngine;
using Flappy = Scenario.MiniGame.TapAction.Flappy;
using Volleyball = Scenario.MiniGame.Volleyball;

namespace Host
{
    public static class ScenarioGamePrefab
    {
        public const string Layout = "MiniGameLayout", Node = "minigameNode", QuizBody = "MiniGame_Quiz", MomentaryBody = "MiniGame_Momentary",
            KineticBody = "MiniGame_KineticVision", FlappyBody = "MiniGame_Flappy",
            VolleyballBody = "MiniGame_Volleyball";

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
            // The flappy section's scene: the game in its normal mode, played until the reader leaves it (its title's or result's exit).
            var f = GameServer.Quiz.FlappyScript;
            script(dir, f, game(f, FlappyBody, "flappy_setGameMode", "<integer>0</integer>", "flappy_waitLoadEnd", "flappy_waitRequestEnd", "flappy_waitPlayEnd"));
            script(dir, GameServer.Quiz.VolleyballScript, Volleyball(GameServer.Quiz.VolleyballScript));
        }

        /// <summary>
        /// The volleyball section's scene: a game of one set to 2 points, no deuce, three players a side, each with the skills
        /// of its side at every position. The reader's side picks, at each of its actions, a sure skill (listed first) or one
        /// that fails; the other side's serve succeeds and its receive and block fail, so each point goes to the reader's
        /// side unless its pick fails. The steps run until the result (progress 10), which shows 1 s.
        /// </summary>
        static string Volleyball(string s)
        {
            string call(string id, params string[] args) => StoryPrefab.call(s, id, string.Concat(args));
            string num(string tag, object v) => "<" + tag + ">" + v + "</" + tag + ">";
            var sides = new[] { new[] { ("Spike", 0, 1), ("Net", 0, 0), ("Dig", 1, 1), ("Miss", 1, 0), ("Set", 3, 1), ("Drop", 3, 0) }, new[] { ("Serve", 0, 1), ("Fumble", 1, 0) } };
            var body = "";
            foreach (var side in sides)
                foreach (var (name, type, rate) in side)
                    body += call("volleyball_removeAllTmpParam") + call("volleyball_setTmpParam", str("name"), str(name)) + call("volleyball_setTmpParam", str("type"), num("integer", type))
                        + call("volleyball_setTmpParam", str("rate"), num("number", rate)) + call("volleyball_setupSkillParam", str(name));
            for (int i = 0; i < 6; i++)
            {
                body += call("volleyball_removeAllTmpParam") + call("volleyball_setTmpParam", str("name"), str((i < 3 ? "Self" : "Other") + (i % 3 + 1)))
                    + call("volleyball_setTmpParam", str("team"), num("integer", i / 3)) + call("volleyball_setTmpParam", str("position"), num("integer", i % 3))
                    + call("volleyball_setTmpParam", str("stamina"), num("number", 10)) + call("volleyball_removeAllTmpSkill");
                for (int pos = 0; pos < 3; pos++)
                    foreach (var skill in sides[i / 3]) body += call("volleyball_setTmpSkill", num("integer", pos), str(skill.Item1));
                body += call("volleyball_setupUnitParam", num("integer", i));
            }
            body += call("volleyball_setupGame", num("integer", 1), num("integer", 2), "<boolean>false</boolean>") + call("volleyball_progressReset")
                + "<label id=\"" + s + ":next\"/><if><ne>" + call("volleyball_progressNext") + num("integer", 10) + "</ne><state_block><goto>" + str("next") + "</goto></state_block></if>";
            return played(s, VolleyballBody, body);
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
            return played(s, body, calls);
        }

        static string played(string s, string body, string calls)
        {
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
            var flappy = StoryPrefab.built(FlappyBody, typeof(RectTransform), typeof(Flappy.Handler));
            HomePrefab.set(flappy.GetComponent<Flappy.Handler>(), "prefab_", Flappy());
            AssetBundle.Provide(FlappyBody, flappy);
            // The volleyball game and its overlay: the status, the title of the pick, the root of its buttons (a button with its text).
            var volleyball = StoryPrefab.built(VolleyballBody, typeof(RectTransform), typeof(Volleyball.Body));
            var overlay = StoryPrefab.built("Overray", typeof(RectTransform), typeof(Volleyball.Overray));
            HomePrefab.set(overlay.GetComponent<Volleyball.Overray>(), "status_", MiniGamePrefab.child<UnityEngine.UI.Text>(overlay, "status"));
            HomePrefab.set(overlay.GetComponent<Volleyball.Overray>(), "title_", MiniGamePrefab.child<UnityEngine.UI.Text>(overlay, "title"));
            HomePrefab.set(overlay.GetComponent<Volleyball.Overray>(), "selectRoot_", obj(overlay, "select"));
            var button = StoryPrefab.built("btn", typeof(RectTransform), typeof(UnityEngine.UI.Button));
            MiniGamePrefab.child<UnityEngine.UI.Text>(button, "text");
            HomePrefab.set(overlay.GetComponent<Volleyball.Overray>(), "btnPrefab_", button.GetComponent<UnityEngine.UI.Button>());
            HomePrefab.set(volleyball.GetComponent<Volleyball.Body>(), "overrayPrefab_", overlay.GetComponent<Volleyball.Overray>());
            AssetBundle.Provide(VolleyballBody, volleyball);
            // The layout's sprite bundle, which the app holds: blank.
            HomePrefab.AppBundles("layouterAssets");
        }

        /// <summary>
        /// The flappy game's body (made by its handler at the root) in the normal mode: its cameras, the tap button over the
        /// screen, the title, the tap prompt, the result with its restart and exit buttons, the score, the pause button and
        /// window; the character (a box of 0.4 with a body, rising at 2.45 a tap against a gravity of 9.8: a tap every 0.5 s of
        /// its physics, 25 frames, keeps it level) starting at x -1; the course of five obstacles 3 apart at height 0, each with
        /// a piece above and below a gap of 2, scrolling at 3 a second, 10 points each one passed.
        /// </summary>
        static Flappy.Body Flappy()
        {
            var body = StoryPrefab.built("Flappy", typeof(RectTransform), typeof(Flappy.Body)).GetComponent<Flappy.Body>();
            var go = body.gameObject;
            HomePrefab.set(body, "objCamera_", MiniGamePrefab.child<Camera>(go, "objCamera"));
            HomePrefab.set(body, "mainCamera_", MiniGamePrefab.child<Camera>(go, "mainCamera"));
            var render = MiniGamePrefab.child<Flappy.RenderCamera>(go, "render");
            HomePrefab.set(render, "renderCamera_", MiniGamePrefab.child<Camera>(render.gameObject, "camera"));
            HomePrefab.set(render, "image_", MiniGamePrefab.screen<UI.UIRawImageEx>(render.gameObject, "image"));
            HomePrefab.set(body, "renderCamera_", render);
            HomePrefab.set(body, "btn_", MiniGamePrefab.screen<UI.UIButtonEx>(go, "btn"));

            var ui = MiniGamePrefab.child<Flappy.UICtrl>(go, "ui");
            var title = part<Flappy.Title>(ui, "title_", "txt_");
            HomePrefab.set(title, "aprilFools_", obj(title.gameObject, "april"));
            HomePrefab.set(title, "race_", obj(title.gameObject, "race"));
            HomePrefab.set(title, "exitBtn_", MiniGamePrefab.child<UI.UIButtonEx>(title.gameObject, "exit"));
            part<Flappy.TapToStart>(ui, "tapToStart_", "tapTxt_");
            foreach (var f in new[] { "result_", "clear_", "over_" })
            {
                var result = f == "result_" ? part<Flappy.Result>(ui, f, "resultTxt_", "scoreTxt_") : part<Flappy.RaceResult>(ui, f, "resultTxt_", "scoreTxt_", "rankTxt_");
                HomePrefab.set(result, "restartBtn_", MiniGamePrefab.child<UI.UIButtonEx>(result.gameObject, "restart"));
                HomePrefab.set(result, "endBtn_", MiniGamePrefab.child<UI.UIButtonEx>(result.gameObject, "end"));
            }
            // The score's and the rank's texts sit in a frame each (ScoreRank shows the frame).
            var score = MiniGamePrefab.child<Flappy.ScoreRank>(ui.gameObject, "scoreRank");
            HomePrefab.set(score, "scoreTxt_", MiniGamePrefab.child<UI.UITextEx>(obj(score.gameObject, "score"), "txt"));
            HomePrefab.set(score, "rankTxt_", MiniGamePrefab.child<UI.UITextEx>(obj(score.gameObject, "rank"), "txt"));
            HomePrefab.set(score, "graph_", MiniGamePrefab.child<Flappy.Graph>(score.gameObject, "graph"));
            HomePrefab.set(ui, "scoreRank_", score);
            HomePrefab.set(ui, "pauseBtn_", MiniGamePrefab.child<UI.UIButtonEx>(ui.gameObject, "pause"));
            var pause = MiniGamePrefab.child<Flappy.PauseWin>(ui.gameObject, "pauseWin");
            foreach (var f in new[] { "restartBtn_", "closeBtn_", "exitBtn_" }) HomePrefab.set(pause, f, MiniGamePrefab.child<UI.UIButtonEx>(pause.gameObject, f));
            HomePrefab.set(ui, "pauseWin_", pause);
            HomePrefab.set(body, "ui_", ui);

            var chara = MiniGamePrefab.child<Flappy.CharaCtrl>(go, "chara");
            var player = ScriptableObject.CreateInstance<Flappy.Data.Player>();
            player.initPos = new Vector2(-1f, 0f);
            player.rising = 2.45f;
            HomePrefab.set(chara, "data_", player);
            HomePrefab.set(chara, "anim_", chara.gameObject.AddComponent<Animator>());
            HomePrefab.set(chara, "normal_", obj(chara.gameObject, "normal"));
            HomePrefab.set(chara, "huge_", obj(chara.gameObject, "huge"));
            chara.gameObject.AddComponent<Rigidbody>();
            chara.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.4f, 1f);
            chara.gameObject.layer = LayerMask.NameToLayer("MiniGame");
            HomePrefab.set(body, "chara_", chara);

            var obstacle = StoryPrefab.built("obstacle", typeof(Flappy.Obstacle)).GetComponent<Flappy.Obstacle>();
            foreach (var (f, y) in new[] { ("up_", 2.5f), ("down_", -2.5f) })
            {
                var piece = MiniGamePrefab.child<BoxCollider>(obstacle.gameObject, f);
                piece.center = new Vector3(0f, y, 0f);
                piece.size = new Vector3(0.6f, 5f, 1f);
                piece.gameObject.layer = LayerMask.NameToLayer("Enemy");
                HomePrefab.set(obstacle, f, piece.transform);
            }
            var course = ScriptableObject.CreateInstance<Flappy.Data.Obstacle>();
            HomePrefab.set(course, "list_", new[] { new Flappy.Data.Obstacle.Info { name = "mid" } });
            course.score = 10;
            course.scroll = -3f;
            course.space = 3f;
            var pattern = ScriptableObject.CreateInstance<Flappy.Data.Pattern>();
            pattern.line = new[] { "mid", "mid", "mid", "mid", "mid" };
            pattern.item = new Flappy.Data.Pattern.Item { name = "star", index = -1 };   // no item on the course
            var wave = ScriptableObject.CreateInstance<Flappy.Data.Wave>();
            wave.list = new[] { pattern };
            var items = ScriptableObject.CreateInstance<Flappy.Data.Item>();
            items.list = new[] { new Flappy.Data.Item.Info { name = "star" } };
            var item = StoryPrefab.built("item", typeof(Flappy.Item)).GetComponent<Flappy.Item>();
            HomePrefab.set(item, "data_", items);
            var april = MiniGamePrefab.child<Flappy.AprilFoolsManager>(go, "april");
            HomePrefab.set(april, "wave_", wave);
            HomePrefab.set(april, "itemData_", items);
            HomePrefab.set(april, "chara_", chara);
            HomePrefab.set(april, "itemPrefab_", item);
            HomePrefab.set(april, "emission_", MiniGamePrefab.child<Flappy.Emission>(april.gameObject, "emission"));
            HomePrefab.set(april, "obstaclePrefab_", obstacle);
            HomePrefab.set(april, "data_", course);
            HomePrefab.set(body, "aprilMngr_", april);
            HomePrefab.set(body, "raceMngr_", MiniGamePrefab.child<Flappy.RaceManager>(go, "race"));
            return body;
        }

        // A screen of the flappy game's UI with its texts.
        static T part<T>(Component ui, string field, params string[] texts) where T : Component
        {
            var part = MiniGamePrefab.child<T>(ui.gameObject, field.TrimEnd('_'));
            foreach (var t in texts) HomePrefab.set(part, t, MiniGamePrefab.child<UI.UITextEx>(part.gameObject, t.TrimEnd('_')));
            HomePrefab.set(ui, field, part);
            return part;
        }

        static GameObject obj(GameObject parent, string name) => MiniGamePrefab.child<RectTransform>(parent, name).gameObject;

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
