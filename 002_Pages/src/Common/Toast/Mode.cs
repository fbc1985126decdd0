namespace Common.Toast
{
	/// <summary>
	/// Normal is 0, the default toast mode.
	/// </summary>
	public enum Mode
	{
		Normal,
		Important,
		Gorgeous
	}
}
