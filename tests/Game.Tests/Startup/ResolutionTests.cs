using UnityEngine;
using Xunit;

namespace Game.Tests.Startup
{
    // The graphics settings lower the rendering width through ResolutionAdjuster and give it back on clear.
    [Collection("EngineLoop")]
    public class ResolutionTests
    {
        [Fact]
        public void AdjustingKeepsTheDefaultAspectAndDisposeRestoresIt()
        {
            Screen.SetResolution(1920, 1080, true);
            ResolutionAdjuster.DefaultResolution.initialize();

            var adjuster = new ResolutionAdjuster(1280, false);
            Assert.Equal(1280, Screen.width);
            Assert.Equal(720, Screen.height);
            // The default stays the size read at start, not the adjusted one.
            Assert.Equal(new Vector2(1920, 1080), ResolutionAdjuster.DefaultResolution.Instance.Size);

            adjuster.Dispose();
            Assert.Equal(1920, Screen.width);
            Assert.Equal(1080, Screen.height);

            // Off-screen rendering leaves the screen alone.
            using (new ResolutionAdjuster(960, true))
            {
                Assert.Equal(1920, Screen.width);
            }
        }
    }
}
