/*
 * Shows the owned characters one at a time, sorted by Id, in an armament panel. The previous and
 * next buttons step through them with wrap-around, and the scenario button passes the shown
 * character to the caller's callback. setup must run before any button is tapped, since it fills
 * the list the buttons read.
 */
using System;
using System.Linq;
using Common.PageLayout;
using UI;
using UnityEngine;

namespace Pages.Frame.ArmamentTop.SubPages.CharaList
{
	/// <summary>
	/// キャラ一覧. Shows one owned character at a time with its armament slots.
	/// </summary>
	[AddComponentMenu("Pages/Frame/ArmamentTop/SubPages/CharaList/Main")]
	public sealed class Main : SubPageBaseT<Main, Main.StaticParameters, object, object>
	{
		public class StaticParameters : StaticParametersBase
		{
			public override string PrefabName { get { return "ArmamentSubPageCharaList"; } }
			public override string BgPrefabName { get { return null; } }
			public override string BgmName { get { return null; } }
			public override string Title { get { return nmlTitle("CHARALST"); } }
		}

		[SerializeField] private ArmamentPanel armaPanel_ = null;
		[SerializeField] private UIButtonEx prevBtn_ = null;
		[SerializeField] private UIButtonEx nextBtn_ = null;
		[SerializeField] private UIButtonEx scenarioBtn_ = null;

		private UserData.Chara[] charas_;
		private int cur_;

		public override bool IsVisibleSubmitBtn { get { return false; } }

		public void setup(TexClusterForImage.ManagerRoot texManager, Action<UserData.Chara> onScenario)
		{
			charas_ = UserStatus.Instance.characterList.Values.OrderBy(i => i.Id).ToArray();
			// Whatever character the panel reports back, it simply shows that character again.
			armaPanel_.setup(texManager, (chara, cat, isLevelUp) => armaPanel_.setCharacter(chara));
			prevBtn_.onClick.AddListener(() => show(cur_ - 1));
			nextBtn_.onClick.AddListener(() => show(cur_ + 1));
			scenarioBtn_.onClick.AddListener(() => onScenario(charas_[cur_]));
			// With no character there is no scenario list to open.
			scenarioBtn_.interactable = charas_.Length > 0;
			show(0);
		}

		private void show(int index)
		{
			if (charas_.Length == 0) { return; }
			// Wraps both ways: with 3 characters, index -1 gives (-1 % 3 + 3) % 3 = 2 and index 3
			// gives 0.
			cur_ = (index % charas_.Length + charas_.Length) % charas_.Length;
			armaPanel_.setCharacter(charas_[cur_]);
		}
	}
}
