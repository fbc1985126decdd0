/*
 * Tests numeric labels. Root formats a value into a Text with a fixed number of integer and
 * fraction digits. CountUpFx moves its current value toward a target over frames. The tests check
 * that the count to 90 never goes down, passes through values in between and takes at least ten
 * frames. They also check that, with playOnAwake set, enabling the component again restarts the
 * count below the target.
 */
using UI.NumericText;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.UI
{
    // UI.NumericText.Root and CountUpFx over the frame loop.
    [Collection("Engine")]
    public class NumericTextTests
    {
        public NumericTextTests() { EngineLoop.Reset(); }

        /// <summary>
        /// Root and CountUpFx work on the same object's Text, so the Text is added first.
        /// </summary>
        static CountUpFx MakeLabel(out Text text)
        {
            var go = new GameObject("label");
            text = go.AddComponent<Text>();
            go.AddComponent<Root>();
            return go.AddComponent<CountUpFx>();
        }

        [Fact]
        public void CountUpFxCountsToItsTargetOverFrames()
        {
            Text text;
            var label = MakeLabel(out text);
            // Passing true sets the value at once, with no counting.
            label.setTargetValue(0, true);
            Assert.Equal("0", text.text);

            label.setTargetValue(90);
            long last = 0;
            var frames = 0;
            var seen = new System.Collections.Generic.List<long>();
            Assert.True(EngineLoop.RunUntil(() =>
            {
                var v = label.CurrentValue.Value;
                // Each frame's value must be at least the previous one.
                Assert.True(v >= last);
                last = v;
                seen.Add(v);
                frames++;
                return v == 90;
            }, 100));
            // A value strictly between 0 and 90 proves the count did not jump straight to the
            // target.
            Assert.Contains(seen, v => v > 0 && v < 90);
            Assert.True(frames >= 10);
            Assert.Equal(label.TargetValue, label.CurrentValue);
            Assert.Equal("90", text.text);
        }

        [Fact]
        public void PlayOnAwakeRestartsTheCountWhenEnabledAgain()
        {
            Text text;
            var label = MakeLabel(out text);
            label.setTargetValue(50, true);
            EngineLoop.Frame();
            Assert.Equal("50", text.text);

            // With playOnAwake at 10, the next enable restarts the count instead of keeping 50, so
            // one frame later the value lies between 10 and 49.
            label.playOnAwake = 10;
            label.enabled = false;
            label.enabled = true;
            EngineLoop.Frame();
            Assert.InRange(label.CurrentValue.Value, 10, 49);
            Assert.True(EngineLoop.RunUntil(() => label.CurrentValue == 50, 100));
        }

        [Fact]
        public void RootPadsTruncatesAndShowsNullAsDash()
        {
            var go = new GameObject("n");
            var text = go.AddComponent<Text>();
            var root = go.AddComponent<Root>();
            // Two integer digits and one fraction digit: 7.86 becomes "07.8", truncated rather
            // than rounded, and -3.0 becomes "-03.0", with the sign before the padding.
            root.setDigitNum(2, 1);
            root.setValue(7.86);
            Assert.Equal("07.8", text.text);
            root.setValue(-3.0);
            Assert.Equal("-03.0", text.text);
            root.setValue(null);
            Assert.Equal("-", text.text);
            Assert.Null(root.Value);
        }
    }
}
