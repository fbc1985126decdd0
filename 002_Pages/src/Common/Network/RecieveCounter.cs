/*
 * Tracks receive activity for each member. Incoming data calls addCounter or addDisposeCounter for
 * known members. update is then called once a frame to turn those counts into freeze time and
 * reset them. getStability and getFreezeSec read the result.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Common.Network
{
	/// <summary>
	/// 受信の記録: メンバーごとに, 何も受信しないまま過ぎた秒数(フリーズ秒数)と, 1 フレームの受信数・破棄数.
	/// </summary>
	public class RecieveCounter
	{
		private class Entry
		{
			public float freezeSec;
			public int received;
			public int disposed;
		}

		private readonly Dictionary<string, Entry> members_ = new Dictionary<string, Entry>();

		public void clear()
		{
			members_.Clear();
		}

		public void addMember(string member)
		{
			// Adding a member who is already present keeps the current entry.
			if (!members_.ContainsKey(member))
			{
				members_.Add(member, new Entry());
			}
		}

		public void removeMember(string member)
		{
			members_.Remove(member);
		}

		public void addCounter(string sender, int size)
		{
			Entry e;
			// Senders that were not added through addMember are ignored.
			if (members_.TryGetValue(sender, out e))
			{
				++e.received;
			}
		}

		public void addDisposeCounter(string sender)
		{
			Entry e;
			if (members_.TryGetValue(sender, out e))
			{
				++e.disposed;
			}
		}

		/// <summary>
		/// 1 フレームに 1 回. 受信も破棄もなかったメンバーのフリーズ秒数が進む. チェックしないときは 0 のまま.
		/// </summary>
		public void update(bool isCheckFreeze)
		{
			foreach (var e in members_.Values)
			{
				// Time.unscaledDeltaTime is unaffected by Time.timeScale, so slowed game time does
				// not slow the freeze count.
				e.freezeSec = (isCheckFreeze && e.received == 0 && e.disposed == 0) ? e.freezeSec + Time.unscaledDeltaTime : 0f;
				e.received = 0;
				e.disposed = 0;
			}
		}

		/// <summary>
		/// 安定性 0-3: 受信が途切れている秒数が短いほど高い. 知らないメンバーは 0.
		/// </summary>
		public int getStability(string member)
		{
			Entry e;
			if (!members_.TryGetValue(member, out e))
			{
				return 0;
			}
			// For example, 1.2 frozen seconds gives 2, and 5 seconds or more gives 0.
			return e.freezeSec < 0.5f ? 3 : e.freezeSec < 2f ? 2 : e.freezeSec < 5f ? 1 : 0;
		}

		public float getFreezeSec(string member)
		{
			Entry e;
			return members_.TryGetValue(member, out e) ? e.freezeSec : 0f;
		}
	}
}
