/*
 * Keeps, for each root type T, the history its last destroyed instance had, so that a new root of
 * the same type can restore it through recycleAndRemakeHistory.
 */
using System;
using System.Linq;

namespace Common.PageLayout
{
	/// <summary>
	/// ルートの型ごとに、消える時の履歴を覚えておき、次に作られたルートがそれを使い回せるようにする。
	/// </summary>
	public abstract class SubPageRootBaseT<T> : SubPageRootBase where T : SubPageRootBaseT<T>
	{
		private static Type[] lastHistory_g;

		/// <summary>前のルートが最後に出していたサブページが P か</summary>
		protected bool isLastOpened<P>() where P : SubPageBase
		{
			return lastHistory_g != null && lastHistory_g.Length > 0 && lastHistory_g[lastHistory_g.Length - 1] == typeof(P);
		}

		/// <summary>
		/// 前のルートの履歴が同じサブページで終わっていればそれで、そうでなければ hist で履歴を作り直す。
		/// </summary>
		protected void recycleAndRemakeHistory(Type[] hist)
		{
			// Example: saved [A, B, C] and hist [A, C] end alike, so [A, B, C] is reused; hist [A,
			// D] is used as given. An empty hist is never recycled.
			var recycled = lastHistory_g != null && lastHistory_g.Length > 0 && hist.Length > 0 && lastHistory_g[lastHistory_g.Length - 1] == hist[hist.Length - 1];
			forceRemakeHistory(recycled ? lastHistory_g : hist);
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			lastHistory_g = subpageHistory_.ToArray();
		}
	}
}
