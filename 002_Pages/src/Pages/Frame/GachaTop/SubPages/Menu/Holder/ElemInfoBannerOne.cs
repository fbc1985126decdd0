/*
 * A menu banner row for one gacha or exchange entry. Every property reads from the wrapped entry,
 * and the gacha-only values fall back when the entry is an exchange.
 */
namespace Pages.Frame.GachaTop.SubPages.Menu.Holder
{
	/// <summary>一つのガチャか交換所のバナー.</summary>
	public sealed class ElemInfoBannerOne : ElemInfoBannerBase
	{
		public readonly GachaManager.EntryInfo info;

		public ElemInfoBannerOne(GachaManager.EntryInfo info)
		{
			this.info = info;
		}

		/// <summary>
		/// Null when the entry is an exchange, which is how IsGacha and GachaMode tell the two
		/// kinds apart.
		/// </summary>
		private GachaManager.GachaInfo Gacha { get { return info as GachaManager.GachaInfo; } }

		public override bool IsGacha { get { return Gacha != null; } }

		public override GachaManager.GachaInfo.Mode GachaMode { get { return Gacha != null ? Gacha.mode : GachaManager.GachaInfo.Mode.Normal; } }

		public override string SpriteName
		{
			get {
				return IsGacha
					? Singleton<Gacha_GroupTableAccessor>.Instance.getBanner(info.id)
					: Singleton<Gacha_ExchangeTableAccessor>.Instance.getBanner(info.id);
			}
		}

		public override GachaManager.EntryInfo RepInfo { get { return info; } }

		public override bool IsBegun { get { return info.isBegun; } }

		/// <summary>0, no limit shown, unless the entry shows its end.</summary>
		public override long ExpireAt { get { return info.isShowExpireAt ? info.expireAt : 0; } }

		public override string Message { get { return info.message; } }

		public override bool IsNew { get { return info.IsNew; } }

		public override void setOlder()
		{
			// Forwards to the shared entry object, so the entry itself is marked as no longer new.
			info.setOlder();
		}
	}
}
