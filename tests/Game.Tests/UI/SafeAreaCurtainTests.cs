/*
 * Checks that the curtain's GameObject follows the static 9:16 flag. It is inactive by default and
 * active once forced. It turns inactive inside a restricted area while the raw flag stays true,
 * and active again when that area is disposed. The finally block clears the shared flag, so a
 * failing assert cannot leave it set for other tests.
 */
using Core.SafeArea;
using UnityEngine;
using Xunit;

namespace Game.Tests.UI
{
    // Core.SafeArea.CurtainOfForce9x16 follows the forced 9:16 layout that Title and the scenario player switch.
    [Collection("Engine")]
    public class SafeAreaCurtainTests
    {
        public SafeAreaCurtainTests() { EngineLoop.Reset(); }

        [Fact]
        public void CurtainShowsWhileForced9x16AndHidesInsideARestrictedArea()
        {
            var go = new GameObject("curtain");
            go.AddComponent<CurtainOfForce9x16>();
            // One frame lets the curtain apply the current flag state.
            EngineLoop.Frame();
            Assert.False(go.activeSelf);

            try
            {
                AutoSafeAreaRectTransform.setForceSet9x16(true);
                Assert.True(go.activeSelf);

                var area = AutoSafeAreaRectTransform.enter9x16RestrictedArea();
                Assert.False(go.activeSelf);
                Assert.True(AutoSafeAreaRectTransform.ForceSet9x16Raw);
                area.Dispose();
                Assert.True(go.activeSelf);
            }
            finally
            {
                AutoSafeAreaRectTransform.setForceSet9x16(false);
            }
            Assert.False(go.activeSelf);
        }
    }
}
