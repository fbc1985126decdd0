/*
 * A two-step picker window built through SimpleWindow. create stores the costume map, the callback
 * and the labels in the body, then shows the character list. The submit button first moves from
 * the character step to the costume step, then closes the window and reports both ids.
 */
namespace Scenario.SelectWindow
{
	using System;
	using System.Collections.Generic;
	using Sub.UI.SimpleWindow;
	using UI;
	using UnityEngine;

	public static class CharaListWin
	{
		/// <summary>
		/// キャラ一覧: a character of the map is picked first, then one of its costumes; submitting the
		/// costume hands both hashes on and closes, back returns to the characters.
		/// </summary>
		public sealed class Body : SimpleWindow.BodyBase
		{
			[SerializeField] private UITextEx title_ = null;
			[SerializeField] private RectTransform listRoot_ = null;
			[SerializeField] private UIButtonEx elemPrefab_ = null;
			[SerializeField] private UIButtonEx submitBtn_ = null;
			[SerializeField] private UIButtonEx backBtn_ = null;

			private Dictionary<uint, List<uint>> costumeMap_;
			private Action<uint, uint> onSelect_;
			private string[] lbl_;
			private List<UIButtonEx> elems_ = new List<UIButtonEx>();
			private uint cbaseId_;
			private uint selected_;

			/// <summary>The list names each entry by its table id; it shows no icons (texManager) nor the user's own data (isUseProperty).</summary>
			public static void create(
					RectTransform parent,
					TexClusterForImage.ManagerRoot texManager,
					Dictionary<uint, List<uint>> costumeMap,
					bool isUseProperty,
					Action<uint, uint> onSelect,
					string charaTitle,
					string charaSubmit,
					string cosTitle,
					string cosSubmit,
					string cosBack)
			{
				SimpleWindow.create(
					parent,
					"ScenarioCharaListWin",
					null,
					FadingObject.FadeInAnim.ZoomOut1,
					FadingObject.FadeOutAnim.ZoomOut1,
					null,
					false,
					true,
					body =>
					{
						var self = (Body)body;
						self.costumeMap_ = costumeMap;
						self.onSelect_ = onSelect;
						// The lbl_ order is: character title, character submit, costume title,
						// costume submit, costume back.
						self.lbl_ = new[] { charaTitle, charaSubmit, cosTitle, cosSubmit, cosBack };
						self.showChara();
					});
			}

			protected override void setupCore()
			{
				submitBtn_.onClick.AddListener(() =>
				{
					// 0 means nothing is selected, so an id of 0 can never be submitted. A
					// cbaseId_ of 0 means the character step is still showing.
					if (0 == selected_) { return; }
					if (0 == cbaseId_)
					{
						cbaseId_ = selected_;
						showCostume();
						return;
					}
					// Copies are taken so the close callback receives the ids chosen at this
					// click.
					var cbaseId = cbaseId_;
					var cosId = selected_;
					close(() => onSelect_(cbaseId, cosId));
				});
				backBtn_.onClick.AddListener(showChara);
			}

			private void showChara()
			{
				cbaseId_ = 0;
				title_.text = lbl_[0];
				submitBtn_.setLabel(lbl_[1]);
				backBtn_.gameObject.SetActive(false);
				// Back is hidden because the character list is the first step. The entries are the
				// map's keys, so showCostume always finds a list for the chosen character.
				showList(costumeMap_.Keys, id => Singleton<Chara_BaseTableAccessor>.Instance.getId(id));
			}

			private void showCostume()
			{
				title_.text = lbl_[2];
				submitBtn_.setLabel(lbl_[3]);
				backBtn_.setLabel(lbl_[4]);
				backBtn_.gameObject.SetActive(true);
				showList(costumeMap_[cbaseId_], id => Singleton<Costume_BaseTableAccessor>.Instance.getId(id));
			}

			private void showList(IEnumerable<uint> ids, Func<uint, string> name)
			{
				// Old entries are destroyed and the selection is reset, so submit stays disabled
				// until an entry of the new list is clicked.
				foreach (var v in elems_) { Destroy(v.gameObject); }
				elems_.Clear();
				selected_ = 0;
				submitBtn_.interactable = false;
				foreach (var id in ids)
				{
					var elem = Instantiate(elemPrefab_, listRoot_, false);
					var selId = id;
					elem.setLabel(name(id));
					elem.onClick.AddListener(() =>
					{
						// Clicking another entry only replaces the selection; nothing is sent
						// until submit is pressed.
						selected_ = selId;
						submitBtn_.interactable = true;
					});
					elems_.Add(elem);
				}
			}
		}
	}
}
