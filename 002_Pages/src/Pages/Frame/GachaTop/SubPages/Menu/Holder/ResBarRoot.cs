/*
 * The owned-amount bar under a menu heading. It shows the currencies used either by every gacha of
 * one mode or by all exchanges.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Pages.Frame.GachaTop.SubPages.Menu.Holder
{
	/// <summary>
	/// 一覧の見出しの所持数帯：その見出しの下のガチャ（同じ種類）か交換所の支払いに使う品
	/// </summary>
	[AddComponentMenu("Pages/Frame/GachaTop/SubPages/Menu/Holder/ResBarRoot")]
	public sealed class ResBarRoot : GachaView.RootBase
	{
		[SerializeField] private Pack packPrefab_ = null;

		private Pack body_ = null;
		private TexClusterForImage.ManagerRoot texMngr_ = null;

		public void setup(TexClusterForImage.ManagerRoot texMngr)
		{
			texMngr_ = texMngr;
			// The Pack is created here once and reused by every rebuild, so setup must run before
			// either rebuild method.
			body_ = Instantiate(packPrefab_, rectTransform, false);
		}

		public void rebuild4Gacha(GachaManager gachaMngr, GachaManager.GachaInfo.Mode mode)
		{
			// Only gachas whose mode matches the heading are used. Example: a Normal heading
			// collects the costs of Normal gachas alone.
			rebuild(makeCosts(gachaMngr.GachaList.Where(g => g.mode == mode).ToArray()));
		}

		public void rebuild4Exchgr(GachaManager gachaMngr)
		{
			rebuild(makeCosts(gachaMngr.ExchgrList));
		}

		private void rebuild(HashSet<uint> ids)
		{
			body_.rebuild(ids.Select(i => new Pack.ElemInfo(i)).ToArray(), texMngr_, false);
			body_.show(true, true);
		}
	}
}
