/*
 * Shows or hides groups of objects depending on whether an actress belongs to an entry's
 * collaboration. setup hides every group. evalNode handles the entries whose node name hashes by
 * CRC32 to the node's id, and evalVis handles the entries with no node name. A group is shown only
 * when its collaborationId is nonzero and equals the actress's collaboration id.
 */
using System;
using UnityEngine;

namespace Scenario.Home
{
	/// <summary>
	/// コラボのステージ書き換え：コラボのアクトレス（actress テーブルの collaboration_id）のときだけ、そのコラボの物を出す。
	/// ノードを決めた物はそのノードのアクトレスで、決めない物はフォーカスのアクトレスで決まる.
	/// </summary>
	public class CollaboNodeManager : MonoBehaviourEx
	{
		[Serializable]
		private class Entry
		{
			public uint collaborationId = 0;
			public string nodeName = string.Empty;
			public GameObject[] objects = null;
		}

		[SerializeField]
		private Entry[] entries_ = null;

		public void setup()
		{
			foreach (var e in entries_ ?? new Entry[0]) setActive(e, false);
		}

		public void evalNode(uint actressId, NodeInfo node)
		{
			foreach (var e in entries_ ?? new Entry[0])
			{
				if (!string.IsNullOrEmpty(e.nodeName) && PMath.CRC32.compute(e.nodeName) == node.nodeId) setActive(e, isCollabo(e, actressId));
			}
		}

		public void evalVis(uint actressId)
		{
			foreach (var e in entries_ ?? new Entry[0])
			{
				if (string.IsNullOrEmpty(e.nodeName)) setActive(e, isCollabo(e, actressId));
			}
		}

		private static bool isCollabo(Entry e, uint actressId)
		{
			return 0 != e.collaborationId && ActressTableAccessor.Instance.getCollaborationId(actressId) == e.collaborationId;
		}

		private static void setActive(Entry e, bool active)
		{
			foreach (var o in e.objects ?? new GameObject[0]) if (null != o) o.SetActive(active);
		}
	}
}
