/*
 * Builds the gacha view's resource bar from the costs of the current entry and records whether the
 * law button should show.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Diagnostics;

namespace Pages.Frame.GachaTop.SubPages.GachaView
{
	[AddComponentMenu("Pages/Frame/GachaTop/SubPages/GachaView/ResBarRoot")]
	public sealed class ResBarRoot : RootBase
	{
		[SerializeField]
		private Pack packPrefab_ = null;

		private Pack body_ = null;
		public bool IsNeed2ShowLawBtn { get; private set; }

		public ResBarRoot() : base()
		{
		}

		public void setup(GachaManager gachaMngr, TexClusterForImage.ManagerRoot texMngr)
		{
			GachaManager.EntryInfo current = gachaMngr.Current;

			HashSet<uint> ids = null;
			// A gacha with a nonzero groupPackId collects costs from every non-festa-only gacha in
			// the same group; otherwise only the current entry's costs are used.
			if (current is GachaManager.GachaInfo) {
				GachaManager.GachaInfo gInfo = (GachaManager.GachaInfo)current;
				if (0 != gInfo.groupPackId) {
					var tmpI = gachaMngr.GachaList
						.Where(i => (false == i.isFestaOnly && gInfo.groupPackId == i.groupPackId))
						.ToArray();
					ids = makeCosts(tmpI);
				}
			}
			if (null == ids) {
				ids = makeCosts(current);
			}

			// mode is null when the current entry is not a GachaInfo, so both comparisons are
			// false.
			GachaManager.GachaInfo.Mode? mode = (current as GachaManager.GachaInfo)?.mode;
			bool isModeGemGacha =
				(GachaManager.GachaInfo.Mode.Season == mode && null != mode) ||
				(GachaManager.GachaInfo.Mode.Box == mode && null != mode);

			bool isShowGemBtn = 
				Singleton<Gacha_GroupTableAccessor>.Instance.getShowGemBtn(current.id);

			if (isModeGemGacha) {
				if (true == isShowGemBtn) {
					// Id 0 is added only for Season or Box gachas whose group table enables the
					// gem button; isModeGemGacha is also passed to the pack.
					ids.Add(0);
				}
			}

			body_ = Instantiate(packPrefab_, rectTransform, false);
			body_
				.rebuild(
					ids
						.Select(i => new Pack.ElemInfo(i))
						.ToArray(),
					texMngr,
					isModeGemGacha);
			body_
				.show(true, true);

			IsNeed2ShowLawBtn = ids.Contains(0) || ids.Contains(Common.ResourceIcon.Static.GemCatId);
		}

	}
}
