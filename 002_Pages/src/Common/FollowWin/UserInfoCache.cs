using System.Collections.Generic;
using System.Linq;
using WebApi.Decoder;

namespace Common.FollowWin
{
	/// <summary>
	/// User data shared by every row that shows the same user, keyed by user id.
	/// </summary>
	public static class UserInfoCache
	{
		static readonly Dictionary<long, UserInfoCacheElem> cache_g = new Dictionary<long, UserInfoCacheElem>();

		public static readonly UserInfoCacheElem Dummy = new UserInfoCacheElem();

		public static void addOrUpdate(CommonOtherUserType user)
		{
			UserInfoCacheElem elem;
			if (!cache_g.TryGetValue(user.Profile.UserId, out elem))
			{
				elem = new UserInfoCacheElem();
				cache_g.Add(user.Profile.UserId, elem);
			}
			elem.set(user);
		}

		public static UserInfoCacheElem getCache(long userId)
		{
			UserInfoCacheElem elem;
			return cache_g.TryGetValue(userId, out elem) ? elem : null;
		}

		/// <summary>Unread messages count only from mutual follows, as the row's mark does.</summary>
		public static int getNewMsgCount()
		{
			return cache_g.Values.Count(i => i.isMsgUnread && i.followState == ElemInfo.FollowState.EachOther);
		}

		public static void clear()
		{
			cache_g.Clear();
		}
	}
}
