/*
 * Shows a character's level and, optionally, the max level. refresh caches both values, so update
 * redraws only when either changes. With no character, the level text is empty and the max label
 * is hidden.
 */
namespace Pages.Frame.PartyTop.PartyHolder
{
	using UnityEngine;

	/// <summary>
	/// 部隊枠のキャラのレベル表示. update() はレベルか最大レベルが変わった時に描き直して true を返す.
	/// </summary>
	[AddComponentMenu("Pages/Frame/PartyTop/PartyHolder/LvView")]
	public sealed class LvView : MonoBehaviourEx
	{
		[SerializeField]
		private UI.UITextEx lvLbl_ = null;
		[SerializeField]
		private UI.UITextEx maxLvLbl_ = null;

		private UserData.Chara chara_;
		private bool withMax_;
		private int lv_, maxLv_;

		public void setData(UserData.Chara chara, bool withMax)
		{
			chara_ = chara;
			withMax_ = withMax;
			refresh();
		}

		public bool update()
		{
			if (chara_ == null || (lv_ == chara_.LvData.Lv && maxLv_ == chara_.LvData.MaxLv))
			{
				return false;
			}
			refresh();
			return true;
		}

		private void refresh()
		{
			lv_ = chara_ != null ? chara_.LvData.Lv : 0;
			maxLv_ = chara_ != null ? chara_.LvData.MaxLv : 0;
			lvLbl_.text = chara_ != null ? lv_.ToString() : string.Empty;
			maxLvLbl_.gameObject.SetActive(withMax_ && chara_ != null);
			// The max text is written even when hidden; it shows 0 when there is no character.
			maxLvLbl_.text = maxLv_.ToString();
		}
	}
}
