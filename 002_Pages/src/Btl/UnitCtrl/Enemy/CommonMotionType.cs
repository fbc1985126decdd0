namespace Btl.UnitCtrl.Enemy
{
	public enum CommonMotionType
	{
		None = 0,
		Wait,
		Front,
		Back,
		Left,
		Right,
		Attack,
		Float,
		Dead,
		Runaway,
		Max,
		/// <summary>
		/// Stagger sits outside the ordinary range, so a state named after it must exist separately
		/// in the controller.
		/// </summary>
		Stagger = 91,
	}
}
