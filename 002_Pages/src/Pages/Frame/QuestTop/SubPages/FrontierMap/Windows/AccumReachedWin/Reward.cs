/*
 * Reward slot with a catalog icon. load shows the icon and the localized name for an ID, and
 * release empties the slot.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

using Sub.UI.SimpleWindow;
using Common.CatalogIcon;
using Common.ResourceIcon;

using Pages.Frame.QuestTop.SubPages.FrontierMap.Windows.AccumReachedWin.DetailWin;
using WebApi.Decoder;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap.Windows.AccumReachedWin
{
	public sealed class Reward : RewardBase
	{
		[SerializeField]
		AutoHandler image_;

		public override void setup(
			TexClusterForImage.ManagerRoot texManager,
			int index,
			uint reward,
			Action<CommonFrontierAccumBonusType> onComplete,
			Action close)
		{
			base.setup(texManager, index, reward, onComplete, close);

			image_.setup(texManager);
		}

		public override void load(uint uid)
		{
			id_ = uid;

			image_.load(id_);

			var t = CatalogTableAccessor.Instance.get(id_);
			name_.text = Configs.getMessageStr(t.getName());
		}

		public override void release()
		{
			id_ = 0;

			image_.release();

			name_.text = String.Empty;

			// A released slot is also made invalid: its icon is marked invalid, and later taps
			// only play the negative sound instead of opening a dialog.
			invalid();
		}

		public override void invalid()
		{
			image_.Body.isValid = false;

			noTap();
		}
	}
}
