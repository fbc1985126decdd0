/*
 * Builds small UI hierarchies by hand and checks three things: which images a pointer raycast
 * reports as UIImageEx's cutoff flag changes, when UITextForceEndlineOrMark turns a tagged section
 * into a space or a line break, and that a SelectionFrame hidden while inactive stays hidden once
 * activated.
 */
using System.Collections.Generic;
using UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.UI
{
    // The game's UI components on the UI stand-in: raycast filtering of UIImageEx and the tag wrapping of
    // UITextForceEndlineOrMark.
    [Collection("EngineLoop")]
    public class UITests
    {
        /// <summary>
        /// Passing false to SetParent keeps the new child's local origin, so it sits at the
        /// parent's position.
        /// </summary>
        static GameObject Child(string name, System.Type component, Transform parent)
        {
            var go = new GameObject(name, component);
            go.transform.SetParent(parent, false);
            return go;
        }

        [Fact]
        public void AnImageExLetsTapsThroughUntilItsCutoffIsOff()
        {
            EngineLoop.Reset();
            var canvas = new GameObject("Canvas", typeof(Canvas));
            canvas.transform.position = new Vector3(100f, 100f, 0f);
            Child("Back", typeof(Image), canvas.transform);
            var front = Child("Front", typeof(UIImageEx), canvas.transform).GetComponent<UIImageEx>();
            var eventSystem = new GameObject("EventSystem", typeof(EventSystem)).GetComponent<EventSystem>();
            var results = new List<RaycastResult>();
            // The pointer at (110, 90) hits both children under the canvas at (100, 100); (300,
            // 90) later misses them.
            var pointer = new PointerEventData(eventSystem) { position = new Vector2(110f, 90f) };

            eventSystem.RaycastAll(pointer, results);
            // With its cutoff left on, the UIImageEx is skipped and only the plain Image is hit.
            Assert.Equal(new[] { "Back" }, results.ConvertAll(r => r.gameObject.name));

            front.ForceCutoffRaycast = false;
            eventSystem.RaycastAll(pointer, results);
            Assert.Equal(new[] { "Front", "Back" }, results.ConvertAll(r => r.gameObject.name));

            pointer.position = new Vector2(300f, 90f);
            eventSystem.RaycastAll(pointer, results);
            Assert.Empty(results);
        }

        [Fact]
        public void ATaggedSectionGoesToANewLineOnlyWhenItDoesNotFit()
        {
            EngineLoop.Reset();
            var text = new GameObject("Label", typeof(Text)).GetComponent<Text>();
            text.rectTransform.sizeDelta = new Vector2(100f, 50f);
            text.fontSize = 20;

            // At font size 20 in a 100-wide box, "Hi Yo" fits and the tag becomes a space; "Hello
            // World" does not, so World moves to a new line.
            UITextForceEndlineOrMark.fix("Hi<FORCE_ENDLINE_OR_MARK>Yo</FORCE_ENDLINE_OR_MARK>", text);
            Assert.Equal("Hi Yo", text.text);

            UITextForceEndlineOrMark.fix("Hello<FORCE_ENDLINE_OR_MARK>World</FORCE_ENDLINE_OR_MARK>", text);
            Assert.Equal("Hello\nWorld", text.text);
        }

        // A selection frame asked to hide before it wakes stays hidden when it wakes.
        [Fact]
        public void ASelectionFrameHiddenBeforeItWakesStaysHidden()
        {
            EngineLoop.Reset();
            var go = new GameObject("frame", typeof(CanvasGroup));
            go.SetActive(false);
            var frame = go.AddComponent<Sub.UI.SelectionFrame>();
            Game.Tests.Common.Wiring.set(frame, "targetCG_", go.GetComponent<CanvasGroup>());
            // Called while the object is inactive, before it wakes; the assertions show the hidden
            // state survives activation.
            frame.setVisible(false);
            go.SetActive(true);
            Assert.False(frame.IsVisible);
            Assert.False(go.activeSelf);
        }
    }
}
