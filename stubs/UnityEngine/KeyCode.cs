// Stand-in for Unity's UnityEngine.KeyCode: key codes the scripts read.
namespace UnityEngine
{
    /// <summary>
    /// Only some of Unity's key codes are defined; those shown keep Unity's numbers.
    /// </summary>
    public enum KeyCode { None = 0, Return = 13, Escape = 27, Space = 32, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, A = 97, C = 99, D = 100, E = 101, F = 102, K = 107, L = 108, Q = 113, R = 114, S = 115, V = 118, W = 119, X = 120, Z = 122, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308, RightCommand = 309, LeftCommand = 310, JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5, JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9, JoystickButton10, JoystickButton11, JoystickButton12, JoystickButton13, JoystickButton14, JoystickButton15, JoystickButton16, JoystickButton17, JoystickButton18, JoystickButton19 }
}
