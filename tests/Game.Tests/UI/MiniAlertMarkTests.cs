/*
 * Checks the alert mark's visibility and label across modes. Setup picks the mode, the amount is
 * set on the body, and update refreshes the view. AlertMark mode shows the amount itself, NewMark
 * mode shows "NEW", and an amount of zero hides the mark in either mode.
 */
using Common.MiniAlertMark;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.UI
{
    // Common.MiniAlertMark: the mark shows only while its amount is above zero, in its mode's form.
    [Collection("Engine")]
    public class MiniAlertMarkTests
    {
        public MiniAlertMarkTests() { EngineLoop.Reset(); }

        [Fact]
        public void MarkShowsTheCountOrItsSignOnlyWhileThereIsSomething()
        {
            var alert = new GameObject("alert", typeof(RectTransform)).AddComponent<Handler>();
            alert.setup(Body.Mode.AlertMark);
            // Includes inactive objects, because the mark is hidden while the amount is zero.
            var label = alert.Body.GetComponentInChildren<Text>(true);
            alert.update(0f);
            Assert.False(alert.Body.IsVisible);

            alert.Body.amount = 12;
            alert.update(0f);
            Assert.True(alert.Body.IsVisible);
            Assert.Equal("12", label.text);

            // After the mode change the label is looked up again rather than reusing the earlier
            // reference.
            alert.setup(Body.Mode.NewMark);
            alert.Body.amount = 1;
            alert.update(0f);
            Assert.Equal("NEW", alert.Body.GetComponentInChildren<Text>(true).text);
            alert.Body.amount = 0;
            alert.update(0f);
            Assert.False(alert.Body.IsVisible);
        }
    }
}
