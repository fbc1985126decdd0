using System.Collections.Generic;
using Pages.Frame.ArmamentTop.SubPages.CharaList;
using UnityEngine;
using Xunit;

namespace Game.Tests.UI
{
    // Common.UI.SelectBtnBase through the character list's ChangeBtn: each click moves to the next mode and wraps.
    [Collection("Engine")]
    public class SelectBtnTests
    {
        public SelectBtnTests() { EngineLoop.Reset(); }

        [Fact]
        public void ClickingCyclesTheModeAndReportsIt()
        {
            var btn = new GameObject("change").AddComponent<ChangeBtn>();
            var seen = new List<int>();
            btn.setup(1, seen.Add);

            var button = btn.GetComponent<global::UI.UIButtonEx>();
            button.onClick.Invoke();
            button.onClick.Invoke();
            Assert.Equal(new[] { 0, 1 }, seen);
        }
    }
}
