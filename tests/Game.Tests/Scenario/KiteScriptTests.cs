/*
 * These tests write small Kite scripts into a temporary folder and drain the setup coroutine of a
 * KitePlayer at once. They bind lambdas that record what the script passes into a list, then step
 * update() until it returns false. The tests check the recorded values, the number of frames taken
 * and the player's error state. The two engine tests use binders from the game itself, and the
 * date test sets the server clock first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using FunctionUtil;
using Kite;
using Xunit;

namespace Game.Tests.Scenario
{
    // Kite scripts of the test's own, written as the XML token tree that BCConverterXMLTree reads, loaded by
    // KitePlayer from a folder (LocalDebug), compiled to byte code and run by the V100 interpreter one
    // update() a frame.
    public class KiteScriptTests : IDisposable
    {
        /// <summary>
        /// The folder is unique to each test instance, and xUnit builds one instance per test, so
        /// tests never share files. Dispose removes the folder with everything written into it.
        /// </summary>
        readonly string dir_ = Path.Combine(Path.GetTempPath(), "kite-" + Guid.NewGuid().ToString("N"));

        class Finder : KitePlayer.FileFinder
        {
            public string Dir;
            public override bool getPath(string scriptName, ref string scriptPath)
            {
                // The name is joined to Dir as given, and existence is not checked here. A missing
                // file is left for setup to report, as MissingScriptFileIsReportedAsAnError
                // expects.
                scriptPath = Path.Combine(Dir, scriptName);
                return true;
            }
        }

        public KiteScriptTests() { Directory.CreateDirectory(dir_); }
        public void Dispose() { Directory.Delete(dir_, true); }

        static string call(string id, string args = "")
        {
            // The prefix is fixed to "t", so calls into another script are written by hand. Empty
            // args leaves out the value_list. For example, call("f", "<integer>5</integer>") gives
            // <call id="f" prefix="t"><value_list><integer>5</integer></value_list></call>.
            return "<call id=\"" + id + "\" prefix=\"t\">" + (args.Length > 0 ? "<value_list>" + args + "</value_list>" : "") + "</call>";
        }

        void write(string name, string body)
        {
            // The script element is named after the file, so write("lib", ...) makes lib.xml
            // holding <lib>…</lib>. A second write with the same name overwrites the file.
            File.WriteAllText(Path.Combine(dir_, name + ".xml"), "<root scriptSpecVersion=\"100\"><" + name + ">" + body + "</" + name + "></root>");
        }

        // Shows each message of the script's table over two frames, as a text window would.
        class TextPlayer : KitePlayer
        {
            /// <summary>
            /// Filled in the order that show starts, which is the order the script reaches its
            /// message elements.
            /// </summary>
            public List<string> Shown = new List<string>();

            class Localizer : BCMessageLocalizer
            {
                public override string getMessage(string prefix, int id) { return prefix + " line " + id; }
            }

            IEnumerator show(string text)
            {
                Shown.Add(text);
                yield return null;
                yield return null;
            }

            protected override void registerMessageLocalizer(ref BCMessageLocalizer messageLocalizer)
            {
                // Replacing the localizer through the ref makes the player render each message
                // with show.
                messageLocalizer = new Localizer() { RenderMessage = show };
            }
        }

        /// <summary>
        /// If a player is passed in, it is configured and returned, so a subclass such as
        /// TextPlayer keeps its own overrides. The binder is added only after setup has finished.
        /// </summary>
        KitePlayer load(string name, string body, FunctionBinder binder, KitePlayer player = null)
        {
            write(name, body);
            player = player ?? new KitePlayer();
            player.LoadingMode = KitePlayer.ScriptLoadingMode.LocalDebug;
            var setup = player.setup(name, new Finder() { Dir = dir_ }, null);
            // Draining the enumerator loads and compiles the script without waiting for frames. A
            // failure is left on the player, so callers check isError.
            while (setup.MoveNext()) { }
            player.addFunctionBinder("test", binder);
            return player;
        }

        static IEnumerator waitFrames(int frames, List<string> marks)
        {
            for (int i = 0; i < frames; ++i) {
                marks.Add("frame");
                yield return null;
            }
            // The last value yielded becomes the script's result for the call, which is why a
            // script that assigns wait's result and marks it records "7".
            yield return 7L;
        }

        /// <summary>
        /// Traced: n = getCount(2). If n equals 3 the script marks "three", otherwise it marks n.
        /// Then w = wait(2) and w is marked.
        /// </summary>
        const string Script =
            "<assign id=\"n\">" + "<call id=\"getCount\" prefix=\"t\"><value_list><integer>2</integer></value_list></call>" + "</assign>"
            + "<if><eq><var>n</var><integer>3</integer></eq>"
            + "<state_block>" + "<call id=\"mark\" prefix=\"t\"><value_list><string>three</string></value_list></call>" + "</state_block>"
            + "<else><state_block>" + "<call id=\"mark\" prefix=\"t\"><value_list><var>n</var></value_list></call>" + "</state_block></else></if>"
            + "<assign id=\"w\">" + "<call id=\"wait\" prefix=\"t\"><value_list><integer>2</integer></value_list></call>" + "</assign>"
            + "<call id=\"mark\" prefix=\"t\"><value_list><var>w</var></value_list></call>";

        List<string> run(long count, out int updates)
        {
            var marks = new List<string>();
            var binder = new FunctionBinder();
            // Returns the argument plus count, so count 1 gives 2 + 1 = 3 and takes the "three"
            // branch.
            binder.bindSA("getCount", (ScrArg add) => ScrArg.ret(add.I64 + count));
            binder.bindSA("mark", (ScrArg s) => marks.Add(s.Str));
            binder.bindSAE("wait", (ScrArg frames) => waitFrames(frames.I32, marks));
            var player = load("t", Script, binder);

            updates = 0;
            // update returns true while the script still has work. The cap of 100 stops a script
            // that never ends from hanging the test.
            while (player.update() && updates < 100) {
                ++updates;
            }
            Assert.False(player.isError(), player.ErrorMessage);
            return marks;
        }

        [Fact]
        public void ScriptCallsBoundFunctionsBranchesOnTheResultAndWaitsForACoroutine()
        {
            int updates;
            var marks = run(1, out updates);
            Assert.Equal(new[] { "three", "frame", "frame", "7" }, marks);
            Assert.Equal(3, updates);   // one a step of the coroutine (two frames and its result), then the end

            // With count 5, getCount returns 2 + 5 = 7, which is not 3, so the else branch marks n
            // as "7" before the wait adds its two frames and its own "7".
            marks = run(5, out updates);
            Assert.Equal(new[] { "7", "frame", "frame", "7" }, marks);
        }

        [Fact]
        public void MessagesShowInOrderAndAFunctionOfAnImportedScriptReturnsItsValue()
        {
            // lib:twice(x) returns x * 2, so the main script's call with 21 should mark "42".
            write("lib", "<function id=\"lib:twice\"><identifire_list><var>x</var></identifire_list>"
                + "<block><return><mul><var>x</var><integer>2</integer></mul></return></block></function>");
            var marks = new List<string>();
            var binder = new FunctionBinder();
            binder.bindSA("mark", (ScrArg s) => marks.Add(s.Str));
            var player = new TextPlayer();
            // The script imports lib, shows t:0, marks twice(21) and then shows t:1. The
            // TextPlayer is passed so its localizer renders both messages.
            load("t", "<import id=\"lib\"/><message id=\"t:0\"/>"
                + call("mark", "<call id=\"twice\" prefix=\"lib\"><value_list><integer>21</integer></value_list></call>")
                + "<message id=\"t:1\"/>", binder, player);

            int updates = 0;
            while (player.update() && updates < 100) {
                ++updates;
                Assert.Equal(updates < 3 ? 0 : 1, marks.Count);   // the first text holds the script for its frames
            }
            Assert.False(player.isError(), player.ErrorMessage);
            Assert.Equal(new[] { "t line 0", "t line 1" }, player.Shown);
            Assert.Equal(new[] { "42" }, marks);
        }

        [Fact]
        public void AScriptImportedTwiceOverRunsItsTopLevelOnce()
        {
            // The main script imports a and lib, and a imports lib too; lib's top level counts its runs.
            write("lib", "<assign id=\"runs\"><add><var>runs</var><integer>1</integer></add></assign>"
                + "<function id=\"lib:count\"><block><return><var>runs</var></return></block></function>");
            // The main script imports a and then lib, so lib is reached twice. Marking "1" shows
            // that lib's counting assignment ran only once.
            write("a", "<import id=\"lib\"/>");
            Assert.Equal(new[] { "1" }, marks("<import id=\"a\"/><import id=\"lib\"/>" + call("mark", "<call id=\"count\" prefix=\"lib\"></call>")));
        }

        List<string> marks(string body)
        {
            var marks = new List<string>();
            var binder = new FunctionBinder();
            binder.bindSA("mark", (ScrArg s) => marks.Add(s.Str));
            var player = load("t", body, binder);
            // The 200-update cap keeps a looping script from hanging the test.
            for (int n = 0; player.update() && n < 200; ++n) { }
            Assert.False(player.isError(), player.ErrorMessage);
            return marks;
        }

        [Fact]
        public void AFunctionsLocalsStayInItWhileItsAssignmentsToGlobalsLastAndItMayCallItself()
        {
            // Traced: g = 1. f(5) sets loc = 15 and then g = 1 + 15 = 16, and it returns 15.
            // Marking g gives "16", so the global change outlives the call. fact(5) recurses down
            // to 1 and gives 5·4·3·2·1 = 120.
            Assert.Equal(new[] { "15", "16", "120" }, marks("<assign id=\"g\"><integer>1</integer></assign>"
                + "<function id=\"t:f\"><identifire_list><var>a</var></identifire_list><block>"
                + "<assign id=\"loc\"><add><var>a</var><integer>10</integer></add></assign>"
                + "<assign id=\"g\"><add><var>g</var><var>loc</var></add></assign><return><var>loc</var></return></block></function>"
                + "<function id=\"t:fact\"><identifire_list><var>n</var></identifire_list><block>"
                + "<if><le><var>n</var><integer>1</integer></le><state_block><return><integer>1</integer></return></state_block></if>"
                + "<return><mul><var>n</var>" + call("fact", "<sub><var>n</var><integer>1</integer></sub>") + "</mul></return></block></function>"
                + call("mark", call("f", "<integer>5</integer>")) + call("mark", "<var>g</var>") + call("mark", call("fact", "<integer>5</integer>"))));
        }

        [Fact]
        public void AGotoBackToALabelLoopsUntilItsConditionFailsAndElifPicksTheFirstTrueBranch()
        {
            // Traced: i rises 1, 2, 3 through the goto back to top, and at 3 the ll test fails, so
            // "3" is marked. In the if chain, i == 1 is false and i >= 2 is true, so "two" is
            // marked. The later i == 3 branch is also true but is skipped.
            Assert.Equal(new[] { "3", "two" }, marks("<assign id=\"i\"><integer>0</integer></assign><label id=\"t:top\"/>"
                + "<assign id=\"i\"><add><var>i</var><integer>1</integer></add></assign>"
                + "<if><ll><var>i</var><integer>3</integer></ll><state_block><goto><string>top</string></goto></state_block></if>"
                + call("mark", "<var>i</var>")
                + "<if><eq><var>i</var><integer>1</integer></eq><state_block>" + call("mark", "<string>one</string>") + "</state_block>"
                + "<elif><ge><var>i</var><integer>2</integer></ge><state_block>" + call("mark", "<string>two</string>") + "</state_block></elif>"
                + "<elif><eq><var>i</var><integer>3</integer></eq><state_block>" + call("mark", "<string>three</string>") + "</state_block></elif>"
                + "<else><state_block>" + call("mark", "<string>other</string>") + "</state_block></else></if>"));
        }

        [Fact]
        public void ArgumentsABoundFunctionKeepsAreNotOverwrittenByLaterCalls()
        {
            var kept = new List<ScrArg>();
            var binder = new FunctionBinder();
            // The ScrArg objects are stored, not read at once. If the same instance were refilled
            // for the second call, kept[0] would no longer read "first".
            binder.bindSA("keep", (ScrArg a) => kept.Add(a));
            var player = load("t", call("keep", "<string>first</string>") + call("keep", "<integer>2</integer>"), binder);
            // No cap is used here, since this two-call script has to end on its own.
            while (player.update()) { }
            Assert.Equal("first", kept[0].Str);
            Assert.Equal(ScrArg.Type.TypeInt, kept[1].ArgType);
        }

        [Fact]
        public void ANumberWithAPointReadsTheSameWhereTheDeviceWritesADecimalComma()
        {
            var got = new List<double>();
            var binder = new FunctionBinder();
            binder.bindSA("take", (ScrArg n) => got.Add(n.Dbl));
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // The de-DE culture writes decimals with a comma. This checks that both a literal
            // assigned to a variable and a literal passed directly still read 0.2 and 1.5. The
            // finally block restores the culture so later tests run under the original one.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try {
                var player = load("t", "<assign id=\"x\"><number>0.2</number></assign>" + call("take", "<var>x</var>") + call("take", "<number>1.5</number>"), binder);
                for (int i = 0; i < 10 && player.update(); ++i) { }
                Assert.False(player.isError(), player.ErrorMessage);
            } finally {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
            Assert.Equal(new[] { 0.2, 1.5 }, got);
        }

        [Fact]
        public void CallToAnUnboundFunctionStopsThePlayerWithAnError()
        {
            string reported = null;
            var player = load("t", call("missing"), new FunctionBinder());
            // The callback is set after load because the error is raised only when the first
            // update runs the call, not during setup.
            player.ErrorMessageCallback = (msg) => reported = msg;
            Assert.False(player.update());
            Assert.True(player.isError());
            Assert.Contains("missing", reported);
        }

        [Fact]
        public void MissingScriptFileIsReportedAsAnError()
        {
            var player = new KitePlayer() { LoadingMode = KitePlayer.ScriptLoadingMode.LocalDebug };
            // Nothing is written, so the fresh folder has no file for "absent". Setup ends with
            // the player in error, and update then refuses to run.
            var setup = player.setup("absent", new Finder() { Dir = dir_ }, null);
            while (setup.MoveNext()) { }
            Assert.True(player.isError());
            Assert.False(player.update());
        }

        [Fact]
        public void AScriptSetsComponentFieldsAndHidesObjectsByPathInOrderOverFrames()
        {
            UnityEngine.EngineLoop.Reset();
            var stage = new UnityEngine.GameObject("stage");
            var text = new UnityEngine.GameObject("text");
            text.transform.SetParent(stage.transform, false);
            var story = text.AddComponent<global::UI.StoryTextPlayer>();
            var marks = new List<string>();
            var binder = new FunctionBinder();
            // The binder is passed by ref so the game's setRawFieldFloat and
            // setRawGameObjectActive functions are added next to the test's wait.
            new global::Scenario.ComponentRawCtrlBinder().bind(ref binder);
            binder.bindSAE("wait", (ScrArg frames) => waitFrames(frames.I32, marks));
            const string type = "<string>UI.StoryTextPlayer</string>";
            var player = load("t",
                call("setRawFieldFloat", "<string>*/text</string>" + type + "<string>streamingDelaySec</string><number>0.5</number>")
                + call("setRawFieldFloat", "<string>other/text</string>" + type + "<string>streamingDelaySec</string><number>9</number>")
                + call("wait", "<integer>2</integer>")
                + call("setRawGameObjectActive", "<string>stage/text</string><boolean>false</boolean>"), binder);

            // The first update runs both setters and enters the wait, so the field is already set
            // while the object is still active.
            Assert.True(player.update());
            Assert.Equal(0.5f, story.streamingDelaySec);   // a path whose parents do not match is passed over
            Assert.True(text.activeSelf);
            // The object stays active through every update before the end, so the hide happens
            // only after the wait has finished.
            while (player.update()) { Assert.True(text.activeSelf); }
            Assert.False(player.isError(), player.ErrorMessage);
            Assert.False(text.activeSelf);
            Assert.Equal(new[] { "frame", "frame" }, marks);
        }

        // The toggle shows again what a script hid: the path reaches an inactive object too.
        [Fact]
        public void AScriptShowsAHiddenObjectByPath()
        {
            UnityEngine.EngineLoop.Reset();
            var stage = new UnityEngine.GameObject("stage");
            var text = new UnityEngine.GameObject("text");
            text.transform.SetParent(stage.transform, false);
            var binder = new FunctionBinder();
            new global::Scenario.ComponentRawCtrlBinder().bind(ref binder);
            var player = load("t",
                call("setRawGameObjectActive", "<string>stage/text</string><boolean>false</boolean>")
                + call("setRawGameObjectActive", "<string>stage/text</string><boolean>true</boolean>"), binder);

            // The second call reaches the object the first one made inactive, and it ends active.
            while (player.update()) { }
            Assert.False(player.isError(), player.ErrorMessage);
            Assert.True(text.activeSelf);
        }

        [Fact]
        public void ADateWindowIsCheckedAgainstTheServerClockWithEitherArgumentCount()
        {
            Timer.ServerClock.reset();
            // The clock is reset and then set to the current time, so the windows below are judged
            // against now.
            Timer.ServerClock.update(DateTimeOffset.UtcNow.ToUnixTimeSeconds());   // as a server reply sets it
            var marks = new List<string>();
            var binder = new FunctionBinder();
            new global::Scenario.DateTimeBinder().bind(ref binder);
            binder.bindSA("mark", (ScrArg b) => marks.Add(b.Bool ? "in" : "out"));
            // Each window's boolean result is recorded as "in" or "out".
            Func<string, string> between = args => call("mark", call("isDateTimeBetween", args));
            // The first window spans now, giving "in". The second lies wholly in the past and the
            // third wholly in the future, giving "out" both times. The extra boolean in the last
            // two shows that the three-argument form is accepted alongside the two-argument one.
            var player = load("t",
                between("<string>2000/01/01 00:00:00</string><string>2999/01/01 00:00:00</string>")
                + between("<string>2000/01/01 00:00:00</string><string>2001/01/01 00:00:00</string><boolean>true</boolean>")
                + between("<string>2999/01/01 00:00:00</string><string>2999/12/31 00:00:00</string><boolean>false</boolean>"), binder);
            while (player.update()) { }
            Assert.False(player.isError(), player.ErrorMessage);
            Assert.Equal(new[] { "in", "out", "out" }, marks);
        }
    }
}
