using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Common.SelectCatWin.Holder
{
	/// <summary>
	/// The festival bonus lines of one character, shown while the window's bonus button is on.
	/// </summary>
	[AddComponentMenu("Common/SelectCatWin/Holder/FestaAdvLine")]
	public class FestaAdvLine : MonoBehaviourEx
	{
		/// <summary>Set by the window's bonus button; every line follows it.</summary>
		public static bool modeVisible_g;

		[SerializeField] GameObject root_ = null;
		[SerializeField] global::UI.UITextEx text_ = null;

		List<string> lines_ = new List<string>();

		/// <summary>The bonus texts of the character (none when it is not a bonus character).</summary>
		public static List<string> getLineDatas(uint charaId)
		{
			var adv = Common.FestaAdvChara.IconHandle.find(charaId);
			if (adv == null) return new List<string>();
			var msg = Singleton<MessageTableAccessor>.Instance;
			var cat = Singleton<CatalogTableAccessor>.Instance;
			var rate = msg.getMessage("FESTA_MSG_ADVCHR_RATE_TTL");
			var count = msg.getMessage("FESTA_MSG_ADVCHR_CNT_TTL");
			return adv.RatioItems.Select(i => cat.get(StrId.cnv(i.CatalogId)).getName() + " " + string.Format(rate, (int)i.Ratio))
				.Concat(adv.CountItems.Select(i => cat.get(StrId.cnv(i.CatalogId)).getName() + " " + string.Format(count, (int)i.Count)))
				.ToList();
		}

		public void refresh(List<string> lines)
		{
			lines_ = lines;
			text_.text = string.Join("\n", lines_.ToArray());
			update();
		}

		public void update()
		{
			root_.SetActive(modeVisible_g && lines_.Count > 0);
		}
	}
}
