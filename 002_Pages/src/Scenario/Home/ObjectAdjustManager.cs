/*
 * setup first restores every target on the given node to its first recorded local position. It
 * then moves the targets whose entry matches both the node and exActressId to that entry's
 * position. Because of the two passes, changing the actress on a node never leaves the previous
 * actress's placement behind.
 */
using System;
using UnityEngine;

namespace Scenario.Home
{
	/// <summary>
	/// アクトレスに合わせたステージの物の位置合わせ：ノードに置くアクトレス（ex_actress_id）に合う配置を当てる。
	/// 合う配置が無ければ、そのノードの物は元の位置に戻す.
	/// </summary>
	public class ObjectAdjustManager : MonoBehaviourEx
	{
		[Serializable]
		private class Entry
		{
			public uint exActressId = 0;
			public string nodeName = string.Empty;
			public Transform target = null;
			public Vector3 localPosition = Vector3.zero;
		}

		[SerializeField]
		private Entry[] entries_ = null;

		private readonly System.Collections.Generic.Dictionary<Transform, Vector3> origin_ = new System.Collections.Generic.Dictionary<Transform, Vector3>();

		public void setup(uint exActressId, uint nodeId)
		{
			var entries = entries_ ?? new Entry[0];
			foreach (var e in entries)
			{
				if (null == e.target || PMath.CRC32.compute(e.nodeName) != nodeId) continue;
				// The first position seen is kept as the origin and never overwritten, so later
				// adjustments cannot change it.
				if (!origin_.ContainsKey(e.target)) origin_.Add(e.target, e.target.localPosition);
				e.target.localPosition = origin_[e.target];
			}
			foreach (var e in entries)
			{
				if (null != e.target && e.exActressId == exActressId && PMath.CRC32.compute(e.nodeName) == nodeId) e.target.localPosition = e.localPosition;
			}
		}
	}
}
