using UnityEngine;
using Xunit;

namespace Game.Tests.Battle
{
    // A cut's events as its clip fires them: by name, on the object that holds the cut's CutDemoEvent.
    [Collection("Engine")]
    public class CutDemoEventTests
    {
        public CutDemoEventTests() { EngineLoop.Reset(); }

        [Fact]
        public void TheEnableEventKeepsTheObjectOnAndTheDisableEventTurnsItOff()
        {
            var cut = new GameObject("cut");
            cut.AddComponent<CutDemoEvent>();
            cut.SendMessage("EnableObject", 0);
            Assert.True(cut.activeSelf);
            cut.SendMessage("DisableObject", 0);
            Assert.False(cut.activeSelf);
        }
    }
}
