/*
 * Checks that the capture stream gives nothing when subscribed, still nothing by the frame's
 * LateUpdate, and then one screen-sized bilinear texture and its completion within that same
 * frame.
 */
using UniRx;
using UnityEngine;
using Xunit;

namespace Game.Tests.UI
{
    // Fx.CapturerFrameBuffer (002_Pages/src/Fx/CapturerFrameBuffer.cs): its coroutine waits for the end of the
    // frame, then reads the screen into a new texture.
    [Collection("EngineLoop")]
    public class CapturerFrameBufferTests
    {
        [Fact]
        public void TheCaptureComesAtTheEndOfTheFrameAsAScreenSizedTexture()
        {
            EngineLoop.Reset();
            Texture shot = null;
            bool completed = false, emptyAfterLateUpdate = false;
            // Notes at LateUpdate whether the texture has arrived; true afterwards shows the
            // capture came later in the frame.
            EngineLoop.LateUpdated += () => emptyAfterLateUpdate = shot == null;

            Fx.CapturerFrameBuffer.capturer().Subscribe(t => shot = t, () => completed = true);
            Assert.Null(shot);

            EngineLoop.Frame();
            Assert.True(emptyAfterLateUpdate);
            Assert.True(completed);
            Assert.Equal(Screen.width, shot.width);
            Assert.Equal(Screen.height, shot.height);
            Assert.Equal(FilterMode.Bilinear, shot.filterMode);
        }
    }
}
