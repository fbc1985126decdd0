namespace RTC
{
	/// <summary>
	/// A room member as a sync message's sender.
	/// </summary>
	public class Member
	{
		public string UserId { get; set; }
	}
}
