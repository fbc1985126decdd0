/*
 * Keeps a map from user ID strings to room slots, filled by fixedMemberList, plus the host ID and
 * a list of members who dropped out. Lookups by slot or by ID read that map. removeMember only
 * marks a member as gone, so that member's slot stays known.
 */
using System.Collections.Generic;

namespace Common.Network
{
	/// <summary>
	/// 自分のユーザ名とオンラインかどうか; バトル開始時に固定したメンバー (スロットとユーザID, ホスト) と, その後抜けたメンバー.
	/// </summary>
	public class RoomMemberInfo
	{
		private readonly Dictionary<string, int> id2Slot_ = new Dictionary<string, int>();
		private string hostId_;

		public string UserName { get; private set; }
		public bool IsOnlineMode { get; private set; }
		public bool IsFixedMember { get; private set; }
		public string GameId { get; private set; }
		public long[] UserIds { get; private set; }
		public List<string> disconnectMemberList = new List<string>();

		public bool IsHost { get { return isHost(UserName); } }

		public void setup(WebSocketServer server, bool isOnline, string userName)
		{
			clearMemberList();
			IsOnlineMode = isOnline;
			UserName = userName;
		}

		public void clear()
		{
			clearMemberList();
			IsOnlineMode = false;
		}

		public void clear4Game()
		{
			// Only the dropped-out list is reset; the fixed members and the host stay.
			disconnectMemberList.Clear();
		}

		/// <summary>
		/// ids のメンバーで固定する. スロットとホストはその時のルームのもの; サーバが無ければ並び順 (先頭がホスト).
		/// </summary>
		public void fixedMemberList(WebSocketServer server, string gameId, long[] ids)
		{
			// ids must be non-null, because its Length is read below.
			clearMemberList();
			GameId = gameId;
			UserIds = ids;
			for (int i = 0; i < ids.Length; i++)
			{
				// Keys are the user IDs as decimal text, the same form the other lookups take.
				string id = ids[i].ToString();
				int slot = null == server ? i + 1 : server.Id2Slot(id);
				id2Slot_[id] = slot;
				// If the server reports no host among ids, hostId_ stays null from
				// clearMemberList.
				if (null == server ? 0 == i : server.isGameHost(id))
				{
					hostId_ = id;
				}
			}
			IsFixedMember = true;
		}

		public void clearMemberList()
		{
			id2Slot_.Clear();
			disconnectMemberList.Clear();
			hostId_ = null;
			GameId = null;
			UserIds = null;
			IsFixedMember = false;
		}

		public void removeMember(string userId)
		{
			if (id2Slot_.ContainsKey(userId) && !disconnectMemberList.Contains(userId))
			{
				disconnectMemberList.Add(userId);
			}
		}

		public int id2Slot(string userId)
		{
			int slot;
			// A null or unknown ID gives -1.
			return null != userId && id2Slot_.TryGetValue(userId, out slot) ? slot : -1;
		}

		public string slot2Id(int slot)
		{
			// Linear search: the first ID with that slot is returned, or null if there is none.
			foreach (var pair in id2Slot_)
			{
				if (pair.Value == slot)
				{
					return pair.Key;
				}
			}
			return null;
		}

		public bool isExistRoomMember(int slot)
		{
			return isExistRoomMember(slot2Id(slot));
		}

		public bool isExistRoomMember(string userId)
		{
			// A slot of zero or less counts as absent, as does any member in the dropped-out list.
			return 0 < id2Slot(userId) && !disconnectMemberList.Contains(userId);
		}

		public bool isHost(string userName)
		{
			// Offline, before any members are fixed, this client alone is the host.
			return null != userName && (userName == hostId_ || !IsFixedMember && !IsOnlineMode);
		}
	}
}
