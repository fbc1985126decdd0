/*
 * Runs text scripts through Script.Player against an in-memory file table. The loader serves
 * files_ by name after one frame, the environment binds mark to record strings and wait to spend
 * frames, and errors reported through debugError_g are collected. Each test writes main, plays it,
 * steps the engine loop until the end callback, then checks the marks and errors. The static
 * interpreter hooks set in the constructor are cleared in Dispose, so later tests start without
 * them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Script;
using UnityEngine;
using Xunit;
using Environment = Script.Environment;

namespace Game.Tests.Scenario
{
    // Script.Player runs scripts of the test's own: with the scripts loaded locally (Configs.ScriptLoadTarget), the
    // Interpreter reads the plain text through loadLocalFile_g, parses it (Script.Parser) and runs it over frames
    // until its end. The host's functions and variables live in the player's environment.
    [Collection("Engine")]
    public class ScriptInterpreterTests : IDisposable
    {
        /// <summary>
        /// Script texts by name; run overwrites "main" on each call.
        /// </summary>
        readonly Dictionary<string, string> files_ = new Dictionary<string, string>();
        readonly List<string> marks_ = new List<string>();
        readonly List<string> errors_ = new List<string>();
        readonly Configs.LoadTarget scriptTarget_;
        /// <summary>
        /// Shared by every Player a test creates, so variables set before a run are visible to the
        /// script and any changes remain after it.
        /// </summary>
        readonly Environment env_ = new Environment();

        public ScriptInterpreterTests()
        {
            EngineLoop.Reset();
            Configs.initialize(new Config.ConfigsParameters());
            scriptTarget_ = Configs.ScriptLoadTarget;
            Configs.setLoadTargets(Configs.AssetLoadTarget, Configs.TableLoadTarget, Configs.LoadTarget.Local);
            // The non-local loader yields nothing, so scripts reach the interpreter only through
            // load.
            Interpreter.loadFile_g = (name, resource) => null;
            Interpreter.loadLocalFile_g = load;
            Interpreter.debugError_g = errors_.Add;
            env_.Functions.bind<string>("mark", s => marks_.Add(s));
            // wait(n) marks "frame" once per frame for n frames, then yields n * 10 as its result:
            // wait(2) marks twice and answers 20.
            env_.Functions.bind<IEnumerator, int>("wait", frames);
        }

        public void Dispose()
        {
            Configs.setLoadTargets(Configs.AssetLoadTarget, Configs.TableLoadTarget, scriptTarget_);
            Interpreter.loadFile_g = null;
            Interpreter.loadLocalFile_g = null;
            Interpreter.debugError_g = msg => { };
        }

        IEnumerator load(string name)
        {
            yield return null;   // a file read that takes a frame
            string text;
            // An unknown name yields null.
            yield return files_.TryGetValue(name, out text) ? text : null;
        }

        IEnumerator frames(int count)
        {
            for (int i = 0; i < count; ++i) {
                marks_.Add("frame");
                yield return null;
            }
            yield return count * 10;
        }

        // Plays main to its end; the frames it took.
        int run(string main, Action<Player> setup = null)
        {
            files_["main"] = main;
            bool ended = false;
            var player = new Player(env_);
            if (setup != null) setup(player);
            Assert.True(player.play("main", () => ended = true));
            int n = 0;
            while (!ended && n < 100) { EngineLoop.Frame(); ++n; }
            Assert.True(ended, "no end; errors: " + string.Join("; ", errors_));
            return n;
        }

        IEnumerator show(string text)
        {
            // The renderer records each message and holds it for two frames.
            marks_.Add(text);
            yield return null;
            yield return null;
        }

        [Fact]
        public void ATextScriptShowsItsMessagesBranchesWaitsAndEnds()
        {
            env_.setVariable("count", 2);
            // count is 2, so the goto skips the "not two" mark; r = wait(2) adds two "frame" marks
            // and gives 20, which [r] places in the message.
            run("{Hello}\nif count == 2 goto two\nmark(\"not two\")\n*two\nr = wait(2)\n{Waited [r]}\n",
                p => p.Interpreter.setMessageRenderer(show));
            Assert.Empty(errors_);
            Assert.Equal(new[] { "Hello", "frame", "frame", "Waited 20" }, marks_);
        }

        [Fact]
        public void ACallWithArgumentsCallsTheFunctionItNames()
        {
            // The call's node holds its arguments; its name is its id.
            run("function twice(a) = a * 2\nmark(\"a\" & 1)\nmark(twice(21))\n");
            Assert.Empty(errors_);
            Assert.Equal(new[] { "a1", "42" }, marks_);
        }

        [Fact]
        public void ElseRunsAStatementOnlyWhenTheIfBeforeItFailed()
        {
            // x is 2, so the first if fails and its else sets x to 3. The second if then holds, so
            // its else is skipped and mark(x) adds "3".
            run("x = 2\nif x == 1 mark(\"one\")\nelse x = 3\nif x == 3 mark(\"three\")\nelse goto skip\nmark(x)\n*skip\n");
            Assert.Empty(errors_);
            Assert.Equal(new[] { "three", "3" }, marks_);
        }

        [Fact]
        public void GosubRunsTheSubroutineAndGoesOnAfterTheCall()
        {
            // Each gosub marks "in" and exitsub returns to the line after the call; the final goto
            // skips the subroutine body, so "end" is marked once.
            run("gosub sub\nmark(\"back\")\ngosub sub\ngoto fin\n*sub\nmark(\"in\")\nexitsub\n*fin\nmark(\"end\")\n");
            Assert.Empty(errors_);
            Assert.Equal(new[] { "in", "back", "in", "end" }, marks_);
        }

        [Fact]
        public void AssignmentsGoToTheHostsVariableWhereItHasOneAndStayInTheScriptOtherwise()
        {
            env_.setVariable("score", 1);
            // score exists in the host, so it becomes 2 there; local does not, so it stays in the
            // script and the host still has no value for it.
            run("score = score + 1\nlocal = 5\n");
            Assert.Equal(2, env_.getVariable("score"));
            Assert.Null(env_.getVariable("local"));
        }

        [Fact]
        public void ArithmeticWithAnUnsignedValueOnTheRightComputesLikeOnTheLeft()
        {
            // An unsigned host value, used on both sides of the operators.
            env_.setVariable("handle", 7u);
            run("mark(handle + 1)\nmark(1 + handle)\nmark(handle * handle)\n");
            Assert.Empty(errors_);
            Assert.Equal(new[] { "8", "8", "49" }, marks_);
        }

        [Fact]
        public void ANumberWithAPointReadsTheSameWhereTheDeviceWritesADecimalComma()
        {
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // German culture writes decimals with a comma, yet 1.5 is still read as one and a
            // half.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try {
                run("x = 1.5 * 2\nif x == 3 mark(\"three\")\n");
            } finally {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
            Assert.Empty(errors_);
            Assert.Equal(new[] { "three" }, marks_);
        }

        [Fact]
        public void AScriptTheEndCallbackPlaysRunsToItsOwnEnd()
        {
            files_["main"] = "mark(\"main\")\n";
            files_["next"] = "mark(\"next\")\nr = wait(1)\nmark(\"done\")\n";
            bool nextEnded = false;
            var player = new Player(env_);
            bool ended = false;
            Assert.True(player.play("main", () => {
                // The end callback loads "next" synchronously by draining the enumerator, then
                // plays it on the same interpreter.
                var load = player.Interpreter.load("next");
                while (load.MoveNext()) { }
                Assert.True(player.Interpreter.play(() => nextEnded = true));
                ended = true;
            }));
            for (int n = 0; n < 100 && !nextEnded; ++n) EngineLoop.Frame();
            Assert.True(ended);
            Assert.True(nextEnded);
            Assert.Equal(new[] { "main", "next", "frame", "done" }, marks_);
        }

        [Fact]
        public void AnErrorEndsTheScriptWithItsMessageAndLine()
        {
            run("mark(\"a\")\ngosub nowhere\nmark(\"b\")\n");
            Assert.Equal(new[] { "a" }, marks_);
            Assert.StartsWith("error: label not found: nowhere", Assert.Single(errors_));
            Assert.EndsWith("line = 2", errors_[0]);
        }

        [Fact]
        public void AFailureWhileTheScriptRunsEndsItWithItsMessageAndLine()
        {
            run("mark(\"a\")\nx = 99999999999\nmark(\"b\")\n");
            Assert.Equal(new[] { "a" }, marks_);
            Assert.StartsWith("error: ", Assert.Single(errors_));
            Assert.EndsWith("line = 2", errors_[0]);
        }

        [Fact]
        public void AParseErrorNamesItsLineAlsoAfterAnEarlierScriptFailed()
        {
            run("a = 1\nb = 2\nf(1\n");
            // A fresh Player runs the second script, whose parse error is counted from its own
            // first line.
            run("f(1\n");
            Assert.Equal(2, errors_.Count);
            Assert.EndsWith("line = 3", errors_[0]);
            Assert.EndsWith("line = 1", errors_[1]);
        }
    }
}
