/*
 * Keeps the last gacha point count seen and toasts any gain on each tryOpenWindow; init sets the
 * starting count.
 */
using System;

namespace Common.GachaPtWin
{
	/// <summary>
	/// ガチャポイントが増えていたら、報酬の後に一度だけ知らせる。init の時点の所持数から数える.
	/// </summary>
	public sealed class Manager
	{
		public static Manager Instance
		{
			get { return Singleton<Manager>.Instance; }
		}

		private int shownPt_;

		public void init()
		{
			shownPt_ = UserStatus.Instance.resource.GachaPt;
		}

		/// <summary>
		/// 増えていれば知らせて callback(true)、増えていなければ callback(false).
		/// </summary>
		public void tryOpenWindow(Action<bool> callback)
		{
			var pt = UserStatus.Instance.resource.GachaPt;
			var isOpen = pt > shownPt_;
			if (isOpen)
			{
				Toast.Root.show(Toast.Mode.Normal, "+" + (pt - shownPt_));
			}
			// The count is also taken after a drop, so a later rise counts from the lower value.
			// For example, 10 then 7 then 9 shows +2.
			shownPt_ = pt;
			callback?.Invoke(isOpen);
		}
	}
}
