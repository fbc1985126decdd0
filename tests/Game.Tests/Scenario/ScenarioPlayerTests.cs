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
    }
}
