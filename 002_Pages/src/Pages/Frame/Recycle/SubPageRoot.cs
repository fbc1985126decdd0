/*
 * Sub-page root whose back handlers, for the first page and for each sub-page type, both return
 * null.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Common.PageLayout;


namespace Pages.Frame.Recycle
{
	/// <summary>
	/// 育牙ページ下層のSubPageの親（探索系,ホーム画面）
	/// </summary>
	[AddComponentMenu("Pages/Frame/Recycle/SubPageRoot")]
	public sealed class SubPageRoot: SubPageRootBase
	{
		protected override Action BackFirstPageProcess{get{return null;}}

		protected override Dictionary<Type, Action> BackSubPageProcesses{get{return null;}}
	}
}
