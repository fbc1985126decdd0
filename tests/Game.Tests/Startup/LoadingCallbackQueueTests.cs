/*
 * Checks how LoadingCallbackQueue drains each frame. Callbacks run in the order they were added,
 * at most MaxRequestPerFrame per frame, only while the queue plays, and each at most once. Each
 * test resets the engine loop and puts a new queue on its own GameObject.
 */
using System.Collections.Generic;
using IO;
using UnityEngine;
using Xunit;

namespace Game.Tests.Startup
{
    // Tests that drive the Unity frame loop share its static state, so they run one at a time.
    [Collection("EngineLoop")]
    public class LoadingCallbackQueueTests
    {
        [Fact]
        public void QueuedCallbacksRunOnlyOncePlayingAndAtMostTheLimitEachFrame()
        {
            EngineLoop.Reset();
            var queue = new GameObject("loader").AddComponent<LoadingCallbackQueue>();
            queue.stop();
            // With a limit of 2, five callbacks take three frames: 0 and 1, then 2 and 3, then 4.
            queue.MaxRequestPerFrame = 2;
            var ran = new List<int>();
            for (int i = 0; i < 5; i++) { int n = i; queue.add(() => ran.Add(n)); }

            // Start (before the first Update) calls play(), so the stop above does not hold.
            EngineLoop.Frame();
            Assert.Equal(new[] { 0, 1 }, ran);
            EngineLoop.Frame();
            Assert.Equal(4, ran.Count);

            queue.stop();
            EngineLoop.Frame();
            // While stopped, a frame runs nothing and the fifth callback stays queued.
            Assert.Equal(4, ran.Count);
            queue.play();
            // The queue has to empty within 5 frames once it plays again.
            Assert.True(EngineLoop.RunUntil(() => queue.Count == 0, 5));
            Assert.Equal(new[] { 0, 1, 2, 3, 4 }, ran);
        }

        [Fact]
        public void ACallbackThatThrowsEndsTheFramesBatchAndIsNotRetried()
        {
            EngineLoop.Reset();
            var queue = new GameObject("loader").AddComponent<LoadingCallbackQueue>();
            var ran = new List<int>();
            queue.add(() => ran.Add(1));
            queue.add(() => { ran.Add(2); throw new System.InvalidOperationException("load failed"); });
            queue.add(() => ran.Add(3));

            EngineLoop.Frame();
            // The throwing callback counts as done: only callback 3 is left, and it runs on the
            // next frame.
            Assert.Equal(new[] { 1, 2 }, ran);
            Assert.Equal(1, queue.Count);
            EngineLoop.Frame();
            Assert.Equal(new[] { 1, 2, 3 }, ran);
        }
    }
}
