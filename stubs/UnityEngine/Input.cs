// Stand-in for Unity's UnityEngine.Input: no device: keys and axes read as idle; the host may pass a click, seen as a mouse press and a touch, or a key press.
using System;

namespace UnityEngine
{
    public sealed partial class Input
    {
        static int s_ClickFrame = -10;
        static Vector2 s_ClickPosition;

        // The host passes a click at a screen position: pressed in the next frame, released in the one after.
        public static void Click(Vector2 position) { s_ClickFrame = Time.frameCount + 1; s_ClickPosition = position; }

        static int s_KeyFrame = -10;
        static KeyCode s_Key;

        // The host presses a key (the device's back key is Escape): down in the next frame, up in the one after.
        public static void PressKey(KeyCode key) { s_KeyFrame = Time.frameCount + 1; s_Key = key; }

        static bool Pressed { get { return Time.frameCount == s_ClickFrame; } }
        static bool Released { get { return Time.frameCount == s_ClickFrame + 1; } }

        public static Vector3 mousePosition { get { return s_ClickPosition; } }
        public static bool mousePresent { get { return false; } }
        public static bool anyKeyDown { get { return Pressed; } }
        public static Vector3 acceleration { get { return Vector3.zero; } }
        public static bool GetMouseButton(int button) { return button == 0 && Pressed; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && Pressed; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && Released; }
        public static bool GetKey(KeyCode key) { return key == s_Key && Time.frameCount == s_KeyFrame; }
        public static bool GetKeyDown(KeyCode key) { return key == s_Key && Time.frameCount == s_KeyFrame; }
        public static bool GetKeyUp(KeyCode key) { return key == s_Key && Time.frameCount == s_KeyFrame + 1; }
        public static float GetAxis(string axisName) { return 0f; }
        public static string[] GetJoystickNames() { return new string[0]; }
        public static void ResetInputAxes() { s_ClickFrame = -10; }

        public static int touchCount { get { return Pressed || Released ? 1 : 0; } }
        public static Touch[] touches { get { return touchCount == 0 ? new Touch[0] : new[] { GetTouch(0) }; } }
        public static Touch GetTouch(int index)
        {
            if (index >= touchCount) throw new ArgumentException("Index out of bounds.");
            return new Touch { position = s_ClickPosition, phase = Pressed ? TouchPhase.Began : TouchPhase.Ended };
        }
        internal static void ResetState() { s_ClickFrame = s_KeyFrame = -10; s_ClickPosition = Vector2.zero; }
    }
}
