/*
 * Typed layer over SubPageBase. showPage registers a fresh StaticPrm for Page and hands the typed
 * load parameter, setup callback and fade choice to the root. The nested StaticParametersBase
 * adapts the untyped preLoad to a typed preLoadingProcess and shares the page type's reload flag.
 */
using System;
using UniRx;

namespace Common.PageLayout
{
	/// <summary>
	/// 型ごとに静的情報（StaticPrm）と再読み込みの印を持つサブページ。
	/// showPage で LoadPrm を渡して読み込み前処理をし、その結果（PreLoadResult）と共に setup させる。
	/// </summary>
	public abstract class SubPageBaseT<Page, StaticPrm, LoadPrm, PreLoadResult> : SubPageBase
		where Page : SubPageBase
		where StaticPrm : SubPageBase.StaticParametersCore, new()
	{
		public abstract class StaticParametersBase : StaticParametersCore
		{
			/// <summary>表示前の読み込み。既定では何もせず既定値を一度流す。</summary>
			public virtual UniRx.IObservable<PreLoadResult> preLoadingProcess(LoadPrm prm)
			{
				return Observable.Return(default(PreLoadResult));
			}

			public override UniRx.IObservable<object> preLoad(object prm)
			{
				// prm must be a LoadPrm, or the cast throws InvalidCastException.
				return preLoadingProcess((LoadPrm)prm).Select(r => (object)r);
			}

			/// <summary>ページ型の再読み込みの印（markForceReload が立てる）</summary>
			protected bool forceReload_
			{
				get { return SubPageBaseT<Page, StaticPrm, LoadPrm, PreLoadResult>.forceReload_; }
				set { SubPageBaseT<Page, StaticPrm, LoadPrm, PreLoadResult>.forceReload_ = value; }
			}
		}

		public new const float FadeInTimeLength = FADE_TIME_LENGTH;
		public new const float FadeOutTimeLength = FADE_TIME_LENGTH;

		/// <summary>次の表示で読み込み直すか（読み込み前処理が見て下ろす）</summary>
		protected static bool forceReload_;

		public static void markForceReload()
		{
			// Sets only this closed page type's flag, because a static field exists once for each
			// set of type arguments.
			forceReload_ = true;
		}

		/// <summary>root の現在のサブページをこのページに切り替える</summary>
		public static void showPage(SubPageRootBase root, LoadPrm loadPrm, Action<Page, PreLoadResult> setupProc, Action onLoaded = null, bool withFade = true)
		{
			// Every call replaces the registered StaticPrm with a new one, so any state it held
			// from the last show is dropped.
			registerStaticParameters(typeof(Page), new StaticPrm());
			root.showPageCore<Page, LoadPrm, PreLoadResult>(loadPrm, setupProc, onLoaded, withFade);
		}
	}
}
