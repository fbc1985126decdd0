/*
 * Sub-page shown for a gacha draw. setup copies the manager's current GachaResult into Result and
 * connects the replay and skip buttons to the caller's callbacks.
 */
using System;
using UnityEngine;
using Common.PageLayout;

namespace Pages.Frame.GachaTop.SubPages.Movie
{
	/// <summary>
	/// 抽選の演出：結果を見せ、もう一度（replay）か飛ばす（skip）を選ばせる
	/// </summary>
	[AddComponentMenu("Pages/Frame/GachaTop/SubPages/Movie/Main")]
	public sealed class Main : SubPageBaseT<Main, Main.StaticParameters, object, object>
	{
		public class StaticParameters : StaticParametersBase
		{
			public override string PrefabName { get { return "GachaSubPageMovie"; } }
			public override string BgPrefabName { get { return null; } }
			public override string BgmName { get { return null; } }
			public override string Title { get { return null; } }
		}

		[SerializeField] private UI.UIButtonEx replayBtn_ = null;
		[SerializeField] private UI.UIButtonEx skipBtn_ = null;

		public override bool IsVisibleSubmitBtn { get { return false; } }

		public GachaManager.Result Result { get; private set; }

		public void setup(GachaManager gachaMngr, Action onSkip, Action onReplay)
		{
			Result = gachaMngr.GachaResult;
			// AddListener adds and does not replace, so each further call to setup makes one click
			// run the callback once more.
			replayBtn_.onClick.AddListener(() => onReplay());
			skipBtn_.onClick.AddListener(() => onSkip());
		}
	}
}
