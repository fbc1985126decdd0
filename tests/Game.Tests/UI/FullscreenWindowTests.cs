/*
 * Tests the full-screen window flow without an asset table. Setup writes an empty bundle file to
 * the temp folder and records its path in the path converter's private name cache. It then builds
 * a RootFrame whose title text and close button are wired by reflection, and registers it under a
 * windows parent with staticSetup. The first test opens the test body and checks the frame's
 * parent, title and body, then closes it from the button. The second test feeds the body's data
 * through a Subject; it checks that setup waits for the data, and that closing first calls the
 * close callback with no body and never sets it up.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using Common.FullscreenWindow;
using UnityEngine;
using Xunit;
using TestBody = Sandbox.FullScWinTest.Body;

namespace Game.Tests.UI
{
    // Common.FullscreenWindow: a window frame opens, its body arrives from the asset bundle under it, and it closes.
    [Collection("Engine")]
    public class FullscreenWindowTests
    {
        public FullscreenWindowTests() { EngineLoop.Reset(); }

        // The path converter's cache knows each asset's bundle file (no asset table here).
        internal static void keepBundlePath(string bundle, params string[] names) { keepBundlePath(bundle, true, names); }

        /// <summary>
        /// Reaches the private nested cache through Singleton&lt;&gt;.Instance and calls its
        /// add(int, string) for each name. The key is the hash of the name followed by the bool's
        /// text, so "FullScWinTest_Body" with true hashes "FullScWinTest_BodyTrue".
        /// </summary>
        internal static void keepBundlePath(string bundle, bool isFullPath, params string[] names)
        {
            var cacheType = typeof(IO.AssetPathConverterBase).GetNestedType("AssetNameToPathCache", BindingFlags.NonPublic);
            var cache = typeof(Singleton<>).MakeGenericType(cacheType).GetProperty("Instance").GetValue(null);
            foreach (var name in names)
                cacheType.GetMethod("add", new[] { typeof(int), typeof(string) }).Invoke(cache, new object[] { (name + isFullPath.ToString()).GetHashCode(), bundle });
        }

        static RectTransform Setup()
        {
            Configs.initialize(new Config.ConfigsParameters());
            // The body's bundle: a file on disk, its path known to the path converter's cache (no asset table here).
            var bundle = Path.Combine(Path.GetTempPath(), "fullscreen-window-test.unity3d");
            // An empty file is enough here; it only has to exist at the path the cache hands out.
            File.WriteAllBytes(bundle, new byte[0]);
            keepBundlePath(bundle, "FullScWinTest_Body");

            var windows = (RectTransform)new GameObject("windows", typeof(RectTransform)).transform;
            var frame = new GameObject("frame", typeof(RectTransform)).AddComponent<RootFrame>();
            var title = new GameObject("title", typeof(RectTransform)).AddComponent<global::UI.UITextEx>();
            title.transform.SetParent(frame.transform, false);
            var close = new GameObject("close", typeof(RectTransform)).AddComponent<global::UI.UIButtonEx>();
            close.transform.SetParent(frame.transform, false);
            typeof(RootFrame).GetField("title_", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(frame, title);
            typeof(RootFrame).GetField("closeBtn_", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(frame, close);
            RootFrame.staticSetup(windows, frame);
            return windows;
        }

        [Fact]
        public void WindowShowsItsBodyAndClosesFromTheFrameButton()
        {
            var windows = Setup();
            TestBody.show();
            var frame = RootFrame.AllRoots.Single();
            Assert.Same(windows, frame.transform.parent);
            // The title text is whatever TestBody.show passes to the frame.
            Assert.Equal("testTtl", frame.GetComponentInChildren<global::UI.UITextEx>().text);
            Assert.IsType<TestBody>(frame.Body);
            Assert.Same(frame, frame.Body.Parent);
            Assert.Same(frame.transform, frame.Body.transform.parent);

            // Clicking close removes the frame from AllRoots at once, but the GameObject is
            // destroyed only after the next frame, hence the Unity null check after Frame.
            frame.GetComponentInChildren<global::UI.UIButtonEx>().onClick.Invoke();
            Assert.Empty(RootFrame.AllRoots);
            EngineLoop.Frame();
            Assert.True(frame == null);
        }

        [Fact]
        public void BodyWaitsForItsDataAndClosingFirstNeverSetsItUp()
        {
            Setup();
            var data = new global::UniRx.Subject<object>();
            object setUpWith = null;
            // showCore takes the body's asset name, a title, the data stream and a setup callback
            // that receives the body and the data that arrived.
            var frame = TestBody.showCore("FullScWinTest_Body", "t", data, (b, p) => setUpWith = p);
            // No body exists until the data stream emits.
            Assert.Null(frame.Body);
            var prm = new object();
            data.OnNext(prm);
            Assert.Same(prm, setUpWith);
            frame.close();

            data = new global::UniRx.Subject<object>();
            BodyBase closedWith = null;
            var setUp = false;
            var closed = false;
            frame = TestBody.showCore("FullScWinTest_Body", "t", data, (b, p) => setUp = true, b => { closed = true; closedWith = b; });
            // This close comes before any data, so the later OnNext finds the window already gone.
            frame.close();
            data.OnNext(prm);
            Assert.True(closed);
            // The close callback receives null because no body had been made yet.
            Assert.Null(closedWith);
            // Five frames give any late load a chance to run; setup must still never happen.
            for (var i = 0; i < 5; i++) EngineLoop.Frame();
            Assert.False(setUp);
            Assert.Empty(RootFrame.AllRoots);
        }
    }
}
