/*
 * Abstract data for a banner row; Elem reads its begun state, expiry time, message and new flag,
 * and subclasses implement setOlder.
 */
using UserData;

namespace Pages.Frame.GachaTop.SubPages.Menu.Holder
{
	public abstract class ElemInfoBannerBase : ElemInfoBase
	{
		public abstract GachaManager.EntryInfo RepInfo { get; }

		public abstract bool IsBegun { get; }

		public abstract long ExpireAt { get; }

		public abstract string Message { get; }

		public abstract bool IsNew { get; }

		public abstract void setOlder();
	}
}
