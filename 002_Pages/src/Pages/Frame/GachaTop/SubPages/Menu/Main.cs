/*
 * Fills the gacha menu page from a GachaManager. preLoadingProcess stores the manager from its
 * LoadParam in the static gachaMngr_g, and setup reads that field back, so setup relies on an
 * earlier load of this page.
 */
#pragma warning disable 1591

using System;
using System.Linq;
using UniRx;
using Pages.Frame.GachaTop.SubPages.Menu.Holder;

namespace Pages.Frame.GachaTop.SubPages.Menu
{
	/// <summary>
	/// ガチャのメニュー: the gachas by mode, each mode under its header, then the exchange.
	/// </summary>
	[UnityEngine.AddComponentMenu("Pages/Frame/GachaTop/SubPages/Menu/Main")]
	public sealed class Main : SubPageBaseT<Main, Main.StaticParameters, object, object>
	{
		public class LoadParam
		{
			public readonly GachaManager gachaMngr;
			public LoadParam(GachaManager gachaMngr) { this.gachaMngr = gachaMngr; }
		}

		public class StaticParameters : StaticParametersBase
		{
			public override string PrefabName { get { return "GachaSubPageMenu"; } }
			public override string BgPrefabName { get { return null; } }
			public override string BgmName { get { return null; } }
			public override string Title { get { return null; } }
			/// <summary>With a forced reload the gacha list is read again before the page opens.</summary>
			public override UniRx.IObservable<object> preLoadingProcess(object prm)
			{
				var ldPrm = (LoadParam)prm;
				gachaMngr_g = ldPrm.gachaMngr;
				if (!forceReload_) {
					return base.preLoadingProcess(null);
				}
				forceReload_ = false;
				// The reload's value is replaced by prm, so the load goes on with the same
				// parameter.
				return RxEx.makeFromCB((Action cb) => ldPrm.gachaMngr.setup(cb)).Select(_ => prm);
			}
		}

		private static GachaManager gachaMngr_g;

		[UnityEngine.SerializeField]
		private ScrollHolder holder_ = null;

		public override bool IsVisibleSubmitBtn { get { return false; } }

		/// <summary>onSelected gets the entry of the tapped banner.</summary>
		public void setup(Action<GachaManager.EntryInfo> onSelected)
		{
			// isSelChanged is ignored. Every tap on a begun banner plays the sound and calls
			// onSelected, even a tap on the banner already selected.
			holder_.setup(texManager_, (info, isSelChanged) => {
				Sound.Player.playSE("button_positive");
				onSelected(info.RepInfo);
			}, gachaMngr_g);

			// Old rows are removed first, so calling setup again does not duplicate them.
			holder_.removeAll();
			// GroupBy keeps the sortPrio order. Gachas with sortPrio 1 (mode B), 2 (A) and 3 (B)
			// give header B, 1, 3, then header A, 2. Festa-only gachas are left out.
			foreach (var group in gachaMngr_g.GachaList.Where(i => !i.isFestaOnly).OrderBy(i => i.sortPrio).GroupBy(i => i.mode)) {
				holder_.push(new ElemInfoHeader(true, group.Key));
				foreach (var gacha in group) {
					holder_.push(new ElemInfoBannerOne(gacha));
				}
			}
			if (gachaMngr_g.ExchgrList.Length > 0) {
				holder_.push(new ElemInfoHeader(false, GachaManager.GachaInfo.Mode.Normal));
				foreach (var exchgr in gachaMngr_g.ExchgrList.OrderBy(i => i.sortPrio)) {
					holder_.push(new ElemInfoBannerOne(exchgr));
				}
			}
			holder_.resetViewPos(0.0f);
		}

		protected override bool onTappedBackBtnCore() { return true; }
	}
}
