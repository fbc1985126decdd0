using UniRx;
using UnityEngine;
using Xunit;

namespace Game.Tests.UniRx
{
    // Fx.CapturerFrameBuffer (002_Pages/src/Fx/CapturerFrameBuffer.cs): its FromCoroutine waits for the end of the
    // frame, sends the capture and completes from inside the coroutine, and the loop goes on.
    [Collection("EngineLoop")]
    public class CapturerFrameBufferTests
    {
        [Fact]
        public void CaptureArrivesAtTheEndOfTheFrameAndCompletes()
        {
            EngineLoop.Reset();
            Texture captured = null;
            bool completed = false;

            Fx.CapturerFrameBuffer.capturer().Subscribe(t => captured = t, () => completed = true);
            Assert.Null(captured);
            EngineLoop.Frame();
            EngineLoop.Frame();

            Assert.True(completed);
            Assert.Equal(Screen.width, captured.width);
            Assert.Equal(Screen.height, captured.height);
        }
    }
}
