using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Tools
{
    // A sandbox scene as the host starts it (a root object carrying the sandbox class, beside the game's initializer):
    // what its OnGUI draws shows in the host's screen print.
    [Collection("EngineLoop")]
    public class SandboxSceneTests : System.IDisposable
    {
        public void Dispose() { EngineLoop.Reset(); }

        [Fact]
        public void TheCrackCheckScenesLabelsShowInTheScreenPrint()
        {
            EngineLoop.Reset();
            Host.Tools.Register(Host.Program.Scenes, "Sandbox.CrackCheckTest");
            SceneManager.LoadScene("Sandbox.CrackCheckTest");
            EngineLoop.Frame();
            EngineLoop.Frame();
            var screen = new StringWriter();
            ScreenView.Print(screen);
            Assert.Contains("[GUI.Label] CrackCheckTest: \"genuine: ×\"", screen.ToString());     // Application.genuine is false here
            Assert.Contains("[GUI.Label] CrackCheckTest: \"UID: ", screen.ToString());
        }

        // The boxing benchmark's union value (numbers sharing one slot, a reference in its own) loads, so its scene runs frame by frame.
        [Fact]
        public void TheBoxingScenesBenchmarksRunEveryFrame()
        {
            EngineLoop.Reset();
            var exceptions = new System.Collections.Generic.List<string>();
            Application.LogCallback log = (text, trace, type) => { if (type == LogType.Exception) exceptions.Add(text); };
            Application.logMessageReceived += log;
            try
            {
                Host.Tools.Register(Host.Program.Scenes, "Sandbox.BoxingTest");
                SceneManager.LoadScene("Sandbox.BoxingTest");
                EngineLoop.Frame();
                EngineLoop.Frame();
            }
            finally { Application.logMessageReceived -= log; }
            Assert.NotNull(Object.FindObjectOfType<Sandbox.BoxingTest>());
            Assert.Empty(exceptions);
        }

        // The clipboard scene's paste shows what the host's device clipboard holds; its copy replaces it.
        [Fact]
        public void TheClipboardScenePastesTheDevicesClipboardAndCopiesToIt()
        {
            EngineLoop.Reset();
            System.Environment.SetEnvironmentVariable("CLIPBOARD", "hello");
            try
            {
                Host.DevicePrefab.Clipboard();
                Host.Tools.Register(Host.Program.Scenes, "Sandbox.ClipboardTest");
                SceneManager.LoadScene("Sandbox.ClipboardTest");
                EngineLoop.Frame();
                tap("ペースト");
                Assert.NotNull(ScreenView.Find("hello"));
                tap("消去");
                tap("コピー");
                Assert.Equal("", AppInfo.Clipboard);
            }
            finally
            {
                System.Environment.SetEnvironmentVariable("CLIPBOARD", null);
                AndroidDevice.Clear();
            }
        }

        static void tap(string text)
        {
            Assert.True(ScreenView.Click(text));
            EngineLoop.Frame();
            EngineLoop.Frame();
        }
    }
}
