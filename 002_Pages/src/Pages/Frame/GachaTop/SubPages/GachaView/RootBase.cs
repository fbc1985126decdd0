/*
 * The base for the owned-amount bar. Pack draws one icon and amount pair per catalog id, and
 * makeCosts gathers the ids that a set of gacha or exchange entries charge.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Pages.Frame.GachaTop.SubPages.GachaView
{
	/// <summary>
	/// 所持数の帯：ガチャ・交換所の支払いに使う品（ジェム・チケット・交換の対価）とその所持数
	/// </summary>
	public abstract class RootBase : MonoBehaviourEx
	{
		public sealed class Pack : MonoBehaviourEx
		{
			public sealed class ElemInfo
			{
				/// <summary>0 はジェム（購入ボタン付きの欄）</summary>
				public readonly uint catId;
				public ElemInfo(uint catId) { this.catId = catId; }
			}

			[SerializeField] private Common.ResourceIcon.Handler iconPrefab_ = null;
			[SerializeField] private UI.UITextEx amountPrefab_ = null;

			public void rebuild(ElemInfo[] infos, TexClusterForImage.ManagerRoot texMngr, bool isModeGemGacha)
			{
				// Every child is destroyed first, so each rebuild replaces the whole row instead
				// of appending to it.
				foreach (Transform c in rectTransform) { Destroy(c.gameObject); }
				var us = UserStatus.Instance;
				foreach (var i in infos)
				{
					// Both 0 and GemCatId count as gems. Gems read the gem balance from the
					// resource data; all other ids read the item list amount.
					bool isGem = i.catId == 0 || i.catId == Common.ResourceIcon.Static.GemCatId;
					var icon = Instantiate(iconPrefab_, rectTransform, false);
					if (isGem) { icon.reset(Common.ResourceIcon.Handler.Mode.Gem); } else { icon.reset(i.catId); }
					var amount = Instantiate(amountPrefab_, rectTransform, false);
					amount.text = (isGem ? us.resource.Gem : us.itemList.getAmount(i.catId)).ToString();
				}
			}

			public void show(bool vis, bool immediate)
			{
				gameObject.SetActive(vis);
			}
		}

		/// <summary>各入口の支払いに使う品のカタログ ID（ジェムは GemCatId）</summary>
		protected static HashSet<uint> makeCosts(params GachaManager.EntryInfo[] infos)
		{
			// A HashSet, so a currency shared by several lots or entries appears once. Example: a
			// single lot costing 300 gems plus a bulk lot costing 3000 gems or 5 of ticket 123
			// gives {GemCatId, 123}.
			var ids = new HashSet<uint>();
			foreach (var e in infos)
			{
				var g = e as GachaManager.GachaInfo;
				if (g != null)
				{
					foreach (var li in new[] { g.snglLI, g.sngl1stLI, g.bulkLI }.Where(l => l != null))
					{
						// The -1 and 0 sentinels come from GachaInfo.lotInfo: -1 means no price in
						// that currency, and 0 means no ticket id.
						if (li.gemCost != -1) { ids.Add(Common.ResourceIcon.Static.GemCatId); }
						if (li.tktCost != -1 && li.tktId != 0) { ids.Add(li.tktId); }
					}
					if (g.promoTktId != 0) { ids.Add(g.promoTktId); }
				}
				var x = e as GachaManager.ExchgrInfo;
				if (x != null)
				{
					foreach (var el in x.elems) { ids.Add(el.costId); }
				}
			}
			return ids;
		}
	}
}
