/*
 * The hangar's on-screen controls. They toggle between the plate and the armament panel, open the
 * selection window per category, and step through owned characters in id order. update disables
 * character stepping while a load or selection is in progress, tracked by isLoading_ and
 * SelCategory.
 */
using System;
using System.Linq;
using UI;
using UnityEngine;
using SelectCatWin = Common.SelectCatWin;

namespace Pages.Frame.Hanger
{
	/// <summary>
	/// 格納庫の操作UI. 兵装ボタンで兵装パネルを開き、枠を押すと選択窓 (装備の変更はそちらが API へ送る).
	/// </summary>
	[AddComponentMenu("Pages/Frame/Hanger/UIRoot")]
	public sealed class UIRoot : MonoBehaviourEx
	{
		[Serializable]
		private class CatBtn
		{
			public CatalogTableAccessor.Category category;
			public SelectCatWin.Body.ListType listType;
			public UIButtonEx button;
		}

		[SerializeField]
		private UIButtonEx backBtn_ = null;
		[SerializeField]
		private UIFlipButton armaBtn_ = null;
		[SerializeField]
		private UIFlipButton submitBtn_ = null;
		[SerializeField]
		private GameObject armaPanel_ = null;
		[SerializeField]
		private CatBtn[] catBtns_ = null;
		[SerializeField]
		private UIButtonEx prevCharaBtn_ = null;
		[SerializeField]
		private UIButtonEx nextCharaBtn_ = null;
		[SerializeField]
		private UIButtonEx armSkBtn_ = null;
		[SerializeField]
		private UIButtonEx legSkBtn_ = null;
		[SerializeField]
		private UIButtonEx glitchBtn_ = null;
		[SerializeField]
		private UITextEx nameLbl_ = null;

		private UserData.Chara chara_;
		private bool isLoading_;

		/// <summary>選択窓を開いている兵装の種類 (開いていなければ null).</summary>
		public CatalogTableAccessor.Category? SelCategory { get; private set; }

		/// <summary>兵装パネルを閉じていて台座の札を出す時 true.</summary>
		public bool PlateVis { get; private set; }

		public void setup(
			TexClusterForImage.ManagerRoot texMngr,
			UserData.Chara chara,
			Action onBack,
			Action onArmaChanged,
			Action<uint, Action> onCharaChanged,
			Action onSelBegin,
			Action onToggleArmSk,
			Action onToggleLegSk,
			Action onGlitch)
		{
			setChara(chara);
			setPlateVis(true);

			backBtn_.onClick.AddListener(() => onBack());
			armaBtn_.onClick.AddListener(() => setPlateVis(false));
			submitBtn_.onClick.AddListener(() => setPlateVis(true));
			foreach (var i in catBtns_)
			{
				var cat = i;
				cat.button.onClick.AddListener(() =>
				{
					// Set before onSelBegin runs, so the handler can already read which category
					// is open.
					SelCategory = cat.category;
					onSelBegin();
					SelectCatWin.Body.show(texMngr, cat.listType,
						id =>
						{
							// The chosen id is not used here; the category is closed and
							// onArmaChanged lets the owner reload.
							SelCategory = null;
							onArmaChanged();
						},
						() => SelCategory = null,
						chara_);
				});
			}

			Action<int> stepChara = step =>
			{
				var ids = UserStatus.Instance.characterList.Keys.OrderBy(id => id).ToList();
				// Ids are sorted, and adding Count before the modulo keeps the index non-negative.
				// Example: ids [3,5,9] at 3 with step -1 gives (0-1+3)%3 = 2, which is 9.
				var next = ids[(ids.IndexOf(chara_.Id) + step + ids.Count) % ids.Count];
				// Set before onCharaChanged, so a completion callback that runs synchronously
				// still clears the flag last.
				isLoading_ = true;
				onCharaChanged(next, () => isLoading_ = false);
				setChara(UserStatus.Instance.characterList[next]);
			};
			prevCharaBtn_.onClick.AddListener(() => stepChara(-1));
			nextCharaBtn_.onClick.AddListener(() => stepChara(1));

			armSkBtn_.onClick.AddListener(() => onToggleArmSk());
			legSkBtn_.onClick.AddListener(() => onToggleLegSk());
			glitchBtn_.onClick.AddListener(() => onGlitch());
		}

		public void setPlateVis(bool vis)
		{
			// A visible plate means the armament panel is hidden; the arma button opens the panel
			// and the submit button closes it.
			PlateVis = vis;
			armaPanel_.SetActive(!vis);
		}

		/// <summary>読み込み中と選択窓を開いている間はキャラ送りを止める.</summary>
		public void update(float dt)
		{
			bool idle = !isLoading_ && SelCategory == null;
			prevCharaBtn_.interactable = idle;
			nextCharaBtn_.interactable = idle;
		}

		private void setChara(UserData.Chara chara)
		{
			chara_ = chara;
			nameLbl_.text = Configs.getMessageStr(ActressTableAccessor.Instance.getName(chara.ActressId));
		}
	}
}
