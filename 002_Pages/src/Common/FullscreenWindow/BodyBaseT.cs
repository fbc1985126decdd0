using System;

namespace Common.FullscreenWindow
{
	/// <summary>
	/// 型 Body の全画面ウィンドウ。showCore で枠を開き、本体のプレハブと Prm の読み込みが揃ったら setup させる。
	/// </summary>
	public abstract class BodyBaseT<Body, Prm> : BodyBase where Body : BodyBase
	{
		public static RootFrame showCore(string bodyPrefabName, string title, UniRx.IObservable<Prm> loading = null, Action<Body, Prm> setup = null, Action<BodyBase> onClose = null, bool isCloseBtnVis = true)
		{
			return RootFrame.create(bodyPrefabName, title, loading, setup, onClose, isCloseBtnVis);
		}
	}
}
