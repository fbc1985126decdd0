/*
 * Displays a web page inside the title pop-up window. create opens a ResourcesSimpleWindow whose
 * body is this component, and setup runs once the body has loaded. Opening and closing are
 * coroutines that Update advances by hand each frame. The open step waits, places a native web
 * view using pixel margins computed from the safe area, and wires the close button. The close step
 * disposes the web view, waits, closes the parent window and invokes the caller's callback.
 */
using System;
using System.Collections;
using UI;
using UnityEngine;
using UnityEngine.UI;

namespace Title
{
	/// <summary>
	/// 規約表示用WebViewウィンドウ
	/// </summary>
	public class TermsWebViewWindow : ResourcesSimpleWindow.BodyBase
	{
		[SerializeField]
		private RectTransform webViewParent_;
		[SerializeField]
		private int webViewMarginTop_ ;
		[SerializeField]
		private int webViewMarginBottom_ ;
		[SerializeField]
		private int webViewMarginLeft_ ;
		[SerializeField]
		private int webViewMarginRight_ ;
		[SerializeField]
		private Button closeBtn_;

		/// <summary>
		/// Reference layout size. Serialized margins are scaled by the safe area's ratio to these
		/// values.
		/// </summary>
		private const float BASE_W = 720f;
		private const float BASE_H = 1280f;

		// ポップアップが開くまでのホールドタイム。

		private const float OPEN_DELAY = 0.2f;
		// ポップアップを閉じるときのホールドタイム。
		private const float CLOSE_DELAY = 0.1f;
		// WebViewを生成してから表示するまでのDelay
		private const int VIEW_DELAY_FRAME = 5;

		// HTMLの読み込みが完了
		private const string HTML_LOAD_SUCCESS = "loaded";
		// in appブラウザを開く
		private const string LINK_BROWSER = "browser:";
		// メール起動
		private const string LINK_MAIL = "mailto:";

		private string webViewUrl_;

		#region model innformation
		/// <summary>
		/// Non-null only while running. The ?? assignments guarantee at most one open and one close
		/// process at a time.
		/// </summary>
		private IEnumerator openProcess_;
		private IEnumerator closeProcess_;
		private WebViewObjectEx webView_;
		private Action callback_;
		#endregion //model information

		#region public
		/// <summary>
		/// 生成
		/// </summary>
		/// <param name="parent">親要素</param>
		public static void create(RectTransform parent, string webViewUrl, Action callback = null)
		{
			// The size is zero, but the body frame is hidden, so the body root is stretched to
			// fill the parent instead.
			var win = ResourcesSimpleWindow.create(
				parent,
				"jp/title/TermsWebViewWindow",
				Vector2.zero,
				(ret) =>
				{
					var termWin = ret.Body as TermsWebViewWindow;
					// The back button and background taps start the same close process as the
					// close button.
					termWin.closeProcess_ = termWin.closeProcess_ ?? termWin.closeProcess();
				},
				false,
				false,
				(ret) =>
				{
					((TermsWebViewWindow)ret).setup(webViewUrl, callback);
				});
		}
		#endregion //public



		#region override
		/// <summary>
		/// 毎フレーム処理。
		/// </summary>
		private void Update()
		{
			// Link messages from the page are routed to the system browser or mail app.
			var msg = this.webView_ != null ? this.webView_.Message : null;
			if (msg != null)
			{
				if (msg.StartsWith(LINK_BROWSER))
				{
					// Strips the prefix; for example, "browser:" followed by a URL opens just that
					// URL.
					var url = msg.Replace(LINK_BROWSER, string.Empty);
					Application.OpenURL(url);
					if( this.webView_ != null ) this.webView_.CallFromJS(string.Empty);	// メッセージを更新し、リンクを使いまわす
				}
				else if(msg.StartsWith(LINK_MAIL))
				{
					Application.OpenURL(msg);
					if( this.webView_ != null ) this.webView_.CallFromJS(string.Empty);	// メッセージを更新し、リンクを使いまわす
				}
			}

			// 自身の中では解放処理を行わない。
			// ポップアップを消す際に同時に解放処理を行うように親をとおして処理させる
			this.openProcess_?.MoveNext();
			// Nothing is released here; closeProcess disposes the web view and then closes the
			// parent window.
			this.closeProcess_?.MoveNext();
		}
		#endregion //override

		#region private

		private void setup(string webViewUrl, Action callback)
		{
			this.webViewUrl_ = webViewUrl;
			this.callback_ = callback;
			// Starts opening only once, even if setup is called again.
			this.openProcess_ = this.openProcess_ ?? this.openProcess();
		}

		/// <summary> 開く処理 </summary>
		private IEnumerator openProcess()
		{
			#region slase in
			// WebView生成中に処理していると、重くて 失敗して アプリ動かなくなる可能性が有るので、ここで待つ
			for(var timeCnt = 0f ; OPEN_DELAY >= timeCnt ; timeCnt += Timer.Statics.fixedDeltaT())
			{
				// At a step of 1/60 s, this waits about a dozen frames before the web view is
				// created.
				yield return null;
			}
			#endregion //slide in

			try
			{
				var host = Configs.WebApiHostName;
				// The final URL is the API host, then a slash, the given path and the loader's
				// query string.
				var url = $"{host}/{this.webViewUrl_}{IO.Loader.getQuery()}";
				var userAgent = string.Empty;

				// WebViewは基本UnityCanvas上に表示されているポップアップとは無関係でアプリケーション全体に渡って表示される。なので絶対座標で設定して動かす。
				// 左上から指定することが可能なので左上の分は親のビューポートからの距離を測定して防ぐ
				// 右下はマージンの系列の反転処理、逆側の分をキャンバスサイズを基準に計算して防ぐ

				// とりあえず 9:16（720:1280）として計算（レンダーテクスチャー時はreferenceResolutionが実寸法、それ以外はResolutionAdjusterに定義された固定解像度になる）
				var rect = default(Rect);
				var canvasSize = ResolutionAdjuster.DefaultResolution.Instance.Size;
				var safeRect = Core.SafeArea.AutoSafeAreaRectTransform.getSafeAreaWithForce9x16Option() ;
				// For example, a 1200-high safe area gives ratioH 0.9375. With safeRect.y at 40
				// and a 1280-high canvas, topCut is 40, so a top margin of 100 becomes 134.
				var ratioH = safeRect.height / BASE_H;
				var ratioW = safeRect.width / BASE_W;
				// 前提として、canvasサイズ（__BASE_SIZE）は画面全体を表示し、stretchは発生しないものとしている。
				var rightCut = canvasSize.x - safeRect.max.x;
				var topCut = canvasSize.y - safeRect.max.y;
				// 各ステータスバーやノッチ考慮位置でのカット位置に
				// ViewPort基点（座標はhtmlのstyle/top,bottom,left,rightで入るのでTop/Leftの場合の向きで入れる）
				// マージン設定
				var realMarginLeft = Mathf.RoundToInt(this.webViewMarginLeft_ * ratioW + safeRect.x);
				// Left and bottom add the safe area's offset from the origin. Right and top add
				// the gap between the safe area's far edge and the canvas edge.
				var realMarginRight = Mathf.RoundToInt(this.webViewMarginRight_ * ratioW + rightCut);
				var realMarginTop = Mathf.RoundToInt(this.webViewMarginTop_ * ratioH + topCut);
				var realMarginBottom = Mathf.RoundToInt(this.webViewMarginBottom_ * ratioH + safeRect.y);

				// margin で計算
				rect = WebViewObjectExBase.getRectFromMargin(realMarginLeft, realMarginTop, realMarginRight, realMarginBottom);

				// WebView生成。
				this.webView_ = WebViewObjectEx.create((str) => { }, this.webViewParent_, rect, host, userAgent, true);
				// If no web view could be created, the page opens in the external browser instead.
				if(this.webView_ == null)
				{
					Application.OpenURL(url);
				}
				else
				{
					webView_.loadURL(url);
					webView_.setVisibility(true);
				}
			}
			catch(Exception)
			{
			}

			// This runs even after an exception above, so the close button is always wired once
			// opening ends.
			this.closeBtn_.onClick.RemoveAllListeners();
			this.closeBtn_.onClick.AddListener(() =>
			{
				ResourcesSound.playSe("negative");
				this.closeProcess_ = this.closeProcess_ ?? this.closeProcess();
			});

			this.openProcess_ = null;
		}

		/// <summary> 閉じる処理 </summary>
		private IEnumerator closeProcess()
		{
			// WebViewが有効な状態でSafeAreaが変更されるとズレが起きる問題への対応(閉じる前にWebViewを消しておく)
			yield return null;
			// The web view is gone before the window starts fading.
			if( webView_ != null )
				webView_.Dispose();
			webView_ = null;

			#region slase out
			// WebView破棄中に処理していると、重くて 失敗して アプリ動かなくなる可能性が有るので、ここで待つ
			for(var timeCnt = 0f ; CLOSE_DELAY >= timeCnt ; timeCnt += Timer.Statics.fixedDeltaT())
			{
				yield return null;
			}
			#endregion //slase out

			this.close();
			// The callback runs as soon as the fade-out starts, before the window is destroyed.
			this.callback_?.Invoke();
			this.closeProcess_ = null;
		}

		#endregion //private
	}
}
