// Part of the Unity stand-in (no Unity type): the screen and touch of the host example. Print lists the active UI
// (each active Text and InputField with its text, each active Button and Toggle) by transform path in hierarchy order; Click
// taps a Button by its path: pointer down, up and click go to it as the event system sends them for a tap over it; Touch
// touches any other object (a tap area) by its path; Type types a text into an InputField by its path. The immediate-mode
// GUI's elements drawn in the last frame are listed after them ([GUI.Button] path of the object drawing it: "text"), found
// by their text, and Click presses a button or toggle by its text.
using System.Collections.Generic;
using System.IO;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public static class ScreenView
    {
        public static string PathOf(Transform t)
        {
            var path = t.name;
            for (var p = t.parent; p != null; p = p.parent) path = p.name + "/" + path;
            return path;
        }

        static IEnumerable<GameObject> ActiveInOrder()
        {
            foreach (var go in EngineLoop.LiveGameObjects())
                if (go.transform.parent == null && go.activeInHierarchy)
                    foreach (var g in Walk(go.transform)) yield return g;
        }

        static IEnumerable<GameObject> Walk(Transform t)
        {
            yield return t.gameObject;
            for (int i = 0; i < t.childCount; ++i)
                if (t.GetChild(i).gameObject.activeSelf)
                    foreach (var g in Walk(t.GetChild(i))) yield return g;
        }

        public static void Print(TextWriter output)
        {
            foreach (var go in ActiveInOrder())
            {
                foreach (var text in go.GetComponents<Text>())
                    if (text.isActiveAndEnabled) output.WriteLine("[Text]   " + PathOf(go.transform) + ": \"" + text.text + "\"");
                foreach (var button in go.GetComponents<Button>())
                    if (button.isActiveAndEnabled) output.WriteLine("[Button] " + PathOf(go.transform) + (button.IsInteractable() ? "" : " (disabled)"));
                foreach (var toggle in go.GetComponents<Toggle>())
                    if (toggle.isActiveAndEnabled) output.WriteLine("[Toggle] " + PathOf(go.transform) + (toggle.isOn ? ": on" : ": off"));
                foreach (var field in go.GetComponents<InputField>())
                    if (field.isActiveAndEnabled) output.WriteLine("[Input]  " + PathOf(go.transform) + ": \"" + field.text + "\"" + (field.IsInteractable() ? "" : " (disabled)"));
            }
            GUI.Print(output);
        }

        public static GameObject Find(string path)
        {
            foreach (var go in ActiveInOrder())
                if (PathOf(go.transform) == path) return go;
            return GUI.Find(path);
        }

        // False when no active object has that path, nothing on it takes a click or its control is not interactable.
        public static bool Click(string path)
        {
            if (GUI.Press(path)) return true;
            var target = Find(path);
            if (target == null) return false;
            var rt = target.transform as RectTransform;
            var data = new PointerEventData(EventSystem.current)
            {
                button = PointerEventData.InputButton.Left,
                position = rt != null ? RectTransformUtility.WorldToScreenPoint(null, rt.TransformPoint(rt.rect.center)) : Vector2.zero,
                eligibleForClick = true,
                clickCount = 1,
                clickTime = Time.unscaledTime,
            };
            data.pressPosition = data.position;
            data.pointerCurrentRaycast = data.pointerPressRaycast = new RaycastResult { gameObject = target, screenPosition = data.position };
            for (var t = target.transform; t != null; t = t.parent) ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerEnterHandler);
            var pressed = ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerDownHandler);
            var clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
            data.pointerPress = pressed ?? clickHandler;
            data.rawPointerPress = target;
            ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
            bool clicked = data.pointerPress == clickHandler && ExecuteEvents.Execute(clickHandler, data, ExecuteEvents.pointerClickHandler);
            var selectable = clickHandler != null ? clickHandler.Own<Selectable>() : null;
            clicked &= selectable == null || selectable.IsInteractable();
            data.pointerPress = null;
            for (var t = target.transform; t != null; t = t.parent) ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerExitHandler);
            return clicked;
        }

        // Touches an active object that is no button (a tap area): the pointer enters it, and the device sees a press and
        // release at its centre (or that far from it) over the next two frames (Input.Click). False when no active object has that path.
        public static bool Touch(string path, Vector2 offset = default(Vector2))
        {
            var target = Find(path);
            if (target == null) return false;
            var rt = target.transform as RectTransform;
            var data = new PointerEventData(EventSystem.current) { position = rt != null ? RectTransformUtility.WorldToScreenPoint(null, rt.TransformPoint(rt.rect.center)) + offset : offset };
            for (var t = target.transform; t != null; t = t.parent) ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerEnterHandler);
            Input.Click(data.position);
            return true;
        }

        // Types a text into the InputField at that path and ends the edit: its onValueChanged, then its onEndEdit, as a
        // user's typing does. False when no active object has that path or it holds no interactable InputField.
        public static bool Type(string path, string text)
        {
            var target = Find(path);
            var field = target != null ? target.Own<InputField>() : null;
            if (field == null || !field.IsInteractable()) return false;
            field.text = text;
            field.onEndEdit.Invoke(field.text);
            return true;
        }
    }
}
