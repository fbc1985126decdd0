/*
 * One screen shown inside a SubPageRootBase. The root looks up the page type's
 * StaticParametersCore, builds the page with create, lets the caller set it up and then calls
 * show; once hidden, the page destroys itself. Static parameters sit in one table shared by all
 * page types and must be registered before any lookup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

namespace Common.PageLayout
{
	/// <summary>
	/// SubPageRootBase の下で切り替わる一画面。ルートが作って setup させ、フェードで出し入れする。
	/// 隠れ終わると消える。
	/// </summary>
	public abstract class SubPageBase : FadeIORootBase
	{
		/// <summary>
		/// Fade duration in seconds for both directions; SubPageBaseT republishes it as constants.
		/// </summary>
		public const float FADE_TIME_LENGTH = 0.2f;
		private const float BGM_FADE_SEC = 0.5f;

		/// <summary>ページの型ごとの静的情報（プレハブ名、BGM、タイトル、読み込み前処理）</summary>
		public abstract class StaticParametersCore
		{
			public abstract string PrefabName { get; }
			public virtual string BgPrefabName { get { return null; } }
			public virtual string BgmName { get { return null; } }
			public virtual string Title { get { return null; } }

			/// <summary>id のページの通常のタイトル文</summary>
			protected string nmlTitle(string id)
			{
				return Configs.getMessageStr("PAGE_TITLE_" + id);
			}

			/// <summary>
			/// Runs before the page exists; the root takes only the first emitted value and casts
			/// it to the page's result type.
			/// </summary>
			public abstract UniRx.IObservable<object> preLoad(object prm);
		}

		/// <summary>
		/// One entry per page type; registering the same type again replaces the earlier entry.
		/// </summary>
		private static readonly Dictionary<Type, StaticParametersCore> staticParams_g = new Dictionary<Type, StaticParametersCore>();

		protected SubPageRootBase parent_;

		protected TexClusterForImage.ManagerRoot texManager_;

		public virtual bool IsVisibleSubmitBtn { get { return true; } }

		protected override RectTransform AnimRoot { get { return rectTransform; } }
		protected override float FadeInLength { get { return 60f; } }
		protected override float FadeOutLength { get { return 60f; } }
		protected override float FadeInTimeLength { get { return FADE_TIME_LENGTH; } }
		protected override float FadeOutTimeLength { get { return FADE_TIME_LENGTH; } }
		protected override Vector2 FadeDirection { get { return new Vector2(1f, 0f); } }
		protected override bool UseMask { get { return true; } }
		protected override bool DestroyWhenHidden { get { return true; } }

		/// <summary>BGM が違えばフェードで切り替える。null や空なら何もしない。</summary>
		public static void playBgmWithFade(string bgmName, Action onComplete = null)
		{
			// With a null or empty name, or the track already playing, onComplete runs at once and
			// synchronously, and the music is left alone.
			if (string.IsNullOrEmpty(bgmName) || bgmName == Sound.Player.getPlayingMusicId())
			{
				if (onComplete != null) onComplete();
				return;
			}
			Sound.Player.changeBGMFade(bgmName, BGM_FADE_SEC, BGM_FADE_SEC, _ => { if (onComplete != null) onComplete(); }, false);
		}

		public static UniRx.IObservable<Unit> playBgmWithFadeStream(string bgmName)
		{
			// Emits one Unit and completes when the BGM change finishes; the returned disposable
			// is empty, so unsubscribing does not stop the fade.
			return Observable.Create<Unit>(obs =>
			{
				playBgmWithFade(bgmName, () => { obs.OnNext(Unit.Default); obs.OnCompleted(); });
				return Disposable.Empty;
			});
		}

		/// <summary>戻るボタンが押された時。true なら一つ前のサブページへ戻る。</summary>
		protected virtual bool onTappedBackBtnCore()
		{
			return true;
		}

		/// <summary>毎フレームの更新。隠れている・隠れつつある間は false を返す。</summary>
		protected virtual bool update(float dt)
		{
			return CurrentFadingState == FadingState.Shown || CurrentFadingState == FadingState.FadeIn;
		}

		protected override void Update()
		{
			base.Update();
			// dt comes from Timer.Statics.fixedDeltaT() rather than Unity's frame time, and the
			// return value is ignored here.
			update(Timer.Statics.fixedDeltaT());
		}

		internal bool onTappedBackBtn()
		{
			return onTappedBackBtnCore();
		}

		/// <summary>作ったばかりのページを出す。isImmediate でなければ隠れた所からフェードで出す。</summary>
		internal void show(bool isImmediate)
		{
			// Puts the fresh page into its hidden state first so the fade-in starts from there; an
			// immediate show skips this.
			if (!isImmediate) resetToHidden();
			showCore(isImmediate, true);
		}

		internal static void registerStaticParameters(Type pageType, StaticParametersCore prm)
		{
			staticParams_g[pageType] = prm;
		}

		internal static StaticParametersCore getStaticParameters(Type pageType)
		{
			// A type that was never registered throws KeyNotFoundException; SubPageBaseT.showPage
			// registers before it calls the root.
			return staticParams_g[pageType];
		}

		/// <summary>静的情報のプレハブ（無ければ空のオブジェクト）から root の下にページを作る</summary>
		internal static T create<T>(StaticParametersCore prm, SubPageRootBase root, TexClusterForImage.ManagerRoot texManager) where T : SubPageBase
		{
			T page;
			// With no prefab, the page is an empty object named after the type, carrying only a
			// RectTransform and the page component.
			if (prm.PrefabName == null)
			{
				page = new GameObject(typeof(T).Name, typeof(RectTransform), typeof(T)).GetComponent<T>();
			}
			else
			{
				var prefab = SceneResources.load<T>("pageAssets.unity3d", prm.PrefabName);
				// A prefab that fails to load is an error, not a silent empty page.
				if (prefab == null) throw new Exception("サブページのプレハブの読み込みに失敗しました : " + prm.PrefabName);
				page = Instantiate(prefab);
			}
			page.transform.SetParent(root.transform, false);
			page.parent_ = root;
			page.texManager_ = texManager;
			if (prm.BgPrefabName != null)
			{
				var bg = Instantiate(SceneResources.load<GameObject>("pageAssets.unity3d", prm.BgPrefabName));
				bg.transform.SetParent(page.transform, false);
				// First sibling, so the background draws behind everything else in the page.
				bg.transform.SetAsFirstSibling();
			}
			return page;
		}
	}
}
