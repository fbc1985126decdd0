/*
 * Picks a sprite for a currency or item icon. A Mode indexes modeSprites_; a catalog id maps gem
 * and gold to their Mode and otherwise matches the catalog entry's icon name against itemSprites_
 * names.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Common.ResourceIcon
{
	/// <summary>
	/// 通貨・チケットなどの小さなアイコン。種類 (Mode) ごとの絵はプレハブに並べておき、
	/// カタログ ID からはジェム・ゴールドを種類に、それ以外をアイコン名の絵に引く。
	/// </summary>
	[AddComponentMenu("Common/ResourceIcon/Handler")]
	public class Handler : MonoBehaviourEx
	{
		public enum Mode
		{
			Gold,
			Gem,
			LvUp_Chara,
			LvUp_Arm,
		}

		[SerializeField] private Image image_ = null;
		[SerializeField] private Sprite[] modeSprites_ = new Sprite[0];
		[SerializeField] private Sprite[] itemSprites_ = new Sprite[0];

		public void reset(Mode mode)
		{
			var idx = (int)mode;
			// modeSprites_ follows the Mode order; an index past its end gives null.
			setSprite(idx < modeSprites_.Length ? modeSprites_[idx] : null);
		}

		public void reset(uint catId)
		{
			if (catId == Static.GemCatId) { reset(Mode.Gem); return; }
			if (catId == Static.GoldCatId) { reset(Mode.Gold); return; }
			var icon = CatalogTableAccessor.Instance.get(catId).icon;
			setSprite(System.Array.Find(itemSprites_, s => s != null && s.name == icon));
		}

		void setSprite(Sprite sprite)
		{
			// A null sprite logs a warning and hides the image instead of showing an empty one.
			if (sprite == null) Diagnostics.Error.warn("no resource icon");
			image_.sprite = sprite;
			image_.enabled = sprite != null;
		}
	}
}
