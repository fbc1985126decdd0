/*
 * Lets code that is not a MonoBehaviour draw in OnGUI. The first regist call lazily creates one
 * persistent proxy object. Entries are kept sorted by depth in descending order. The returned
 * handle only flags its entry, and the entry is purged after the next OnGUI pass.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UI
{
	/// <summary>
	/// MonoBehaviour 以外からも OnGUI を描けるようにする。登録された描画関数を depth の大きい順
	/// （奥から手前へ）に毎回の OnGUI で呼ぶ。Func&lt;bool&gt; は true を返すと登録が外れる。
	/// </summary>
	public sealed class OnGUIProxy : MonoBehaviour
	{
		private class Entry
		{
			public Func<bool> onGUI;
			public int depth;
			public bool removed;
		}

		private static OnGUIProxy instance_g;
		private readonly List<Entry> entries_ = new List<Entry>();

		public static IDisposable regist(Action onGUI, int depth)
		{
			// The wrapper always returns false, so an Action stays registered until its handle is
			// disposed.
			return regist(() => { onGUI(); return false; }, depth);
		}

		public static IDisposable regist(Func<bool> onGUI, int depth)
		{
			if (instance_g == null)
			{
				var go = new GameObject("OnGUIProxy");
				DontDestroyOnLoad(go);
				instance_g = go.AddComponent<OnGUIProxy>();
			}
			var entry = new Entry() { onGUI = onGUI, depth = depth };
			var list = instance_g.entries_;
			// Stable insert: later registrations of the same depth draw after earlier ones.
			var idx = list.FindIndex(e => e.depth < depth);
			list.Insert(idx < 0 ? list.Count : idx, entry);
			return new Registration(entry);
		}

		private sealed class Registration : IDisposable
		{
			private readonly Entry entry_;
			public Registration(Entry entry) { entry_ = entry; }
			public void Dispose() { entry_.removed = true; }
		}

		private void OnGUI()
		{
			// The loop iterates over a copy, so callbacks may register or dispose during drawing;
			// new entries are drawn from the next call on.
			foreach (var e in entries_.ToArray())
			{
				if (!e.removed && e.onGUI())
				{
					e.removed = true;
				}
			}
			// Entries flagged by Dispose or by returning true are purged only here.
			entries_.RemoveAll(e => e.removed);
		}
	}
}
