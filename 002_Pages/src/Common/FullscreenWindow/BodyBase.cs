/*
 * Base for content placed inside a full-screen RootFrame. The frame hands itself in through
 * setParent, and its close button calls onCloseBtn.
 */
using System;
using UniRx;

namespace Common.FullscreenWindow
{
	/// <summary>
	/// 全画面ウィンドウの本体。RootFrame に載り、閉じるボタンで onCloseBtn が呼ばれる。
	/// </summary>
	public abstract class BodyBase : MonoBehaviourEx
	{
		protected RootFrame parent_;

		public RootFrame Parent { get { return parent_; } }

		internal void setParent(RootFrame parent)
		{
			parent_ = parent;
		}

		/// <summary>枠の閉じるボタンが押された時。既定では閉じる。</summary>
		public virtual void onCloseBtn()
		{
			// parent_ is set only by setParent, so this needs the frame to have attached the body
			// first.
			parent_.close();
		}

		protected virtual void Update()
		{
		}

		protected static string getMsg(string id)
		{
			return Configs.getMessageStr(id);
		}

		/// <summary>読み込みが delaySec 秒を過ぎたら通信中の表示を出す</summary>
		protected static UniRx.IObservable<T> toLazyLoading<T>(UniRx.IObservable<T> loading, float delaySec)
		{
			return LoadingEffect.playWithStream(loading, LoadingEffect.Type.Connecting, delaySec);
		}
	}
}
