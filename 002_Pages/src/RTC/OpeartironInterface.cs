/*
 * Room operations contract. Create, close, search, join and leave each return a bool and report
 * through a callback, and cancel takes no arguments.
 */
using System;

namespace RTC
{
	public interface OpeartironInterface
	{
		bool create(string roomName, Action<bool> callback);

		bool close(Action<bool> callback);

		bool search(string groupName, Action<SearchRoomList> callback);

		bool join(SearchRoomList.Parameter param, Action<bool> callback);

		bool leave(Action callback);

		void cancel();
	}
}
