namespace RTC
{
	/// <summary>
	/// The rooms a search of OpeartironInterface finds; Parameter picks one to join.
	/// </summary>
	public class SearchRoomList
	{
		public class Parameter
		{
		}
	}
}
