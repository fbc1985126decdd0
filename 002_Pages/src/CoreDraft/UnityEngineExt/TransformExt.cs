using System;
using System.Collections.Generic;
using UnityEngine;

namespace CoreDraft.UnityEngineExt
{
	public static class TransformExt
	{
		/// <summary>
		/// Calls routine on root and every transform below it, breadth first.
		/// </summary>
		public static void iterateHierarchyBF_almetix(Transform root, Action<Transform> routine)
		{
			var queue = new Queue<Transform>();
			queue.Enqueue(root);
			while (queue.Count > 0)
			{
				Transform t = queue.Dequeue();
				routine(t);
				for (int i = 0; i < t.childCount; ++i)
				{
					queue.Enqueue(t.GetChild(i));
				}
			}
		}
	}
}
