/*
 * Builds the march start window once in setup: it shows one level button per label, creates the
 * squad edit panel and leaves the window hidden. show and hide then toggle the root and the panel.
 */
using System;
using UnityEngine;
using UI;
using Pages.Frame.QuestTop.SubPages.FrontierMap.March;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap.Windows.EditWin
{
	/// <summary>
	/// March start window: the difficulty level (labels from the march map table) and the squad edit
	/// panel. Submitting the squad passes the chosen level and characters to onSubmit.
	/// </summary>
	[AddComponentMenu("Pages/Frame/QuestTop/SubPages/FrontierMap/Windows/EditWin/Handler")]
	public sealed class Handler : MonoBehaviourEx
	{
		[SerializeField] private RectTransform winParent_ = null;
		[SerializeField] private GameObject root_ = null;
		[SerializeField] private SquadWin.Edit editPrefab_ = null;
		[SerializeField] private UIButtonEx[] levelBtns_ = new UIButtonEx[0];

		private SquadWin.Edit edit_;
		private int level_;

		public void setup(
			TexClusterForImage.ManagerRoot texMngr,
			Func<Data> getMarchData,
			Action<int, UserData.Chara[]> onSubmit,
			uint mapId)
		{
			var labels = Singleton<March_MapTableAccessor>.Instance.getDifficultLabel(mapId);
			// A negative stored level is raised to 0.
			level_ = Mathf.Max(0, getMarchData().Level);
			for (int lv = 0; lv < levelBtns_.Length; lv++) {
				// Copies the loop index so each listener selects its own level.
				var l = lv;
				var has = lv < labels.Count;
				levelBtns_[lv].gameObject.SetActive(has);
				if (!has) { continue; }
				levelBtns_[lv].GetComponentInChildren<UITextEx>().text = labels[lv];
				levelBtns_[lv].onClick.AddListener(() => selectLevel(l));
			}
			edit_ = Instantiate<SquadWin.Edit>(editPrefab_, winParent_, false);
			// The lambda reads level_ when the squad is submitted, so it sends the level selected
			// last, not the one at setup.
			edit_.setup(texMngr, getMarchData, charas => onSubmit(level_, charas));
			selectLevel(level_);
			root_.SetActive(false);
		}

		private void selectLevel(int lv)
		{
			level_ = lv;
			for (int ix = 0; ix < levelBtns_.Length; ix++) {
				// The chosen level's button becomes non-interactive so it reads as selected; a
				// level beyond the buttons leaves all of them interactable.
				levelBtns_[ix].interactable = ix != lv;
			}
		}

		public void show()
		{
			root_.SetActive(true);
			edit_.reset();
			edit_.show();
		}

		public void hide()
		{
			edit_.hide();
			root_.SetActive(false);
		}
	}
}
