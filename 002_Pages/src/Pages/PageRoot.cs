/*
 * Defines the root of a page tree: a sealed page that fills its parent UI transform, holds one
 * FramePage child and routes typed page transitions down through up to three levels of child
 * pages. create builds the root around a FramePage and runs coreSetup, which runs the base setup
 * first and then setup. setup adds the instance to a static linked list, stretches its
 * RectTransform over its parent and attaches a UIController. coreTrans<T> maps the requested page
 * type to one of 28 private coreTransToPageN methods, and OnDestroy takes the instance back out of
 * the static list.
 */
namespace Pages
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;

	/// <summary>
	/// Top node of the page hierarchy; sealed, and its removeBranch returns the node itself, so a
	/// tree is detached from the root down rather than above it.
	/// </summary>
	public sealed class PageRoot : PageBase
	{
		/// <summary>
		/// Returns null on every call, so this class supplies no prefab name of its own.
		/// </summary>
		public static string PrefabName
		{
			get { return null; }
		}

		/// <summary>
		/// Hands out the static list itself as an IEnumerable, not a copy; creating or destroying a
		/// root while a caller is still enumerating changes the list, and LinkedList enumeration
		/// then throws InvalidOperationException.
		/// </summary>
		public static IEnumerable<PageRoot> AllPageRoots
		{
			get { return allPageRoots_g; }
		}

		/// <summary>
		/// Assigned only inside setup, so it stays null until coreSetup has run on this instance.
		/// </summary>
		public UIController UIController { get; private set; }

		/// <summary>
		/// Dispatches on the exact runtime type of T by comparing Type objects, so a subclass of a
		/// listed page matches no branch and falls through to the exception; each branch casts
		/// through object because the concrete return type is only known to equal T after the
		/// comparison.
		/// </summary>
		protected sealed override T coreTrans<T>(bool addMode, out PageBase changedRoot)
		{
			// For example coreTrans<Pages.Frame.Hanger.MainPage> skips every earlier branch,
			// matches the Hanger.MainPage branch and returns the result of coreTransToPage17 cast
			// back to T.
			var topPageType = typeof(T);
			if (topPageType == typeof(PageRoot))
			{
				// Requesting the root type itself still runs a full transition to Frame.BootupPage
				// and then searches for this root from the resulting page.
				return (T)(object)this.coreTransToPage0(addMode, out changedRoot);
			}

			if (topPageType == typeof(FramePage))
			{
				return (T)(object)this.coreTransToPage1(addMode, out changedRoot);
			}

			if (topPageType == typeof(Pages.Frame.HomeTopPage))
			{
				return (T)(object)this.coreTransToPage2(addMode, out changedRoot);
			}

			if (topPageType == typeof(Pages.Frame.HangerPage))
			{
				return (T)(object)this.coreTransToPage3(addMode, out changedRoot);
			}

			if (topPageType == typeof(Pages.Frame.PartyTopPage))
			{
				return (T)(object)this.coreTransToPage4(addMode, out changedRoot);
			}

			if (topPageType == typeof(Pages.Frame.QuestTopPage))
			{
				return (T)(object)this.coreTransToPage5(addMode, out changedRoot);
			}

			if (topPageType == typeof(Pages.Frame.BootupPage))
			{
				return (T)(object)this.coreTransToPage6(addMode, out changedRoot);
			}

			if (topPageType == typeof(Pages.Frame.ArmamentTopPage))
			{
				return (T)(object)this.coreTransToPage7(addMode, out changedRoot);
			}

			if (topPageType == typeof(Pages.Frame.StageResultPage))
			{
				return (T)(object)this.coreTransToPage8(addMode, out changedRoot);
			}

			if (topPageType == typeof(Pages.Frame.BattleRoomPage))
			{
				return (T)(object)this.coreTransToPage9(addMode, out changedRoot);
			}

			if (topPageType == typeof(Pages.Frame.GachaTopPage))
			{
				return (T)(object)this.coreTransToPage10(addMode, out changedRoot);
			}

			if (topPageType == typeof(Pages.Frame.ConfigPage))
			{
				return (T)(object)this.coreTransToPage11(addMode, out changedRoot);
			}

			if (topPageType == typeof(Pages.Frame.DummyPage))
			{
				return (T)(object)this.coreTransToPage12(addMode, out changedRoot);
			}

			if (topPageType == typeof(Pages.Frame.RecyclePage))
			{
				return (T)(object)this.coreTransToPage13(addMode, out changedRoot);
			}

			if (topPageType == typeof(Pages.Frame.TutorialPage))
			{
				return (T)(object)this.coreTransToPage14(addMode, out changedRoot);
			}

			if (topPageType == typeof(Pages.Frame.LaboratoryPage))
			{
				return (T)(object)this.coreTransToPage15(addMode, out changedRoot);
			}

			if (topPageType == typeof(Pages.Frame.HomeTop.MainPage))
			{
				return (T)(object)this.coreTransToPage16(addMode, out changedRoot);
			}

			if (topPageType == typeof(Pages.Frame.Hanger.MainPage))
			{
				return (T)(object)this.coreTransToPage17(addMode, out changedRoot);
			}

			if (topPageType == typeof(Pages.Frame.PartyTop.BootupPage))
			{
				return (T)(object)this.coreTransToPage18(addMode, out changedRoot);
			}

			if (topPageType == typeof(Pages.Frame.QuestTop.BootupPage))
			{
				return (T)(object)this.coreTransToPage19(addMode, out changedRoot);
			}

			if (topPageType == typeof(Pages.Frame.ArmamentTop.BootupPage))
			{
				return (T)(object)this.coreTransToPage20(addMode, out changedRoot);
			}

			if (topPageType == typeof(Pages.Frame.StageResult.BootupPage))
			{
				return (T)(object)this.coreTransToPage21(addMode, out changedRoot);
			}

			if (topPageType == typeof(Pages.Frame.BattleRoom.MainPage))
			{
				return (T)(object)this.coreTransToPage22(addMode, out changedRoot);
			}

			if (topPageType == typeof(Pages.Frame.GachaTop.MainPage))
			{
				return (T)(object)this.coreTransToPage23(addMode, out changedRoot);
			}

			if (topPageType == typeof(Pages.Frame.Config.MainPage))
			{
				return (T)(object)this.coreTransToPage24(addMode, out changedRoot);
			}

			if (topPageType == typeof(Pages.Frame.Recycle.MainPage))
			{
				return (T)(object)this.coreTransToPage25(addMode, out changedRoot);
			}

			if (topPageType == typeof(Pages.Frame.Tutorial.MainPage))
			{
				return (T)(object)this.coreTransToPage26(addMode, out changedRoot);
			}

			if (topPageType == typeof(Pages.Frame.Laboratory.MainPage))
			{
				return (T)(object)this.coreTransToPage27(addMode, out changedRoot);
			}
			// Any page type not listed above ends here; the message says the transition failed
			// because the destination is unknown and appends the type name.
			throw new Exception("ページ遷移エラー。遷移先が不明です。 : " + topPageType.Name);
		}
		/// <summary>
		/// Called from coreSetup after the base setup; it must run before the root is used, since
		/// it both registers the root and creates the UIController.
		/// </summary>
		protected override void setup()
		{
			// Pairs with the Remove in OnDestroy; a root whose setup ran more than once would
			// appear in the list once per call.
			allPageRoots_g.AddLast(this);

			// The as-cast yields null when the GameObject has no RectTransform, and the first
			// property assignment below would then throw NullReferenceException.
			var trans = this.transform as RectTransform;
			// Anchors at (0,0) and (1,1) with zero anchored position and zero sizeDelta make the
			// rect exactly cover its parent: a 1920x1080 parent gives a 1920x1080 root with no
			// margins.
			trans.anchorMin = Vector2.zero;
			trans.anchorMax = new Vector2(1f, 1f);
			trans.anchoredPosition = Vector2.zero;
			trans.sizeDelta = Vector2.zero;

			// AddComponent creates a new UIController on every call; setup(this) then gives it the
			// root it works with.
			this.UIController = this.gameObject.AddComponent<UIController>();
			this.UIController.setup(this);
		}
		/// <summary>
		/// The base setup runs first and receives the previous page type and open parameter; only
		/// after it returns does the root register itself and add its UIController.
		/// </summary>
		protected override void coreSetup(Type beforePage, OpenParamBase openParam)
		{
			base.coreSetup(beforePage, openParam);

			this.setup();
		}

		/// <summary>
		/// Builds a default FramePage through FramePageAutoGenerated and hands it to the overload
		/// below together with the parent transform.
		/// </summary>
		public static PageRoot create(UnityEngine.Transform parent= null, OpenParamBase openParam = null)
		{
			var childPage = FramePageAutoGenerated.create();
			return create(childPage, parent, null);
		}
		/// <summary>
		/// Main factory: wraps the given FramePage as the single initial child, lets
		/// PageBase.create build the PageRoot under parent, then runs setup; the result is ready
		/// for coreTrans calls.
		/// </summary>
		public static PageRoot create(FramePage childPage, UnityEngine.Transform parent = null, OpenParamBase openParam = null)
		{
			// PageBase.create takes its children as a list, so even a lone FramePage is wrapped in
			// a one-element list.
			var child = new List<PageBase>();
			child.Add(childPage);
			var instance = PageBase.create<PageRoot>(child, parent);
			// A null previous page type is passed because the root is the first page in its tree
			// and nothing precedes it.
			instance.coreSetup(null, openParam);
			return instance;
		}

		/// <summary>
		/// Returns itself instead of detaching anything, so removing a branch at the root leaves
		/// the whole tree in place and gives the root back to the caller.
		/// </summary>
		public override PageBase removeBranch()
		{
			return this;
		}

		/// <summary>
		/// Transition that ends on the root itself: the lookups aim for FramePage then
		/// Frame.BootupPage, the tree is driven to Frame.BootupPage, and the search then climbs to
		/// a PageRoot.
		/// </summary>
		private PageRoot coreTransToPage0(bool addMode, out PageBase changedRoot)
		{
			// 1階層メニュー
			PageBase firstDstPage = this;
			// The lookup compares GetType() for equality, so only a child whose exact type is
			// FramePage counts; a page of a derived type is skipped.
			var firstDstChildType = typeof(FramePage);
			// Every lookup in this method scans this root's own ChildPages; FirstOrDefault returns
			// the first exact match or null, and a null result leaves firstDstPage at the last
			// page found.
			var firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
			if (firstDstChildPage != null)
			{
				firstDstPage = firstDstChildPage;

				// 2階層メニュー
				firstDstChildType = typeof(Pages.Frame.BootupPage);
				// The same variable is reused for this second lookup, so after it runs a null
				// value means the deepest lookup failed, even if FramePage was found.
				firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
				if (firstDstChildPage != null)
				{
					firstDstPage = firstDstChildPage;
				}
			}

			// Trace: no FramePage child gives this root's first child; FramePage found but no
			// Frame.BootupPage gives the first child of that FramePage; both found gives the
			// Frame.BootupPage itself. First() throws InvalidOperationException when the chosen
			// page has no children.
			var secondDstPage = (firstDstChildPage == null)
				? firstDstPage.ChildPages.First()
				: firstDstPage;

			// coreTransStatic is handed the chosen start page, the caller's addMode and the out
			// slot for changedRoot, and is asked to reach Frame.BootupPage; changedRoot is
			// whatever it reports back.
			PageBase ret = PageBase.coreTransStatic<Pages.Frame.BootupPage>(secondDstPage, addMode, out changedRoot); // エントリーページ
			// From the page that coreTransStatic returned, this looks for a page of the requested
			// return type; the next line's as-cast turns anything else into null.
			ret = ret.searchTargetPageVertically<PageRoot>();
			return ret as PageRoot;
		}
		/// <summary>
		/// Same path and leaf as the root transition, Frame.BootupPage, but the search afterwards
		/// looks for a FramePage and returns it, or null if the result is another type.
		/// </summary>
		private FramePage coreTransToPage1(bool addMode, out PageBase changedRoot)
		{
			// 1階層メニュー
			PageBase firstDstPage = this;
			var firstDstChildType = typeof(FramePage);
			var firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
			if (firstDstChildPage != null)
			{
				firstDstPage = firstDstChildPage;

				// 2階層メニュー
				firstDstChildType = typeof(Pages.Frame.BootupPage);
				firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
				if (firstDstChildPage != null)
				{
					firstDstPage = firstDstChildPage;
				}
			}

			// With two levels, secondDstPage is the first child of whichever page was found last,
			// unless Frame.BootupPage itself was found.
			var secondDstPage = (firstDstChildPage == null)
				? firstDstPage.ChildPages.First()
				: firstDstPage;

			PageBase ret = PageBase.coreTransStatic<Pages.Frame.BootupPage>(secondDstPage, addMode, out changedRoot); // エントリーページ
			ret = ret.searchTargetPageVertically<FramePage>();
			return ret as FramePage;
		}
		/// <summary>
		/// Three-level path FramePage, Frame.HomeTopPage, HomeTop.MainPage; the tree is driven to
		/// HomeTop.MainPage and the method returns the HomeTopPage found from there.
		/// </summary>
		private Pages.Frame.HomeTopPage coreTransToPage2(bool addMode, out PageBase changedRoot)
		{
			// 1階層メニュー
			PageBase firstDstPage = this;
			var firstDstChildType = typeof(FramePage);
			var firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
			if (firstDstChildPage != null)
			{
				firstDstPage = firstDstChildPage;

				// 2階層メニュー
				firstDstChildType = typeof(Pages.Frame.HomeTopPage);
				firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
				if (firstDstChildPage != null)
				{
					firstDstPage = firstDstChildPage;

					// 3階層メニュー
					firstDstChildType = typeof(Pages.Frame.HomeTop.MainPage);
					// The third lookup again overwrites firstDstChildPage, so a missing
					// HomeTop.MainPage makes the start page the first child of the HomeTopPage
					// found at level two.
					firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
					if (firstDstChildPage != null)
					{
						firstDstPage = firstDstChildPage;
					}
				}
			}

			// Trace with all three pages present: secondDstPage is the HomeTop.MainPage itself;
			// with only FramePage and HomeTopPage present it is HomeTopPage's first child.
			var secondDstPage = (firstDstChildPage == null)
				? firstDstPage.ChildPages.First()
				: firstDstPage;

			// The leaf is the third-level MainPage although the method returns the second-level
			// page, so opening the top page always goes through its MainPage.
			PageBase ret = PageBase.coreTransStatic<Pages.Frame.HomeTop.MainPage>(secondDstPage, addMode, out changedRoot);
			ret = ret.searchTargetPageVertically<Pages.Frame.HomeTopPage>();
			return ret as Pages.Frame.HomeTopPage;
		}
		/// <summary>
		/// Path FramePage, Frame.HangerPage, Hanger.MainPage; the tree is driven to Hanger.MainPage
		/// and the HangerPage found from the result is returned.
		/// </summary>
		private Pages.Frame.HangerPage coreTransToPage3(bool addMode, out PageBase changedRoot)
		{
			// 1階層メニュー
			PageBase firstDstPage = this;
			var firstDstChildType = typeof(FramePage);
			var firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
			if (firstDstChildPage != null)
			{
				firstDstPage = firstDstChildPage;

				// 2階層メニュー
				firstDstChildType = typeof(Pages.Frame.HangerPage);
				firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
				if (firstDstChildPage != null)
				{
					firstDstPage = firstDstChildPage;

					// 3階層メニュー
					firstDstChildType = typeof(Pages.Frame.Hanger.MainPage);
					firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
					if (firstDstChildPage != null)
					{
						firstDstPage = firstDstChildPage;
					}
				}
			}

			var secondDstPage = (firstDstChildPage == null)
				? firstDstPage.ChildPages.First()
				: firstDstPage;

			PageBase ret = PageBase.coreTransStatic<Pages.Frame.Hanger.MainPage>(secondDstPage, addMode, out changedRoot);
			ret = ret.searchTargetPageVertically<Pages.Frame.HangerPage>();
			return ret as Pages.Frame.HangerPage;
		}
		/// <summary>
		/// Path FramePage, Frame.PartyTopPage, PartyTop.BootupPage; the tree is driven to
		/// PartyTop.BootupPage and the PartyTopPage found from the result is returned.
		/// </summary>
		private Pages.Frame.PartyTopPage coreTransToPage4(bool addMode, out PageBase changedRoot)
		{
			// 1階層メニュー
			PageBase firstDstPage = this;
			var firstDstChildType = typeof(FramePage);
			var firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
			if (firstDstChildPage != null)
			{
				firstDstPage = firstDstChildPage;

				// 2階層メニュー
				firstDstChildType = typeof(Pages.Frame.PartyTopPage);
				firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
				if (firstDstChildPage != null)
				{
					firstDstPage = firstDstChildPage;

					// 3階層メニュー
					firstDstChildType = typeof(Pages.Frame.PartyTop.BootupPage);
					firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
					if (firstDstChildPage != null)
					{
						firstDstPage = firstDstChildPage;
					}
				}
			}

			var secondDstPage = (firstDstChildPage == null)
				? firstDstPage.ChildPages.First()
				: firstDstPage;

			PageBase ret = PageBase.coreTransStatic<Pages.Frame.PartyTop.BootupPage>(secondDstPage, addMode, out changedRoot);
			ret = ret.searchTargetPageVertically<Pages.Frame.PartyTopPage>();
			return ret as Pages.Frame.PartyTopPage;
		}
		/// <summary>
		/// Path FramePage, Frame.QuestTopPage, QuestTop.BootupPage; the tree is driven to
		/// QuestTop.BootupPage and the QuestTopPage found from the result is returned.
		/// </summary>
		private Pages.Frame.QuestTopPage coreTransToPage5(bool addMode, out PageBase changedRoot)
		{
			// 1階層メニュー
			PageBase firstDstPage = this;
			var firstDstChildType = typeof(FramePage);
			var firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
			if (firstDstChildPage != null)
			{
				firstDstPage = firstDstChildPage;

				// 2階層メニュー
				firstDstChildType = typeof(Pages.Frame.QuestTopPage);
				firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
				if (firstDstChildPage != null)
				{
					firstDstPage = firstDstChildPage;

					// 3階層メニュー
					firstDstChildType = typeof(Pages.Frame.QuestTop.BootupPage);
					firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
					if (firstDstChildPage != null)
					{
						firstDstPage = firstDstChildPage;
					}
				}
			}

			var secondDstPage = (firstDstChildPage == null)
				? firstDstPage.ChildPages.First()
				: firstDstPage;

			PageBase ret = PageBase.coreTransStatic<Pages.Frame.QuestTop.BootupPage>(secondDstPage, addMode, out changedRoot);
			ret = ret.searchTargetPageVertically<Pages.Frame.QuestTopPage>();
			return ret as Pages.Frame.QuestTopPage;
		}
		/// <summary>
		/// Two-level path FramePage, Frame.BootupPage; the leaf and the searched-for page are the
		/// same type, so the return is the page coreTransStatic reached or one found from it.
		/// </summary>
		private Pages.Frame.BootupPage coreTransToPage6(bool addMode, out PageBase changedRoot)
		{
			// 1階層メニュー
			PageBase firstDstPage = this;
			var firstDstChildType = typeof(FramePage);
			var firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
			if (firstDstChildPage != null)
			{
				firstDstPage = firstDstChildPage;

				// 2階層メニュー
				firstDstChildType = typeof(Pages.Frame.BootupPage);
				firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
				if (firstDstChildPage != null)
				{
					firstDstPage = firstDstChildPage;
				}
			}

			// If Frame.BootupPage was not found, the start page is the first child of FramePage,
			// or of this root when FramePage is missing too.
			var secondDstPage = (firstDstChildPage == null)
				? firstDstPage.ChildPages.First()
				: firstDstPage;

			PageBase ret = PageBase.coreTransStatic<Pages.Frame.BootupPage>(secondDstPage, addMode, out changedRoot);
			ret = ret.searchTargetPageVertically<Pages.Frame.BootupPage>();
			return ret as Pages.Frame.BootupPage;
		}
		/// <summary>
		/// Path FramePage, Frame.ArmamentTopPage, ArmamentTop.BootupPage; the tree is driven to
		/// ArmamentTop.BootupPage and the ArmamentTopPage found from the result is returned.
		/// </summary>
		private Pages.Frame.ArmamentTopPage coreTransToPage7(bool addMode, out PageBase changedRoot)
		{
			// 1階層メニュー
			PageBase firstDstPage = this;
			var firstDstChildType = typeof(FramePage);
			var firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
			if (firstDstChildPage != null)
			{
				firstDstPage = firstDstChildPage;

				// 2階層メニュー
				firstDstChildType = typeof(Pages.Frame.ArmamentTopPage);
				firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
				if (firstDstChildPage != null)
				{
					firstDstPage = firstDstChildPage;

					// 3階層メニュー
					firstDstChildType = typeof(Pages.Frame.ArmamentTop.BootupPage);
					firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
					if (firstDstChildPage != null)
					{
						firstDstPage = firstDstChildPage;
					}
				}
			}

			var secondDstPage = (firstDstChildPage == null)
				? firstDstPage.ChildPages.First()
				: firstDstPage;

			PageBase ret = PageBase.coreTransStatic<Pages.Frame.ArmamentTop.BootupPage>(secondDstPage, addMode, out changedRoot);
			ret = ret.searchTargetPageVertically<Pages.Frame.ArmamentTopPage>();
			return ret as Pages.Frame.ArmamentTopPage;
		}
		/// <summary>
		/// Path FramePage, Frame.StageResultPage, StageResult.BootupPage; the tree is driven to
		/// StageResult.BootupPage and the StageResultPage found from the result is returned.
		/// </summary>
		private Pages.Frame.StageResultPage coreTransToPage8(bool addMode, out PageBase changedRoot)
		{
			// 1階層メニュー
			PageBase firstDstPage = this;
			var firstDstChildType = typeof(FramePage);
			var firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
			if (firstDstChildPage != null)
			{
				firstDstPage = firstDstChildPage;

				// 2階層メニュー
				firstDstChildType = typeof(Pages.Frame.StageResultPage);
				firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
				if (firstDstChildPage != null)
				{
					firstDstPage = firstDstChildPage;

					// 3階層メニュー
					firstDstChildType = typeof(Pages.Frame.StageResult.BootupPage);
					firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
					if (firstDstChildPage != null)
					{
						firstDstPage = firstDstChildPage;
					}
				}
			}

			var secondDstPage = (firstDstChildPage == null)
				? firstDstPage.ChildPages.First()
				: firstDstPage;

			PageBase ret = PageBase.coreTransStatic<Pages.Frame.StageResult.BootupPage>(secondDstPage, addMode, out changedRoot);
			ret = ret.searchTargetPageVertically<Pages.Frame.StageResultPage>();
			return ret as Pages.Frame.StageResultPage;
		}
		/// <summary>
		/// Path FramePage, Frame.BattleRoomPage, BattleRoom.MainPage; the tree is driven to
		/// BattleRoom.MainPage and the BattleRoomPage found from the result is returned.
		/// </summary>
		private Pages.Frame.BattleRoomPage coreTransToPage9(bool addMode, out PageBase changedRoot)
		{
			// 1階層メニュー
			PageBase firstDstPage = this;
			var firstDstChildType = typeof(FramePage);
			var firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
			if (firstDstChildPage != null)
			{
				firstDstPage = firstDstChildPage;

				// 2階層メニュー
				firstDstChildType = typeof(Pages.Frame.BattleRoomPage);
				firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
				if (firstDstChildPage != null)
				{
					firstDstPage = firstDstChildPage;

					// 3階層メニュー
					firstDstChildType = typeof(Pages.Frame.BattleRoom.MainPage);
					firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
					if (firstDstChildPage != null)
					{
						firstDstPage = firstDstChildPage;
					}
				}
			}

			var secondDstPage = (firstDstChildPage == null)
				? firstDstPage.ChildPages.First()
				: firstDstPage;

			PageBase ret = PageBase.coreTransStatic<Pages.Frame.BattleRoom.MainPage>(secondDstPage, addMode, out changedRoot);
			ret = ret.searchTargetPageVertically<Pages.Frame.BattleRoomPage>();
			return ret as Pages.Frame.BattleRoomPage;
		}
		/// <summary>
		/// Path FramePage, Frame.GachaTopPage, GachaTop.MainPage; the tree is driven to
		/// GachaTop.MainPage and the GachaTopPage found from the result is returned.
		/// </summary>
		private Pages.Frame.GachaTopPage coreTransToPage10(bool addMode, out PageBase changedRoot)
		{
			// 1階層メニュー
			PageBase firstDstPage = this;
			var firstDstChildType = typeof(FramePage);
			var firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
			if (firstDstChildPage != null)
			{
				firstDstPage = firstDstChildPage;

				// 2階層メニュー
				firstDstChildType = typeof(Pages.Frame.GachaTopPage);
				firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
				if (firstDstChildPage != null)
				{
					firstDstPage = firstDstChildPage;

					// 3階層メニュー
					firstDstChildType = typeof(Pages.Frame.GachaTop.MainPage);
					firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
					if (firstDstChildPage != null)
					{
						firstDstPage = firstDstChildPage;
					}
				}
			}

			var secondDstPage = (firstDstChildPage == null)
				? firstDstPage.ChildPages.First()
				: firstDstPage;

			PageBase ret = PageBase.coreTransStatic<Pages.Frame.GachaTop.MainPage>(secondDstPage, addMode, out changedRoot);
			ret = ret.searchTargetPageVertically<Pages.Frame.GachaTopPage>();
			return ret as Pages.Frame.GachaTopPage;
		}
		/// <summary>
		/// Path FramePage, Frame.ConfigPage, Config.MainPage; the tree is driven to Config.MainPage
		/// and the ConfigPage found from the result is returned.
		/// </summary>
		private Pages.Frame.ConfigPage coreTransToPage11(bool addMode, out PageBase changedRoot)
		{
			// 1階層メニュー
			PageBase firstDstPage = this;
			var firstDstChildType = typeof(FramePage);
			var firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
			if (firstDstChildPage != null)
			{
				firstDstPage = firstDstChildPage;

				// 2階層メニュー
				firstDstChildType = typeof(Pages.Frame.ConfigPage);
				firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
				if (firstDstChildPage != null)
				{
					firstDstPage = firstDstChildPage;

					// 3階層メニュー
					firstDstChildType = typeof(Pages.Frame.Config.MainPage);
					firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
					if (firstDstChildPage != null)
					{
						firstDstPage = firstDstChildPage;
					}
				}
			}

			var secondDstPage = (firstDstChildPage == null)
				? firstDstPage.ChildPages.First()
				: firstDstPage;

			PageBase ret = PageBase.coreTransStatic<Pages.Frame.Config.MainPage>(secondDstPage, addMode, out changedRoot);
			ret = ret.searchTargetPageVertically<Pages.Frame.ConfigPage>();
			return ret as Pages.Frame.ConfigPage;
		}
		/// <summary>
		/// Two-level path FramePage, Frame.DummyPage, which serves as both the leaf and the
		/// returned type; no third-level lookup is made.
		/// </summary>
		private Pages.Frame.DummyPage coreTransToPage12(bool addMode, out PageBase changedRoot)
		{
			// 1階層メニュー
			PageBase firstDstPage = this;
			var firstDstChildType = typeof(FramePage);
			var firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
			if (firstDstChildPage != null)
			{
				firstDstPage = firstDstChildPage;

				// 2階層メニュー
				firstDstChildType = typeof(Pages.Frame.DummyPage);
				firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
				if (firstDstChildPage != null)
				{
					firstDstPage = firstDstChildPage;
				}
			}

			var secondDstPage = (firstDstChildPage == null)
				? firstDstPage.ChildPages.First()
				: firstDstPage;

			PageBase ret = PageBase.coreTransStatic<Pages.Frame.DummyPage>(secondDstPage, addMode, out changedRoot);
			ret = ret.searchTargetPageVertically<Pages.Frame.DummyPage>();
			return ret as Pages.Frame.DummyPage;
		}
		/// <summary>
		/// Path FramePage, Frame.RecyclePage, Recycle.MainPage; the tree is driven to
		/// Recycle.MainPage and the RecyclePage found from the result is returned.
		/// </summary>
		private Pages.Frame.RecyclePage coreTransToPage13(bool addMode, out PageBase changedRoot)
		{
			// 1階層メニュー
			PageBase firstDstPage = this;
			var firstDstChildType = typeof(FramePage);
			var firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
			if (firstDstChildPage != null)
			{
				firstDstPage = firstDstChildPage;

				// 2階層メニュー
				firstDstChildType = typeof(Pages.Frame.RecyclePage);
				firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
				if (firstDstChildPage != null)
				{
					firstDstPage = firstDstChildPage;

					// 3階層メニュー
					firstDstChildType = typeof(Pages.Frame.Recycle.MainPage);
					firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
					if (firstDstChildPage != null)
					{
						firstDstPage = firstDstChildPage;
					}
				}
			}

			var secondDstPage = (firstDstChildPage == null)
				? firstDstPage.ChildPages.First()
				: firstDstPage;

			PageBase ret = PageBase.coreTransStatic<Pages.Frame.Recycle.MainPage>(secondDstPage, addMode, out changedRoot);
			ret = ret.searchTargetPageVertically<Pages.Frame.RecyclePage>();
			return ret as Pages.Frame.RecyclePage;
		}
		/// <summary>
		/// Path FramePage, Frame.TutorialPage, Tutorial.MainPage; the tree is driven to
		/// Tutorial.MainPage and the TutorialPage found from the result is returned.
		/// </summary>
		private Pages.Frame.TutorialPage coreTransToPage14(bool addMode, out PageBase changedRoot)
		{
			// 1階層メニュー
			PageBase firstDstPage = this;
			var firstDstChildType = typeof(FramePage);
			var firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
			if (firstDstChildPage != null)
			{
				firstDstPage = firstDstChildPage;

				// 2階層メニュー
				firstDstChildType = typeof(Pages.Frame.TutorialPage);
				firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
				if (firstDstChildPage != null)
				{
					firstDstPage = firstDstChildPage;

					// 3階層メニュー
					firstDstChildType = typeof(Pages.Frame.Tutorial.MainPage);
					firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
					if (firstDstChildPage != null)
					{
						firstDstPage = firstDstChildPage;
					}
				}
			}

			var secondDstPage = (firstDstChildPage == null)
				? firstDstPage.ChildPages.First()
				: firstDstPage;

			PageBase ret = PageBase.coreTransStatic<Pages.Frame.Tutorial.MainPage>(secondDstPage, addMode, out changedRoot);
			ret = ret.searchTargetPageVertically<Pages.Frame.TutorialPage>();
			return ret as Pages.Frame.TutorialPage;
		}
		/// <summary>
		/// Path FramePage, Frame.LaboratoryPage, Laboratory.MainPage; the tree is driven to
		/// Laboratory.MainPage and the LaboratoryPage found from the result is returned.
		/// </summary>
		private Pages.Frame.LaboratoryPage coreTransToPage15(bool addMode, out PageBase changedRoot)
		{
			// 1階層メニュー
			PageBase firstDstPage = this;
			var firstDstChildType = typeof(FramePage);
			var firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
			if (firstDstChildPage != null)
			{
				firstDstPage = firstDstChildPage;

				// 2階層メニュー
				firstDstChildType = typeof(Pages.Frame.LaboratoryPage);
				firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
				if (firstDstChildPage != null)
				{
					firstDstPage = firstDstChildPage;

					// 3階層メニュー
					firstDstChildType = typeof(Pages.Frame.Laboratory.MainPage);
					firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
					if (firstDstChildPage != null)
					{
						firstDstPage = firstDstChildPage;
					}
				}
			}

			var secondDstPage = (firstDstChildPage == null)
				? firstDstPage.ChildPages.First()
				: firstDstPage;

			PageBase ret = PageBase.coreTransStatic<Pages.Frame.Laboratory.MainPage>(secondDstPage, addMode, out changedRoot);
			ret = ret.searchTargetPageVertically<Pages.Frame.LaboratoryPage>();
			return ret as Pages.Frame.LaboratoryPage;
		}
		/// <summary>
		/// Same lookups and leaf as the HomeTopPage transition; only the final search differs,
		/// asking for HomeTop.MainPage itself instead of its parent.
		/// </summary>
		private Pages.Frame.HomeTop.MainPage coreTransToPage16(bool addMode, out PageBase changedRoot)
		{
			// 1階層メニュー
			PageBase firstDstPage = this;
			var firstDstChildType = typeof(FramePage);
			var firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
			if (firstDstChildPage != null)
			{
				firstDstPage = firstDstChildPage;

				// 2階層メニュー
				firstDstChildType = typeof(Pages.Frame.HomeTopPage);
				firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
				if (firstDstChildPage != null)
				{
					firstDstPage = firstDstChildPage;

					// 3階層メニュー
					firstDstChildType = typeof(Pages.Frame.HomeTop.MainPage);
					firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
					if (firstDstChildPage != null)
					{
						firstDstPage = firstDstChildPage;
					}
				}
			}

			var secondDstPage = (firstDstChildPage == null)
				? firstDstPage.ChildPages.First()
				: firstDstPage;

			PageBase ret = PageBase.coreTransStatic<Pages.Frame.HomeTop.MainPage>(secondDstPage, addMode, out changedRoot);
			// Because the search type equals the leaf type, the result is typically the page
			// coreTransStatic reached; the as-cast still yields null if the search returns some
			// other type.
			ret = ret.searchTargetPageVertically<Pages.Frame.HomeTop.MainPage>();
			return ret as Pages.Frame.HomeTop.MainPage;
		}
		/// <summary>
		/// Same lookups and leaf as the HangerPage transition, but returns the Hanger.MainPage
		/// reached rather than the HangerPage above it.
		/// </summary>
		private Pages.Frame.Hanger.MainPage coreTransToPage17(bool addMode, out PageBase changedRoot)
		{
			// 1階層メニュー
			PageBase firstDstPage = this;
			var firstDstChildType = typeof(FramePage);
			var firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
			if (firstDstChildPage != null)
			{
				firstDstPage = firstDstChildPage;

				// 2階層メニュー
				firstDstChildType = typeof(Pages.Frame.HangerPage);
				firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
				if (firstDstChildPage != null)
				{
					firstDstPage = firstDstChildPage;

					// 3階層メニュー
					firstDstChildType = typeof(Pages.Frame.Hanger.MainPage);
					firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
					if (firstDstChildPage != null)
					{
						firstDstPage = firstDstChildPage;
					}
				}
			}

			var secondDstPage = (firstDstChildPage == null)
				? firstDstPage.ChildPages.First()
				: firstDstPage;

			PageBase ret = PageBase.coreTransStatic<Pages.Frame.Hanger.MainPage>(secondDstPage, addMode, out changedRoot);
			ret = ret.searchTargetPageVertically<Pages.Frame.Hanger.MainPage>();
			return ret as Pages.Frame.Hanger.MainPage;
		}
		/// <summary>
		/// Same lookups and leaf as the PartyTopPage transition, but returns the
		/// PartyTop.BootupPage reached.
		/// </summary>
		private Pages.Frame.PartyTop.BootupPage coreTransToPage18(bool addMode, out PageBase changedRoot)
		{
			// 1階層メニュー
			PageBase firstDstPage = this;
			var firstDstChildType = typeof(FramePage);
			var firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
			if (firstDstChildPage != null)
			{
				firstDstPage = firstDstChildPage;

				// 2階層メニュー
				firstDstChildType = typeof(Pages.Frame.PartyTopPage);
				firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
				if (firstDstChildPage != null)
				{
					firstDstPage = firstDstChildPage;

					// 3階層メニュー
					firstDstChildType = typeof(Pages.Frame.PartyTop.BootupPage);
					firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
					if (firstDstChildPage != null)
					{
						firstDstPage = firstDstChildPage;
					}
				}
			}

			var secondDstPage = (firstDstChildPage == null)
				? firstDstPage.ChildPages.First()
				: firstDstPage;

			PageBase ret = PageBase.coreTransStatic<Pages.Frame.PartyTop.BootupPage>(secondDstPage, addMode, out changedRoot);
			ret = ret.searchTargetPageVertically<Pages.Frame.PartyTop.BootupPage>();
			return ret as Pages.Frame.PartyTop.BootupPage;
		}
		/// <summary>
		/// Same lookups and leaf as the QuestTopPage transition, but returns the
		/// QuestTop.BootupPage reached.
		/// </summary>
		private Pages.Frame.QuestTop.BootupPage coreTransToPage19(bool addMode, out PageBase changedRoot)
		{
			// 1階層メニュー
			PageBase firstDstPage = this;
			var firstDstChildType = typeof(FramePage);
			var firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
			if (firstDstChildPage != null)
			{
				firstDstPage = firstDstChildPage;

				// 2階層メニュー
				firstDstChildType = typeof(Pages.Frame.QuestTopPage);
				firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
				if (firstDstChildPage != null)
				{
					firstDstPage = firstDstChildPage;

					// 3階層メニュー
					firstDstChildType = typeof(Pages.Frame.QuestTop.BootupPage);
					firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
					if (firstDstChildPage != null)
					{
						firstDstPage = firstDstChildPage;
					}
				}
			}

			var secondDstPage = (firstDstChildPage == null)
				? firstDstPage.ChildPages.First()
				: firstDstPage;

			PageBase ret = PageBase.coreTransStatic<Pages.Frame.QuestTop.BootupPage>(secondDstPage, addMode, out changedRoot);
			ret = ret.searchTargetPageVertically<Pages.Frame.QuestTop.BootupPage>();
			return ret as Pages.Frame.QuestTop.BootupPage;
		}
		/// <summary>
		/// Same lookups and leaf as the ArmamentTopPage transition, but returns the
		/// ArmamentTop.BootupPage reached.
		/// </summary>
		private Pages.Frame.ArmamentTop.BootupPage coreTransToPage20(bool addMode, out PageBase changedRoot)
		{
			// 1階層メニュー
			PageBase firstDstPage = this;
			var firstDstChildType = typeof(FramePage);
			var firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
			if (firstDstChildPage != null)
			{
				firstDstPage = firstDstChildPage;

				// 2階層メニュー
				firstDstChildType = typeof(Pages.Frame.ArmamentTopPage);
				firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
				if (firstDstChildPage != null)
				{
					firstDstPage = firstDstChildPage;

					// 3階層メニュー
					firstDstChildType = typeof(Pages.Frame.ArmamentTop.BootupPage);
					firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
					if (firstDstChildPage != null)
					{
						firstDstPage = firstDstChildPage;
					}
				}
			}

			var secondDstPage = (firstDstChildPage == null)
				? firstDstPage.ChildPages.First()
				: firstDstPage;

			PageBase ret = PageBase.coreTransStatic<Pages.Frame.ArmamentTop.BootupPage>(secondDstPage, addMode, out changedRoot);
			ret = ret.searchTargetPageVertically<Pages.Frame.ArmamentTop.BootupPage>();
			return ret as Pages.Frame.ArmamentTop.BootupPage;
		}
		/// <summary>
		/// Same lookups and leaf as the StageResultPage transition, but returns the
		/// StageResult.BootupPage reached.
		/// </summary>
		private Pages.Frame.StageResult.BootupPage coreTransToPage21(bool addMode, out PageBase changedRoot)
		{
			// 1階層メニュー
			PageBase firstDstPage = this;
			var firstDstChildType = typeof(FramePage);
			var firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
			if (firstDstChildPage != null)
			{
				firstDstPage = firstDstChildPage;

				// 2階層メニュー
				firstDstChildType = typeof(Pages.Frame.StageResultPage);
				firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
				if (firstDstChildPage != null)
				{
					firstDstPage = firstDstChildPage;

					// 3階層メニュー
					firstDstChildType = typeof(Pages.Frame.StageResult.BootupPage);
					firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
					if (firstDstChildPage != null)
					{
						firstDstPage = firstDstChildPage;
					}
				}
			}

			var secondDstPage = (firstDstChildPage == null)
				? firstDstPage.ChildPages.First()
				: firstDstPage;

			PageBase ret = PageBase.coreTransStatic<Pages.Frame.StageResult.BootupPage>(secondDstPage, addMode, out changedRoot);
			ret = ret.searchTargetPageVertically<Pages.Frame.StageResult.BootupPage>();
			return ret as Pages.Frame.StageResult.BootupPage;
		}
		/// <summary>
		/// Same lookups and leaf as the BattleRoomPage transition, but returns the
		/// BattleRoom.MainPage reached.
		/// </summary>
		private Pages.Frame.BattleRoom.MainPage coreTransToPage22(bool addMode, out PageBase changedRoot)
		{
			// 1階層メニュー
			PageBase firstDstPage = this;
			var firstDstChildType = typeof(FramePage);
			var firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
			if (firstDstChildPage != null)
			{
				firstDstPage = firstDstChildPage;

				// 2階層メニュー
				firstDstChildType = typeof(Pages.Frame.BattleRoomPage);
				firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
				if (firstDstChildPage != null)
				{
					firstDstPage = firstDstChildPage;

					// 3階層メニュー
					firstDstChildType = typeof(Pages.Frame.BattleRoom.MainPage);
					firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
					if (firstDstChildPage != null)
					{
						firstDstPage = firstDstChildPage;
					}
				}
			}

			var secondDstPage = (firstDstChildPage == null)
				? firstDstPage.ChildPages.First()
				: firstDstPage;

			PageBase ret = PageBase.coreTransStatic<Pages.Frame.BattleRoom.MainPage>(secondDstPage, addMode, out changedRoot);
			ret = ret.searchTargetPageVertically<Pages.Frame.BattleRoom.MainPage>();
			return ret as Pages.Frame.BattleRoom.MainPage;
		}
		/// <summary>
		/// Same lookups and leaf as the GachaTopPage transition, but returns the GachaTop.MainPage
		/// reached.
		/// </summary>
		private Pages.Frame.GachaTop.MainPage coreTransToPage23(bool addMode, out PageBase changedRoot)
		{
			// 1階層メニュー
			PageBase firstDstPage = this;
			var firstDstChildType = typeof(FramePage);
			var firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
			if (firstDstChildPage != null)
			{
				firstDstPage = firstDstChildPage;

				// 2階層メニュー
				firstDstChildType = typeof(Pages.Frame.GachaTopPage);
				firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
				if (firstDstChildPage != null)
				{
					firstDstPage = firstDstChildPage;

					// 3階層メニュー
					firstDstChildType = typeof(Pages.Frame.GachaTop.MainPage);
					firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
					if (firstDstChildPage != null)
					{
						firstDstPage = firstDstChildPage;
					}
				}
			}

			var secondDstPage = (firstDstChildPage == null)
				? firstDstPage.ChildPages.First()
				: firstDstPage;

			PageBase ret = PageBase.coreTransStatic<Pages.Frame.GachaTop.MainPage>(secondDstPage, addMode, out changedRoot);
			ret = ret.searchTargetPageVertically<Pages.Frame.GachaTop.MainPage>();
			return ret as Pages.Frame.GachaTop.MainPage;
		}
		/// <summary>
		/// Same lookups and leaf as the ConfigPage transition, but returns the Config.MainPage
		/// reached.
		/// </summary>
		private Pages.Frame.Config.MainPage coreTransToPage24(bool addMode, out PageBase changedRoot)
		{
			// 1階層メニュー
			PageBase firstDstPage = this;
			var firstDstChildType = typeof(FramePage);
			var firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
			if (firstDstChildPage != null)
			{
				firstDstPage = firstDstChildPage;

				// 2階層メニュー
				firstDstChildType = typeof(Pages.Frame.ConfigPage);
				firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
				if (firstDstChildPage != null)
				{
					firstDstPage = firstDstChildPage;

					// 3階層メニュー
					firstDstChildType = typeof(Pages.Frame.Config.MainPage);
					firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
					if (firstDstChildPage != null)
					{
						firstDstPage = firstDstChildPage;
					}
				}
			}

			var secondDstPage = (firstDstChildPage == null)
				? firstDstPage.ChildPages.First()
				: firstDstPage;

			PageBase ret = PageBase.coreTransStatic<Pages.Frame.Config.MainPage>(secondDstPage, addMode, out changedRoot);
			ret = ret.searchTargetPageVertically<Pages.Frame.Config.MainPage>();
			return ret as Pages.Frame.Config.MainPage;
		}
		/// <summary>
		/// Same lookups and leaf as the RecyclePage transition, but returns the Recycle.MainPage
		/// reached.
		/// </summary>
		private Pages.Frame.Recycle.MainPage coreTransToPage25(bool addMode, out PageBase changedRoot)
		{
			// 1階層メニュー
			PageBase firstDstPage = this;
			var firstDstChildType = typeof(FramePage);
			var firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
			if (firstDstChildPage != null)
			{
				firstDstPage = firstDstChildPage;

				// 2階層メニュー
				firstDstChildType = typeof(Pages.Frame.RecyclePage);
				firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
				if (firstDstChildPage != null)
				{
					firstDstPage = firstDstChildPage;

					// 3階層メニュー
					firstDstChildType = typeof(Pages.Frame.Recycle.MainPage);
					firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
					if (firstDstChildPage != null)
					{
						firstDstPage = firstDstChildPage;
					}
				}
			}

			var secondDstPage = (firstDstChildPage == null)
				? firstDstPage.ChildPages.First()
				: firstDstPage;

			PageBase ret = PageBase.coreTransStatic<Pages.Frame.Recycle.MainPage>(secondDstPage, addMode, out changedRoot);
			ret = ret.searchTargetPageVertically<Pages.Frame.Recycle.MainPage>();
			return ret as Pages.Frame.Recycle.MainPage;
		}
		/// <summary>
		/// Same lookups and leaf as the TutorialPage transition, but returns the Tutorial.MainPage
		/// reached.
		/// </summary>
		private Pages.Frame.Tutorial.MainPage coreTransToPage26(bool addMode, out PageBase changedRoot)
		{
			// 1階層メニュー
			PageBase firstDstPage = this;
			var firstDstChildType = typeof(FramePage);
			var firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
			if (firstDstChildPage != null)
			{
				firstDstPage = firstDstChildPage;

				// 2階層メニュー
				firstDstChildType = typeof(Pages.Frame.TutorialPage);
				firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
				if (firstDstChildPage != null)
				{
					firstDstPage = firstDstChildPage;

					// 3階層メニュー
					firstDstChildType = typeof(Pages.Frame.Tutorial.MainPage);
					firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
					if (firstDstChildPage != null)
					{
						firstDstPage = firstDstChildPage;
					}
				}
			}

			var secondDstPage = (firstDstChildPage == null)
				? firstDstPage.ChildPages.First()
				: firstDstPage;

			PageBase ret = PageBase.coreTransStatic<Pages.Frame.Tutorial.MainPage>(secondDstPage, addMode, out changedRoot);
			ret = ret.searchTargetPageVertically<Pages.Frame.Tutorial.MainPage>();
			return ret as Pages.Frame.Tutorial.MainPage;
		}
		/// <summary>
		/// Same lookups and leaf as the LaboratoryPage transition, but returns the
		/// Laboratory.MainPage reached.
		/// </summary>
		private Pages.Frame.Laboratory.MainPage coreTransToPage27(bool addMode, out PageBase changedRoot)
		{
			// 1階層メニュー
			PageBase firstDstPage = this;
			var firstDstChildType = typeof(FramePage);
			var firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
			if (firstDstChildPage != null)
			{
				firstDstPage = firstDstChildPage;

				// 2階層メニュー
				firstDstChildType = typeof(Pages.Frame.LaboratoryPage);
				firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
				if (firstDstChildPage != null)
				{
					firstDstPage = firstDstChildPage;

					// 3階層メニュー
					firstDstChildType = typeof(Pages.Frame.Laboratory.MainPage);
					firstDstChildPage = this.ChildPages.FirstOrDefault(i => i.GetType() == firstDstChildType);
					if (firstDstChildPage != null)
					{
						firstDstPage = firstDstChildPage;
					}
				}
			}

			var secondDstPage = (firstDstChildPage == null)
				? firstDstPage.ChildPages.First()
				: firstDstPage;

			PageBase ret = PageBase.coreTransStatic<Pages.Frame.Laboratory.MainPage>(secondDstPage, addMode, out changedRoot);
			ret = ret.searchTargetPageVertically<Pages.Frame.Laboratory.MainPage>();
			return ret as Pages.Frame.Laboratory.MainPage;
		}
		/// <summary>
		/// Unity calls this when the root's GameObject is destroyed; it undoes the registration
		/// made in setup so AllPageRoots stops listing a dead root.
		/// </summary>
		private void OnDestroy()
		{
			// LinkedList.Remove drops only the first matching node and returns false without
			// throwing when the root was never added, as for a root destroyed before setup ran.
			allPageRoots_g.Remove(this);
		}

		/// <summary>
		/// Static and shared by every PageRoot in the process; it grows in setup and shrinks in
		/// OnDestroy, and it is the same object AllPageRoots exposes.
		/// </summary>
		private static LinkedList<PageRoot> allPageRoots_g = new LinkedList<PageRoot>();
	}
}
