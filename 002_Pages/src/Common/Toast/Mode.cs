namespace Common.Toast
{
	/// <summary>
	/// Normal is 0, the default toast mode.
	/// </summary>
	public enum Mode
	{
		Normal,
		Important,
		Gorgeous,
		// Shown by the toasts above (Root keeps one body a value).
		Warning = Important,
		PopupOnly = Important,
		Light = Normal,
	}
}
