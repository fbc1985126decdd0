/*
 * Taps a UIFlipButton through an event system with StandaloneInputModuleEx and follows the colour
 * of its face image frame by frame. The button is added to an inactive object, so its private look
 * list can be set through reflection before it wakes. The tap lands inside the button under the
 * canvas placed at (100, 100), and the test counts onClick calls while the face turns red and then
 * goes back to white.
 */
using System.Reflection;
using InputSystem;
using UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Input
{
    // UI.UIFlipButton tapped through the event system with the game's StandaloneInputModuleEx: it clicks once, shows
    // its pressed colour, and fades back to its normal colour over frames.
    [Collection("Engine")]
    public class UIFlipButtonTests
    {
        public UIFlipButtonTests() { EngineLoop.Reset(); }

        [Fact]
        public void ATapClicksOnceAndThePressedColourFadesBackToNormal()
        {
            var canvas = new GameObject("Canvas", typeof(Canvas));
            canvas.transform.position = new Vector3(100f, 100f, 0f);
            var go = new GameObject("Button", typeof(Image));
            go.transform.SetParent(canvas.transform, false);
            var face = new GameObject("Face", typeof(Image)).GetComponent<Image>();
            face.transform.SetParent(go.transform, false);

            // As the scene would deserialize it: inactive until its fields are set.
            go.SetActive(false);
            var button = go.AddComponent<UIFlipButton>();
            // The face image's normal colour is white and its pressed colour is red; no sprites
            // are given.
            var look = new UIFlipButton.ChangeVisibleInfo(face,
                new UIFlipButton.ChangeVisibleInfo.ChangeInfo(null, Color.white),
                new UIFlipButton.ChangeVisibleInfo.ChangeInfo(null, Color.red), null, null);
            typeof(UIFlipButton).GetField("changeVisibleObjectList_", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(button, new[] { look });
            go.SetActive(true);
            int clicks = 0;
            button.onClick.AddListener(() => ++clicks);
            new GameObject("EventSystem", typeof(EventSystemEx), typeof(StandaloneInputModuleEx));
            EngineLoop.Frame();

            // (110, 90) lies inside the 100 by 100 image centred at (100, 100); two frames pass
            // before the pressed colour shows.
            UnityEngine.Input.Click(new Vector2(110f, 90f));
            EngineLoop.Frame();
            EngineLoop.Frame();
            Assert.Equal(Color.red, face.color);
            EngineLoop.Frame();
            Assert.Equal(1, clicks);
            // One frame later the click has fired once, and green lies strictly between 0 and 1,
            // so the colour is partway from red back to white.
            Assert.True(face.color.g > 0f && face.color.g < 1f);

            // Within 30 frames the face is white again, and the fade raises no second click.
            Assert.True(EngineLoop.RunUntil(() => face.color == Color.white, 30));
            Assert.Equal(1, clicks);
        }
    }
}
