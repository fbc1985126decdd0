/*
 * A sub-page root for the armament top frame that switches between a character list and a
 * per-character scenario list. setup must run first: it calls setupCore, stores the back handlers
 * that the base class reads through its overrides, and then shows the requested first page.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Pages.Frame.ArmamentTop
{
	[AddComponentMenu("Pages/Frame/ArmamentTop/SubPageRoot")]
	public sealed class SubPageRoot : Common.PageLayout.SubPageRootBase
	{
		public enum FirstPageType
		{
			CharaList,
			ScenarioList,
		}

		/// <summary>戻り先.</summary>
		public enum BackPage
		{
			Home,
			HomeDresser,
			Party,
		}

		private Action backFirstPageProc_;
		private Dictionary<Type, Action> backSubPageProc_;

		protected override Action BackFirstPageProcess { get { return backFirstPageProc_; } }
		protected override Dictionary<Type, Action> BackSubPageProcesses { get { return backSubPageProc_; } }

		public void setup(PageBase parentPage, FirstPageType firstSubPageType, BackPage backPage, uint charaId, TexClusterForImage.ManagerRoot texManager)
		{
			setupCore(parentPage, texManager, null);

			// The captured backPage picks where to leave to; Home and any unlisted value go to the
			// home page with the dresser flag off.
			backFirstPageProc_ = () =>
			{
				switch (backPage)
				{
				case BackPage.Party:
					FramePageController.transPartyTopPage();
					break;
				case BackPage.HomeDresser:
					FramePageController.transHomePage(true);
					break;
				default:
					FramePageController.transHomePage(false);
					break;
				}
			};
			// Keyed by sub-page type; each entry reopens that page, and the scenario list always
			// uses the charaId given to setup.
			backSubPageProc_ = new Dictionary<Type, Action>
			{
				{ typeof(SubPages.CharaList.Main), () => showCharaList() },
				{ typeof(SubPages.ScenarioList.Main), () => showScenarioList(charaId) },
			};

			if (firstSubPageType == FirstPageType.ScenarioList)
			{
				showScenarioList(charaId);
			}
			else
			{
				showCharaList();
			}
		}

		private void showCharaList()
		{
			// Picking a character opens the scenario list for that character's Id.
			SubPages.CharaList.Main.showPage(this, null, (i, p) => i.setup(texManager_, chara => showScenarioList(chara.Id)));
		}

		private void showScenarioList(uint charaId)
		{
			var chara = UserStatus.Instance.characterList[charaId];
			SubPages.ScenarioList.Main.showPage(this, chara, (i, p) => i.setup(texManager_, chara, p));
		}
	}
}
