using System.Collections.Generic;
using UniRx;
using UnityEngine;
using Xunit;

namespace Game.Tests.Startup
{
    // Timer.ProgressValue (002_Pages/src/Timer/ProgressValue.cs): its start() stream is a micro coroutine that
    // the frame loop steps once a frame until the value reaches the limit.
    [Collection("EngineLoop")]
    public class ProgressValueTests
    {
        [Fact]
        public void StartRunsOverFramesUntilTheLimitThenCompletes()
        {
            EngineLoop.Reset();
            var progress = new Timer.ProgressValue(10);
            progress.updateLimit();
            var values = new List<double>();
            bool completed = false;

            var subscription = progress.start().Subscribe(values.Add, () => completed = true);

            Assert.False(completed);
            Assert.True(EngineLoop.RunUntil(() => completed, 60));
            Assert.InRange(Time.frameCount, 10, 14);                 // 0.4 s of animation at 1/30 s a frame
            Assert.Equal(1.0, values[values.Count - 1]);
            Assert.True(values[0] < values[values.Count / 2] && values[values.Count / 2] < 1.0);
            Assert.Equal(1.0, progress.ValueProperty.Value);
            subscription.Dispose();
        }
    }
}
