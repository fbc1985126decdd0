namespace Shooting
{
	/// <summary>
	/// The shooter's exit button; it works as the defense game's one.
	/// </summary>
	public class ExitBtn : Defense.ExitBtn
	{
	}
}
