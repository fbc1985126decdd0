using PMath;
using Xunit;

namespace Game.Tests.Tables
{
    // PMath's soft-limited range (PMath/SmoothLimitedRange.cs), which scroll holders and cameras move through.
    public class PMathTests
    {
        [Fact]
        public void RangeMovesFreelyInsideAndSqueezesOvershootIntoTheMargin()
        {
            var range = SmoothLimitedRange<float>.create(0f, 100f, 10f, 10f);
            float dst;

            Assert.True(range.calc(40f, 30f, out dst));
            Assert.Equal(70f, dst);

            // 20 beyond the top with a margin of 10 shows as 10*20/(10+20) past it, and maps back.
            Assert.False(range.calc(90f, 30f, out dst));
            Assert.Equal(100f + 10f * 20f / 30f, dst, 3);
            Assert.Equal(120f, range.transLimitedToUnLimited(dst), 3);
            Assert.Equal(100f, range.getNearestInsideValue(dst));

            Assert.False(range.calc(5f, -1000f, out dst));
            Assert.InRange(dst, -10f, 0f);
        }
    }
}
