using UnityEngine;

/// <summary>
/// Keys of the debug tools; the debug menu toggles on D, as on the boot screen (Boot.cs).
/// </summary>
public static class DebugKeyCode
{
	public static class Global
	{
		public static KeyCode toggleDebugMenu_g = KeyCode.D;
	}
}
