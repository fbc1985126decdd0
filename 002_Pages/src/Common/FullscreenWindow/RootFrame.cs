/*
 * Creates and tracks full-screen window frames. staticSetup must run first to supply the parent
 * transform. create builds a frame and registers it in the open list. It loads the body prefab
 * together with an optional data stream and attaches and sets up the body once both arrive. close
 * or destruction cancels a pending load and unregisters the frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

namespace Common.FullscreenWindow
{
	/// <summary>
	/// 全画面ウィンドウの枠。タイトルと閉じるボタンを持ち、読み込んだ本体（BodyBase）を載せる。
	/// 開いている枠は AllRoots に開いた順で並ぶ。
	/// </summary>
	[AddComponentMenu("Common/FullscreenWindow/RootFrame")]
	public sealed class RootFrame : MonoBehaviourEx
	{
		private const string FRAME_PREFAB_NAME = "FullscreenWindowFrame";

		private static readonly List<RootFrame> allRoots_g = new List<RootFrame>();
		private static RootFrame framePrefab_g;

		[SerializeField] private global::UI.UITextEx title_ = null;
		[SerializeField] private RectTransform bodyRoot_ = null;
		[SerializeField] private global::UI.UIButtonEx closeBtn_ = null;

		private IDisposable loadHdl_;
		private Action<BodyBase> onClose_;
		private bool isClosed_;

		/// <summary>枠を置く親</summary>
		public static RectTransform FrameRoot { get; private set; }

		public static IEnumerable<RootFrame> AllRoots { get { return allRoots_g; } }

		public BodyBase Body { get; private set; }

		/// <summary>枠を置く親と、枠のプレハブ（null ならリソースの既定のもの）を決める</summary>
		public static void staticSetup(RectTransform frameRoot, RootFrame framePrefab = null)
		{
			FrameRoot = frameRoot;
			framePrefab_g = framePrefab;
		}

		internal static RootFrame create<B, P>(string bodyPrefabName, string title, UniRx.IObservable<P> loading, Action<B, P> setup, Action<BodyBase> onClose, bool isCloseBtnVis) where B : BodyBase
		{
			var prefab = framePrefab_g != null ? framePrefab_g : SceneResources.load<RootFrame>(FRAME_PREFAB_NAME);
			var ret = Instantiate(prefab);
			ret.rectTransform.SetParent(FrameRoot, false);
			ret.onClose_ = onClose;
			if (ret.title_ != null) ret.title_.text = title;
			if (ret.closeBtn_ != null)
			{
				ret.closeBtn_.gameObject.SetActive(isCloseBtnVis);
				// When a body is loaded, the button defers to the body's onCloseBtn; before
				// loading finishes it closes the frame directly.
				ret.closeBtn_.onClick.AddListener(() => { if (ret.Body != null) ret.Body.onCloseBtn(); else ret.close(); });
			}
			allRoots_g.Add(ret);

			// The prefab load is deferred until subscription and zipped with the data stream, or
			// with one default value when loading is null. First keeps only the first pair.
			ret.loadHdl_ = Observable.Defer(() => Observable.Return(SceneResources.load<B>(bodyPrefabName)))
				.Zip(loading ?? Observable.Return(default(P)), (bodyPrefab, prm) => new { bodyPrefab, prm })
				.First()
				.Subscribe(r =>
				{
					// The handle is cleared so that a later close does not dispose a load that has
					// already finished.
					ret.loadHdl_ = null;
					var body = Instantiate(r.bodyPrefab);
					body.transform.SetParent(ret.bodyRoot_ != null ? ret.bodyRoot_ : ret.transform, false);
					body.setParent(ret);
					ret.Body = body;
					if (setup != null) setup(body, r.prm);
				});
			return ret;
		}

		/// <summary>閉じる。閉じた時の処理に本体（読み込み前なら null）を渡して枠ごと消す。</summary>
		public void close()
		{
			// This guard makes onClose_ run at most once, even if close is called twice.
			if (isClosed_) return;
			isClosed_ = true;
			if (loadHdl_ != null) loadHdl_.Dispose();
			loadHdl_ = null;
			allRoots_g.Remove(this);
			if (onClose_ != null) onClose_(Body);
			Destroy(gameObject);
		}

		/// <summary>
		/// This covers destruction without close: a pending load is cancelled and the frame
		/// unregistered, but onClose_ is not called.
		/// </summary>
		private void OnDestroy()
		{
			if (loadHdl_ != null) loadHdl_.Dispose();
			allRoots_g.Remove(this);
		}
	}
}
