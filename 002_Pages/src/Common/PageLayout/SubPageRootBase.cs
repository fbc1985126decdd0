/*
 * Keeps one visible sub-page and a history of sub-page types, whose last entry is the current
 * page. showPageCore pushes the type, waits for that type's preLoad, then builds the page, hides
 * the old one and shows the new one. backOneSubPage pops types and calls a per-type process to
 * show the page below again, and that process pushes the type back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using Pages;

namespace Common.PageLayout
{
	/// <summary>
	/// ページの下でサブページを一つずつ表示し、表示した型の履歴で戻る。
	/// 切り替えでは今のサブページをフェードで隠し（隠れ終わると消える）、新しいものをフェードで出す。
	/// </summary>
	public abstract class SubPageRootBase : MonoBehaviourEx
	{
		/// <summary>履歴が尽きた時の戻り先</summary>
		protected abstract Action BackFirstPageProcess { get; }
		/// <summary>履歴にある型のサブページを出し直す処理</summary>
		protected abstract Dictionary<Type, Action> BackSubPageProcesses { get; }

		public PageBase ParentPage { get; private set; }

		public virtual bool FooterVis
		{
			get { return footer_ != null && footer_.visible; }
			set { if (footer_ != null) footer_.visible = value; }
		}

		protected TexClusterForImage.ManagerRoot texManager_;
		protected SubPageBase currentSubPage_;
		public SubPageBase CurrentSubPage { get { return currentSubPage_; } }
		/// <summary>隠れつつある一つ前のサブページ</summary>
		protected SubPageBase lastSubPage_;
		/// <summary>表示したサブページの型。最後が今のもの。</summary>
		protected Container.LinkedListWithPool<Type> subpageHistory_ = new Container.LinkedListWithPool<Type>();

		private PageFooter footer_;
		private IDisposable loadingHdl_;

		protected void setupCore(PageBase parentPage, TexClusterForImage.ManagerRoot texManager, PageFooter footer = null)
		{
			ParentPage = parentPage;
			texManager_ = texManager;
			footer_ = footer;
			if (footer_ != null)
			{
				// The footer's back button goes through onTappedBackBtn so the current page can
				// refuse it; the other callback goes to the home page.
				footer_.setup(onTappedBackBtn, () => FramePageController.transHomePage(false));
			}
		}

		/// <summary>
		/// 履歴に型を足し、読み込み前処理が済んだらページを作って setup させ、今のページと入れ替える。
		/// withFade でなければすぐに入れ替える。
		/// </summary>
		public virtual void showPageCore<PageType, PreSetupPrm, PreLoadPrm>(PreSetupPrm preSetupPrm, Action<PageType, PreLoadPrm> pageSetupProc, Action onLoaded, bool withFade)
			where PageType : SubPageBase
		{
			var prm = SubPageBase.getStaticParameters(typeof(PageType));
			subpageHistory_.addLast(typeof(PageType));
			// Cancels a load that is still running, so only the latest request builds a page.
			if (loadingHdl_ != null) loadingHdl_.Dispose();
			// First() takes a single result even if preLoad would emit more.
			loadingHdl_ = prm.preLoad(preSetupPrm).First().Subscribe(result =>
			{
				loadingHdl_ = null;
				var page = SubPageBase.create<PageType>(prm, this, texManager_);
				// The old page is hidden after the new one exists and before setup, so both are
				// present during the swap.
				hideCurrentSubPage(!withFade);
				currentSubPage_ = page;
				// Setup runs before show, so the page is filled in before it appears.
				pageSetupProc(page, (PreLoadPrm)result);
				page.show(!withFade);
				SubPageBase.playBgmWithFade(prm.BgmName);
				if (Common.AegisHeader.Root.Instance != null) Common.AegisHeader.Root.Instance.setTitle(prm.Title);
				if (onLoaded != null) onLoaded();
			});
		}

		/// <summary>今のサブページを隠しにかかる（隠れ終わると消える）</summary>
		protected virtual void hideCurrentSubPage(bool isImmediate)
		{
			if (currentSubPage_ == null) return;
			// A page still fading out from the previous swap is destroyed at once, so no more than
			// two pages exist.
			if (lastSubPage_ != null) Destroy(lastSubPage_.gameObject);
			lastSubPage_ = currentSubPage_;
			currentSubPage_ = null;
			lastSubPage_.hide(isImmediate, true);
		}

		/// <summary>
		/// 履歴を count 個戻り、そこにある型のサブページを出し直す。履歴が尽きたら BackFirstPageProcess。
		/// </summary>
		public void backOneSubPage(int count)
		{
			// Example: history [A, B, C] with count 1 drops C. B is then popped as well, and its
			// process shows B again, which pushes it back and gives [A, B]. With count 0, the
			// current page is shown again.
			for (var i = 0; i < count && subpageHistory_.Count > 0; ++i)
			{
				subpageHistory_.Last.removeMe();
			}
			Action proc = null;
			if (subpageHistory_.Count > 0)
			{
				var type = subpageHistory_.Last.Value;
				// 出し直しで足し直される
				subpageHistory_.Last.removeMe();
				// A type with no process logs a warning and falls back to BackFirstPageProcess, as
				// an emptied history does.
				if (BackSubPageProcesses == null || !BackSubPageProcesses.TryGetValue(type, out proc))
				{
					Diagnostics.Error.warn("no back process : " + type.Name);
				}
			}
			if (proc == null) proc = BackFirstPageProcess;
			if (proc != null) proc();
		}

		/// <summary>履歴を types で置き換える（最後が今のサブページ）</summary>
		protected void forceRemakeHistory(params Type[] types)
		{
			subpageHistory_.clear();
			foreach (var t in types) subpageHistory_.addLast(t);
		}

		/// <summary>
		/// 履歴にあるサブページの型に、次に出す時に読み込み直す印を付ける。includeCurrent なら今のものにも。
		/// </summary>
		public void markForceReload(bool includeCurrent = true)
		{
			for (var node = subpageHistory_.First; node != null; node = node.Next)
			{
				if (!includeCurrent && node == subpageHistory_.Last) break;
				// FlattenHierarchy finds the public static markForceReload declared on
				// SubPageBaseT. A history type without one makes GetMethod return null, and Invoke
				// then throws.
				node.Value.GetMethod("markForceReload", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.FlattenHierarchy, null, Type.EmptyTypes, null).Invoke(null, null);
			}
		}

		/// <summary>ページ遷移の幕が下りていれば上げる</summary>
		protected void forceSetBackFade()
		{
			var trans = Common.UniversalFader.TransitionFade.Instance;
			if (trans.Fader != null && trans.Fader.CurrentTarget)
			{
				trans.fadeIn();
			}
		}

		protected void onTappedBackBtn()
		{
			// A page whose onTappedBackBtnCore returns false keeps the screen as it is.
			if (currentSubPage_ != null && currentSubPage_.onTappedBackBtn())
			{
				backOneSubPage(1);
			}
		}

		protected virtual void Update()
		{
		}

		protected virtual void OnDestroy()
		{
			// Disposing here stops a pending load from building a page under this destroyed root.
			if (loadingHdl_ != null) loadingHdl_.Dispose();
			loadingHdl_ = null;
		}
	}
}
