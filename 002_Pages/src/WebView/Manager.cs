/*
 * Shows a web page in a game window. create has SimpleWindow build the WebViewWindow body on the
 * front root, or on the frame page root when isFront is false. Once the body exists, create hands
 * it to setup. setup loads the page into a full-size web view, and when closing begins the view is
 * disposed and the stored callback gets true.
 */
using System;
using Sub.UI.SimpleWindow;
using UnityEngine;
using UnityEngine.UI;

namespace WebView
{
	/// <summary>
	/// ゲーム内のWebページ：Webサーバーの path のページを title 付きのウィンドウで開き、閉じると onClosed(true) を呼ぶ。
	/// isFront なら最前面（シナリオの上）に開く.
	/// </summary>
	public sealed class Manager : SimpleWindow.BodyBase
	{
		[SerializeField] private Text title_ = null;
		[SerializeField] private RectTransform webViewParent_ = null;

		private WebViewObjectEx webView_;
		private Action<bool> onClosed_;

		public static void create(string path, string title, Action<bool> onClosed = null, bool isFront = false)
		{
			SimpleWindow.create(
				isFront ? Foreground.Instance.FrontWindowRoot : Pages.FramePageController.WindowRoot,
				"WebViewWindow",
				null,
				FadingObject.FadeInAnim.ZoomOut1,
				FadingObject.FadeOutAnim.ZoomOut1,
				sw => sw.close(),
				true,
				true,
				body => ((Manager)body).setup(path, title, onClosed));
		}

		private void setup(string path, string title, Action<bool> onClosed)
		{
			onClosed_ = onClosed;
			if (null != title_) title_.text = title ?? string.Empty;
			var host = Configs.WebApiHostName;
			webView_ = WebViewObjectEx.create(_ => { }, webViewParent_, WebViewObjectExBase.getRectFromMargin(0, 0, 0, 0), host, string.Empty, true);
			// The URL joins the host, a slash, path and IO.Loader.getQuery() with nothing between.
			// For example, path "news" gives host + "/news" + query, while a path starting with a
			// slash gives two slashes.
			webView_.loadURL($"{host}/{path}{IO.Loader.getQuery()}");
			webView_.setVisibility(true);
		}

		protected override void onBeginClosing()
		{
			webView_?.Dispose();
			webView_ = null;
			onClosed_?.Invoke(true);
			// Cleared after the call, so the callback runs at most once even if closing begins
			// again.
			onClosed_ = null;
		}
	}
}
