using System;
using System.Collections.Generic;
using System.IO;
using FunctionUtil;
using UnityEngine;
using Xunit;

namespace Game.Tests.Scenario
{
    // A scenario as a page asks ScenarioPlayer for one: with the scripts loaded locally (Configs.ScriptLoadTarget),
    // the player's Kite wrapper reads a plain token-tree script from dataPath/../../../scripts/src/<parts>/<name>.xml,
    // adds the page's binder to its own, runs the script over frames and reports the end through the request.
    // (Message text comes from the message tables, which the code always decrypts; the layouts with the message
    // windows and choices are prefabs. Neither is here, so the script branches on the page's start label.)
    [Collection("Engine")]
    public class ScenarioPlayerTests : IDisposable
    {
        readonly string root_ = Path.Combine(Path.GetTempPath(), "scen-" + Guid.NewGuid().ToString("N"));
        readonly string oldDataDir_ = System.Environment.GetEnvironmentVariable("UNITY_DATA_DIR");
        Configs.LoadTarget scriptTarget_;

        public ScenarioPlayerTests()
        {
            EngineLoop.Reset();
            System.Environment.SetEnvironmentVariable("UNITY_DATA_DIR", Path.Combine(root_, "a", "b"));
            Configs.initialize(new Config.ConfigsParameters());
            scriptTarget_ = Configs.ScriptLoadTarget;
            Configs.setLoadTargets(Configs.AssetLoadTarget, Configs.TableLoadTarget, Configs.LoadTarget.Local);
            // The player keeps the BGM to restore; the sound player starts with no effect table.
            TableAccessor.Instance.unload("sound_effect.json");
            Singleton<Sound_EffectTableAccessor>.clear();
            Sound.PlayerConfigUnity.initialize(new Config.SoundConfigsParametersUnity());
            Sound.Player.setup(() => { });
        }

        public void Dispose()
        {
            Configs.setLoadTargets(Configs.AssetLoadTarget, Configs.TableLoadTarget, scriptTarget_);
            System.Environment.SetEnvironmentVariable("UNITY_DATA_DIR", oldDataDir_);
            Directory.Delete(root_, true);
        }

        void write(string name, string body)
        {
            var dir = Path.Combine(root_, "scripts", "src", name.Substring(0, name.LastIndexOf('_')).Replace('_', '/'));
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, name + ".xml"), "<root scriptSpecVersion=\"100\"><" + name + ">" + body + "</" + name + "></root>");
        }

        static string call(string id, string args = "")
        {
            return "<call id=\"" + id + "\" prefix=\"t\">" + (args.Length > 0 ? "<value_list>" + args + "</value_list>" : "") + "</call>";
        }

        static int frameOf(string mark) { return int.Parse(mark.Substring(mark.IndexOf('@') + 1)); }

        [Fact]
        public void AScriptBranchesOnTheStartLabelWaitsOverFramesAndReportsItsEnd()
        {
            write("tst_a", call("mark", "<string>start</string>")
                + "<if><eq>" + call("getStartLabel") + "<string>b</string></eq>"
                + "<state_block>" + call("mark", "<string>b</string>") + "</state_block>"
                + "<else><state_block>" + call("mark", "<string>other</string>") + "</state_block></else></if>"
                + "<assign id=\"tapped\">" + call("waitSecOrTap", "<number>0.2</number>") + "</assign>"
                + call("mark", "<var>tapped</var>"));
            var player = new GameObject("scenario").AddComponent<global::Scenario.ScenarioPlayer>();
            var marks = new List<string>();
            foreach (var label in new[] { "b", "a" }) {
                marks.Clear();
                int finishedAt = -1, frames = 0;
                player.request("tst_a", () => finishedAt = frames, labelId: label,
                    additionalBinder: (ref FunctionBinder b) => b.bindSA("mark", (ScrArg s) => marks.Add(s.Str + "@" + frames)));
                Assert.True(player.IsPlaying);
                while (finishedAt < 0 && frames < 100) { EngineLoop.Frame(); frames++; }

                Assert.Equal(3, marks.Count);
                Assert.StartsWith("start@", marks[0]);
                Assert.StartsWith(label == "b" ? "b@" : "other@", marks[1]);
                Assert.StartsWith("0@", marks[2]);                                // false: the time ran out, no tap
                Assert.InRange(frameOf(marks[2]) - frameOf(marks[1]), 6, 8);      // 0.2 s at 1/30 s a frame
                Assert.InRange(finishedAt, frameOf(marks[2]), frameOf(marks[2]) + 2);
                Assert.False(player.IsPlaying);
                EngineLoop.Frame();
                Assert.False(player.IsPlayingAsObservable.Value);
            }
        }

        global::Scenario.ScenarioPlayer player_;
        readonly List<string> marks_ = new List<string>();

        // Requests name with the page's binder; the frame at which the player reported the end (-1: none yet).
        int[] request(string name, string label = "", Dictionary<string, Kite.BCInterpreterBuilder.ConstValue> constValue = null)
        {
            if (player_ == null) player_ = new GameObject("scenario").AddComponent<global::Scenario.ScenarioPlayer>();
            var finished = new[] { -1 };
            player_.request(name, () => finished[0] = Time.frameCount, labelId: label, constValue: constValue,
                additionalBinder: (ref FunctionBinder b) => b.bindSA("mark", (ScrArg s) => marks_.Add(s.Str)));
            return finished;
        }

        void frames(int[] finished)
        {
            for (int i = 0; i < 100 && finished[0] < 0; ++i) EngineLoop.Frame();
        }

        [Fact]
        public void TheScriptJumpsToTheStartLabelAndReadsThePagesConstants()
        {
            write("tst_j", "<jumpto>" + call("getStartLabel") + "</jumpto>"
                + "<label id=\"tst_j:first\"/>" + call("mark", "<string>first</string>")
                + "<label id=\"tst_j:cleared\"/>"
                + "<if><eq><var>Scenario_Clear_Flag</var><integer>1</integer></eq>"
                + "<state_block>" + call("mark", "<string>again</string>") + "</state_block>"
                + "<else><state_block>" + call("mark", "<string>new</string>") + "</state_block></else></if>");
            var flag = new Dictionary<string, Kite.BCInterpreterBuilder.ConstValue> { { "Scenario_Clear_Flag", new Kite.BCInterpreterBuilder.ConstValue(1) } };
            frames(request("tst_j", "cleared", flag));
            Assert.Equal(new[] { "again" }, marks_);

            marks_.Clear();
            flag["Scenario_Clear_Flag"] = new Kite.BCInterpreterBuilder.ConstValue(0);
            frames(request("tst_j", "first", flag));
            Assert.Equal(new[] { "first", "new" }, marks_);
        }

        [Fact]
        public void ANewRequestStopsTheRunningScriptWhichStillReportsItsEnd()
        {
            write("tst_long", call("mark", "<string>long</string>") + call("waitSecOrTap", "<number>10</number>") + call("mark", "<string>never</string>"));
            write("tst_short", call("mark", "<string>short</string>"));
            var first = request("tst_long");
            for (int i = 0; i < 5; ++i) EngineLoop.Frame();
            Assert.Equal(-1, first[0]);
            var second = request("tst_short");
            frames(second);
            Assert.True(first[0] > 0 && first[0] <= second[0]);
            Assert.Equal(new[] { "long", "short" }, marks_);
            Assert.False(player_.IsPlaying);
        }

        [Fact]
        public void AScriptErrorEndsThePlayAndStillReportsTheEnd()
        {
            write("tst_err", call("mark", "<string>before</string>") + call("noSuchFunction") + call("mark", "<string>after</string>"));
            var finished = request("tst_err");
            frames(finished);
            Assert.True(finished[0] > 0);
            Assert.Equal(new[] { "before" }, marks_);
            Assert.False(player_.IsPlaying);
        }
    }
}
